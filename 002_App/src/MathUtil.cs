/*
 * Static numeric helpers: tolerance comparisons, inclusive range checks with bounds in either
 * order, integer powers by repeated multiplication, a nearest-multiple remainder, a guarded
 * cotangent and clamping.
 */
using System;

sealed class MathUtil
{
    public MathUtil() { }
    public static void Swap( ref double l, ref double m )
    {
        double r = l;
        l = m;
        m = r;
    }
    public static bool IsWithinTolerance( double l, double m, double r )
    {
        return Math.Abs( l-m ) <= r;
    }
    public static bool IsNearZero( double l, double m )
    {
        return IsWithinTolerance( l, 0, m );
    }
    public static bool IsBetween( int l, int m, int r )
    {
        // Bounds may come in either order and both ends are inclusive, so IsBetween(5, 9, 3) is
        // true.
        if(m<r)
            return l>=m&&!(l>r);
        return l>=r&&!(l>m);
    }
    public static bool IsBetweenWithMargin( double l, double m, double r, double t )
    {
        if(m<r)
            return l+t>=m&&(l-t)<=r;
        return l+t>=r&&(l-t)<=m;
    }
    public static double Square( double l )
    {
        return l*l;
    }
    public static double ModuloNearest( double l, double m )
    {
        // Subtracts the nearest multiple of |m| from |l|: for 7 and 3, (int)(2.33 + 0.5) = 2 gives
        // 1; for 8 and 3, 3 gives -1.
        return Math.Abs( l ) - (int)( Math.Abs( l ) / Math.Abs( m ) + 0.5 )*Math.Abs( m );
    }
    public static int Power( int l, int m )
    {
        int r = 1;
        // A zero or negative exponent yields 1.
        while(m-->0)
            r *= l;
        return r;
    }
    public static Int64 Power( Int64 l, int m )
    {
        Int64 r = 1;
        while(m-->0)
            r *= l;
        return r;
    }
    public static UInt64 Power( UInt64 l, int m )
    {
        UInt64 r = 1;
        while(m-->0)
            r *= l;
        return r;
    }
    public static bool TryCotangent( double l, out double m )
    {
        m = 0;
        double r = Math.Sin( l );
        // Fails when the sine is within 1e-8 of zero, leaving m at 0.
        if(IsNearZero( r, 0.00000001 ))return false;
        m = Math.Cos( l )/r;
        return true;
    }
    public static int Clamp( int l, int m, int r )
    {
        if(l<m)l = m;
        // The lower bound is applied first, so when m exceeds r the result is r: Clamp(5, 10, 3)
        // gives 3.
        if(l>r)l = r;
        return l;
    }
}
