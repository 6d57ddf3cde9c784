using System;

/// <summary>
/// Computations of a road alignment (straights, circular arcs and clothoid transitions).
/// </summary>
public partial class AlignmentCalculator
{
    /// <summary>
    /// End point of a clothoid with parameter a after the length length, in the clothoid's own
    /// system (origin at its start, x along the start tangent): the Fresnel integrals
    /// x = ∫ cos(s²/2a²) ds, y = ∫ sin(s²/2a²) ds from 0 to length, summed as series in the
    /// tangent angle τ = length²/2a². y takes the sign of a, so a negative parameter turns the
    /// other way. For a = 30, length = 4.5: x = 4.49999..., y = 0.016875 (length³/6a²).
    /// </summary>
    public static void ComputeFresnelIntegrals(double a, double length, out double x, out double y)
    {
        if (a == 0)
        {
            x = length;
            y = 0;
            return;
        }
        double tau = length * length / (2 * a * a);
        double sumX = 0;
        double sumY = 0;
        // term = τ^k / k!, with k = 2n for x and k = 2n + 1 for y.
        double term = 1;
        for (int k = 0; k < 100; k++)
        {
            if (k > 0)
                term *= tau / k;
            double part = term / (2 * k + 1);
            int sign = (k / 2) % 2 == 0 ? 1 : -1;
            if (k % 2 == 0)
                sumX += sign * part;
            else
                sumY += sign * part;
            if (k > 2 && Math.Abs(part) < 1e-17 * Math.Max(1, Math.Abs(sumX)))
                break;
        }
        x = length * sumX;
        y = Math.Sign(a) * length * sumY;
    }
}
