/*
 * Provides three helpers for the drawing application. DrawingElement holds option flags, a
 * processing phase, a source path and a lazily created entity list that nested elements share with
 * their topmost DrawingElement parent; TryProcess resets that state, marks the element Running and
 * hands off to an overridable ProcessCore. MapTiles keeps a static six-level tile hierarchy and a
 * grid of cells loaded from an index file. From these it computes a point's tile bounds, quadrant
 * digits and text labels, and BuildTileLabel relies on the levels and grid that InitializeLevels
 * fills. FormulaEvaluator loads point or measurement values into a reused ExpressionEvaluator's
 * variables before evaluating an expression.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using log4net;
using Zalsatra.Core.Io;
using Zalsatra.Core.BaseTypes;


//-----------------------------------------------------------------------------------------
public class DrawingElement : ElementHost 
{
    /// <summary>
    /// Flag word for the element: the Disabled bit drives the enabled, active and selectable
    /// queries, and the SuppressRender and ForceRender bits feed ShouldRender.
    /// </summary>
    private CalcOptions m_EeaGroupBits;
    private readonly int m_DefaultIndex = -1;
    private readonly string m_DefaultText = String.Empty;
	/// <summary>
	/// GetText is virtual and is called here from the base constructor, so a derived override runs
	/// before the derived constructor body has set any fields; the base GetText returns an empty
	/// string, which skips SetText.
	/// </summary>
	public DrawingElement()
	{
		if ( !String.IsNullOrWhiteSpace(GetText()) ) {
			SetText(GetText());
		}
	}
    /// <summary>
    /// Shared instance built with the base text, so its constructor never calls SetText.
    /// </summary>
    public static readonly DrawingElement Default = new DrawingElement();
    public CalcOptions GetFlags2()
    {	return m_EeaGroupBits;
    }
    public void SetFlags( CalcOptions l )
    {	m_EeaGroupBits = l;
    }
    /// <summary>
    /// IsEnabled, IsActive and IsSelectable all test only the Disabled bit and always return the
    /// same value.
    /// </summary>
    public bool IsEnabled()
    {	return ( GetFlags2() & CalcOptions.Disabled ) == 0;
    }

    public virtual int  GetIndex() {return m_DefaultIndex;}
    public virtual string GetText() {return m_DefaultText;}
    /// <summary>
    /// Whitespace text yields an empty string even when an index is set; otherwise an index of 0 or
    /// more is prefixed, e.g. index 3 and text "Wall" give "(3) Wall", while the default index -1
    /// gives just "Wall".
    /// </summary>
    public virtual string GetDisplayText()
    {   if(String.IsNullOrWhiteSpace(GetText())){
            return String.Empty;
        } 
        if(GetIndex()>=0) return System.String.Format("({0}) {1}",GetIndex(),GetText());   
        return GetText();
    }



    /// <summary>
    /// Because the success aliases at the end of CalcResult all equal Ready, a phase set to
    /// Success, Done, Ok and so on also passes this test.
    /// </summary>
    public bool IsReady()
    {	return GetPhase() == CalcResult.Ready;
    }
    public bool IsActive()
    {	return ( GetFlags2() & CalcOptions.Disabled ) == 0;
    }
    /// <summary>
    /// Starts at None (0) until SetPhase, ResetState or TryProcess changes it.
    /// </summary>
    private CalcResult m_EeaRuntimeLevel;
    public CalcResult GetPhase()
    {	return m_EeaRuntimeLevel;
    }
    public void SetPhase( CalcResult l )
    {	m_EeaRuntimeLevel = l;
    }

    private GPathName m_EeaCachedSourceFile;
    public GPathName GetSourcePath()
    {	return m_EeaCachedSourceFile;
    }
    public void SetSourcePath( GPathName l )
    {	m_EeaCachedSourceFile = l;
    }

    public bool IsSelectable()
    {	return ( GetFlags2() & CalcOptions.Disabled ) == 0;
    }
    /// <summary>
    /// Changes only the Disabled bit and keeps every other flag in the word.
    /// </summary>
    public void SetEnabled( bool l )
    {	if ( l )
	    {	SetFlags( GetFlags2() & ~CalcOptions.Disabled );
	    }
	    else
	    {	SetFlags( GetFlags2() | CalcOptions.Disabled );
	    }
    }

    /// <summary>
    /// Unspecified and Any act as wildcards in CountMatchingItems, so this is true when GetLines
    /// holds any PointObject at all.
    /// </summary>
    public bool HasUnspecifiedItems()
    {	return CountMatchingItems( DimensionKind.Unspecified, PointGroup.Any ) > 0;
    }
    public bool HasKindOneItems()
    {	return CountMatchingItems( DimensionKind.First, PointGroup.Any ) > 0;
    }
    public bool HasKindTwoItems()
    {	return CountMatchingItems( DimensionKind.Second, PointGroup.Any ) > 0;
    }

    /// <summary>
    /// These two count in the shared GetChildren list, whereas the three queries above count in
    /// GetLines.
    /// </summary>
    public bool HasOtherKindOneItems()
    {	return CountMatchingChildren( DimensionKind.First, PointGroup.Any ) > 0;
    }
    public bool HasOtherKindTwoItems()
    {	return CountMatchingChildren( DimensionKind.Second, PointGroup.Any ) > 0;
    }

    private List<DimensionEntity> m_EeaUndoEnts;
    /// <summary>
    /// A DrawingElement parent takes over, so every nested element reads and appends to the topmost
    /// element's list; only that top element creates the list, on first use.
    /// </summary>
    public List<DimensionEntity> GetChildren()
    {	var l = GetParent() as DrawingElement;
	    if ( l != null )
	    {	return l.GetChildren();
	    }
	    if ( m_EeaUndoEnts == null )
	    {	m_EeaUndoEnts = new List<DimensionEntity>();
	    }
	    return m_EeaUndoEnts;
    }

    /// <summary>
    /// The result comes only from AppState.IsRestricted(); the passed options do not affect it.
    /// </summary>
    public static bool IsDebugEnabled( CalcOptions c )
    {	return AppState.IsRestricted();
    }

    public static bool IsValidPointCode( GPntCode l )
    {	return AppHost.GetUiState().IsValidCode( l );
    }

    /// <summary>
    /// Later checks override earlier ones: a binding with no modifier starts the result at true,
    /// the element's own render bits come next, and the caller's options r come last. For example,
    /// a modified binding with element ForceRender gives true, but r with SuppressRender then makes
    /// it false; r with ForceRender wins over everything. A null element is never rendered.
    /// </summary>
    public static bool ShouldRender( DrawingElement l, KeyBinding2 m, CalcOptions r )
    {
        if ( l == null )
        {	return false;
        }

        bool  t = false;
        if( m != null && m.GetModifier() == Modifiers2.None )
        {	t = true;
        }
        if((l.GetFlags2() & CalcOptions.SuppressRender) != 0)
        {   t=false;
        }
        if((l.GetFlags2() & CalcOptions.ForceRender) != 0)
        {   t=true;
        }

        if((r & CalcOptions.SuppressRender) != 0)
        {   t=false;    
        }
        if ((r & CalcOptions.ForceRender) != 0)
        {
            t = true;
        }
        return t;
    }
    public bool ShouldRender( KeyBinding2 l )
    {
        return ShouldRender( this, l, CalcOptions.None );
    }

    /// <summary>
    /// Runs the full reset first, so OnRefreshed overrides see the cleared phase and children.
    /// </summary>
    public void Refresh()
    {	ResetState();
	    OnRefreshed();
    }
    protected virtual void OnRefreshed()
    {
    }

    public void ClearChildren()
    {	m_EeaUndoEnts = null;
    }
    /// <summary>
    /// Order matters: the phase becomes Reset and the children list is dropped before OnReset runs,
    /// so overrides rebuild from a clean state.
    /// </summary>
    public void ResetState()
    {	SetPhase( CalcResult.Reset );
	    ClearChildren();
	    ClearState();
	    OnReset();        
    }
    protected virtual void OnReset()
    {
        
    }

    /// <summary>
    /// ProcessCore is expected to move the phase away from Running. If it is still Running
    /// afterwards, the run is logged silently as incomplete, but ProcessCore's result is still
    /// returned. Any exception is logged, shown to the user and turned into false, leaving the
    /// phase at whatever value it had reached.
    /// </summary>
    public bool TryProcess( KeyBinding2 l )
    {
        try
	    {	ResetState();
		    SetPhase( CalcResult.Running );
		    bool r = ProcessCore( l );
		    if ( GetPhase() == CalcResult.Running )
		    {
			    Logger.Log( MessageTexts.ProcessIncomplete, this, null, Logger.LogOptions.Silent );
		    }
		    return r;
	    }
        catch ( Exception e )
	    {	Logger.Log( MessageTexts.ProcessFailed, this, e, Logger.LogOptions.Silent );
		    AppHost.ShowErrorMessage( LogLevel3.Error, LocalizedStrings.ResourceString041(), null, null, MessageOptions.None );
		    return false;
	    }
    }
    /// <summary>
    /// The base version logs the element and returns false without changing the phase, so
    /// TryProcess also logs it as incomplete.
    /// </summary>
    protected virtual bool ProcessCore( KeyBinding2 l )
    {	Logger.LogObject( this );
	    return false;
    }

    /// <summary>
    /// Every entity of the rule set goes into GetChildren, which may be a parent's list; only
    /// entities whose ComparePrimaryMagnitude is true are also passed to AddLine.
    /// </summary>
    public void AddItems( RuleSet l )
    {
        foreach( DimensionEntity i in l.GetItems() )
        {
            GetChildren().Add( i );
            if( i.ComparePrimaryMagnitude())
            {
                AddLine(i);
            }
        }
    }
    /// <summary>
    /// The optional blank line is written before the table so it separates this output from earlier
    /// text; the table comes from ToleranceFactory with 0 as its third argument.
    /// </summary>
    public void DrawItems( RuleSet l, DimensionOwner m, ValidationFlags r )
    {	if( ( r & ValidationFlags.SpaceBefore ) != 0 )
	    {	GetReference().WriteBlankLines(1);
	    }
	    var t = ToleranceFactory.CreateTable( l, m, 0 );
	    GetReference().ApplyLayout( t, FormatOptions.None );
    }
    /// <summary>
    /// Does nothing unless validation is enabled. o is true when the kind mask asks for First or
    /// the rule set has points, and p the same for Second and lines. A visible-points message takes
    /// precedence. Otherwise the point warning appears only when the show-all-warnings option is on
    /// and o holds; lines follow the same pattern. The trailing blank line is written only inside
    /// the enabled branch.
    /// </summary>
    public void ApplyAnnotations( RuleSet l, DimensionKind m, ValidationFlags r )
    {	if ( ValidationRules.IsValidationEnabled() )
	    {	bool o = (m & DimensionKind.First)!=0;
	    	if(o==false)
	    	{
			    o = PointObject.HasPoints( l );
	    	}
		    bool p= (m & DimensionKind.Second)!=0;
	    	if(p==false)
	    	{
			    p = PointObject.HasLines( l );
	    	}
	    	
		    if ( PointObject.HasVisiblePoints( l ) )
		    {	GetReference().WriteRaw( ErrorMessages2.GetMessage27(), ActionMode.None );
		    }
		    else if( AppHost.GetUserSettings().GetOptions().ShowAllWarnings())
		    {	if(o)
		    	{   GetReference().WriteRaw( ErrorMessages2.GetMessage28(), ActionMode.None );
		    	}    
		    }
		    if ( PointObject.HasVisibleLines( l ) )
		    {	GetReference().WriteRaw( ErrorMessages2.GetMessage05(), ActionMode.None );
		    }
		    else if( AppHost.GetUserSettings().GetOptions().ShowAllWarnings())
		    {	if(p)
		    	{    GetReference().WriteRaw( ErrorMessages2.GetMessage06(), ActionMode.None );
		    	}
		    }
    
		    if( ( r & ValidationFlags.SpaceAfter ) != 0 )
		    {	GetReference().WriteBlankLines(1);
	        }
        
	    
	    }
    }

    /// <summary>
    /// Entries that are not PointObject are skipped, and Unspecified kind or Any group match
    /// everything; e.g. asking for First and Any counts every First point regardless of its group.
    /// </summary>
    public int CountMatchingItems( DimensionKind l, PointGroup m )
    {	int r = 0;
	    foreach( ItemBinding y in GetLines() )
	    {	var x = y as PointObject;
		    if ( x != null )
		    {	if ( l == DimensionKind.Unspecified || x.GetKind() == l )
			    {	if ( m == PointGroup.Any || x.GetGroup() == m )
				    {	r++;
				    }
			    }
		    }
	    }
	    return r;
    }
    internal int CountMatchingChildren( DimensionKind l, PointGroup m )
    {	int r = 0;
        foreach( DimensionEntity y in GetChildren() )
        {	var x = y as PointObject;
            if ( x != null )
            {	if ( l == DimensionKind.Unspecified || x.GetKind() == l )
                {	if ( m == PointGroup.Any || x.GetGroup() == m )
                    {	r++;
                    }
                }
            }
        }
        return r;
    }

    /// <summary>
    /// None is 0 and Ready is 1; the members after Ready number on from 2 (Loaded 2, Checked 3, and
    /// so on) up to store_record_error.
    /// </summary>
    public enum CalcResult
    {	
	    None = 0,
	    Ready = 1,
	    Loaded,
	    Checked,
	    Modified,
	    Reset,
	    Running,
	    Ambiguous,
	    AnglesError,
	    BadInput,
	    Calculating,
	    CalculationError,
	    CalculationFailed,
	    CheckFailed,
	    ComputationFailed,
	    Error,
	    Fail,
	    Failed,
	    HeightProjectionNotAvailable,
	    InputErrorTwoObjects,
	    InputIncomplete,
	    InsufficientData,
	    IntersectionNotFit,
	    InvalidGeometry,
	    InvalidInput,
	    LimitedPerpendicular,
	    MissingInput,
	    NeedsConfirmation,
	    NoConvergence,
	    NoDataSource,
	    NoObjects,
	    NoPoints,
	    NoSolution,
	    NotComputed,
	    NotEnoughPoints,
	    NotOriented,
	    NotSolvable,
	    NumberOfPointsInvalid,
	    OutOfRange,
	    OutOfTolerance,
	    SnapRejection,
	    ToleranceExceeded,
	    TooFewPoints,
	    TransformFailed,
	    Undetermined,
	    ValidationFailed,
	    WeakGeometry,
	    WriteFailed,
	    __Get_Answer_Error,
	    __Get_Answer_NoBackground,
	    __Get_Answer_OutOfRange,
	    __Get_Answer_Zero,
	    going_backwards,
	    mouse_second_point,
	    numPoints_error,
	    ortho_error_point1,
	    store_record_error,
	    // The tasks name their success in several ways; each is Ready, the phase IsReady() tests
	    // (DistanceCheck sets (CalcResult)1 itself). They stand last so the other phases keep
	    // distinct values.
	    Approved = Ready,
	    Completed = Ready,
	    Computed = Ready,
	    Calculated = Ready,
	    Done = Ready,
	    NormalEnded = Ready,
	    Ok = Ready,
	    Solved = Ready,
	    Success = Ready,
	    __Get_Answer_OK = Ready
    };

}




/// <summary>
/// Matches the six entries InitializeLevels adds, Level0 to Level5.
/// </summary>
public static class MapTiles
{	public static readonly int LevelCount = 6;
    /// <summary>
    /// Process-wide tables shared by every caller; nothing here clears them.
    /// </summary>
    static readonly TileLevelList s_Levels = new TileLevelList();
    static readonly TileGrid s_Grid = new TileGrid();
    public static TileLevelList GetLevels()
    {	return s_Levels;
    }
    public static TileGrid GetGrid()
    {	return s_Grid;
    }
    /// <summary>
    /// Each call appends six more level entries, so it is meant to run once. The grid file is read
    /// against the Level0 entry, whose width and height size each grid cell, and the load result
    /// becomes the return value.
    /// </summary>
    public static bool InitializeLevels()
    {	GetLevels().GetEntries().Add( new PointIndex( ImportSettings.Level0, 50000, 20000, 25000.0 ) );
	    GetLevels().GetEntries().Add( new PointIndex( ImportSettings.Level1,  5000,  2000,  2500.0 ) );
	    GetLevels().GetEntries().Add( new PointIndex( ImportSettings.Level2,  2000,  1000,  1250.0 ) );
	    GetLevels().GetEntries().Add( new PointIndex( ImportSettings.Level3,  1000,   500,   625.0 ) );
	    GetLevels().GetEntries().Add( new PointIndex( ImportSettings.Level4,   500,   250,   312.5 ) );
	    GetLevels().GetEntries().Add( new PointIndex( ImportSettings.Level5,   250,   125,   156.25 ) );
        return LoadGridFile( GetLevels()[ ImportSettings.Level0], GetGrid() );
    }
    /// <summary>
    /// Lines are trimmed. Empty lines and lines starting with ';' are skipped, and the rest are
    /// split on the field separators. A line with fewer than four fields stops the load with false,
    /// and records added before it stay in the grid. Any exception is logged and also gives false.
    /// </summary>
    static bool LoadGridFile( PointIndex l, TileGrid m )
    {	string q;
	    try
	    {	GPathName p = PathResolver.GetPathRoot().Combine( new PathSegment( TextConstants.LocalIndexFile ) );
		    TextParser o = new TextParser();
		    using ( IniFile b = new IniFile( p ) )
		    {	if ( !b.HasSection( TextConstants.IndexSection ) )
			    {	Logger.Log( MessageTexts.SectionMissing, b, null, Logger.LogOptions.None );
				    return false;
			    }
			    int n = 0;
			    o.SetWhitespace( TextConstants.FieldSeparators );
			    while ( ( q = b.ReadNextLine() ) != null )
			    {	CoordinateRecord a = new CoordinateRecord();
				    n++;
				    q = q.Trim();
				    if ( q.Length >= 1 && q[ 0] != ';' )
				    {	o.SplitFields( q );
					    if ( o.FieldCount() < 4 )
					    {	Logger.Log( MessageTexts.TooFewFields, q, null, null, Logger.LogOptions.None );
						    return false;
					    }
					    a.SetLabel( o.GetField( 0) );
					    a.SetPointX( RecordFormat.ParseDouble( o.GetField( 1) ) );
					    a.SetPointY( RecordFormat.ParseDouble( o.GetField( 2) ) );
					    // Z and tolerance store the cell's far corners: with width w and height h,
					    // a record at X 100, Y 200 covers X 100 to 100+w and Y 200 to 200+h.
					    a.SetPointZ( a.GetPointX() + l.GetWidth() );
					    a.SetPointTolerance( a.GetPointY() + l.GetHeight() );
					    a.SetCode( o.GetField( 3).Trim() );
					    m.GetRecords().Add( a );
				    }
			    }
			    b.Close();
		    }
	    }
	    catch ( Exception e1 )
	    {	Logger.Log( TextConstants.OpeningException, e1, Logger.LogOptions.None );
		    return false;
	    }
        return true;
    }
    /// <summary>
    /// The label text is filled in only when a filter could be built.
    /// </summary>
    public static BoundingFilter CreateTileLabel( GPoint l, ImportSettings m, LoadFlags r )
    {	
        BoundingFilter t = BuildTileLabel( l, m );
	    if ( t != null )
	    {	FormatTileLabel( t, r );
	    }
	    return t;
    }
    /// <summary>
    /// Returns the first record whose closed rectangle contains the point, so a point on a shared
    /// edge goes to the earlier record. A point that is not fixed never matches and gets null.
    /// </summary>
    public static CoordinateRecord FindGridCell( IFullPointRecord l, TileGrid m )
    {	
        foreach ( CoordinateRecord t in m.GetRecords() )
        {	if ( l.IsFixed())
            {	double x = (double)l.GetCoordinateA();
                if ( x >= t.GetPointX())
                {   if(x <= t.GetPointZ())
                    {   if((double)l.GetCoordinateB() >= t.GetPointY()){
                            if((double)l.GetCoordinateB()<= t.GetPointTolerance())
                            {   return t;
                            }
                        }
                    }
                }
		    }
	    }
	    return null;
    }
    public static BoundingFilter BuildTileLabel( GPoint l, ImportSettings m )
    {	
        if ( !l.IsFixed() )
	    {	return null;
	    }
	    TileLevelList p = GetLevels();
	    var u = p[ ImportSettings.Level0];
	    var b = p[ m];
	    // Either level can be missing when InitializeLevels has not run or the requested level has
	    // no entry.
	    if ( u == null )
	    {	return null;
	    }
	    if ( b == null )
	    {	return null;
	    }
	    BoundingFilter t = new BoundingFilter();
	    t.SetPointIndex(b);
	    t.SetReferenceFrame( FindGridCell(l, GetGrid()));
	    // With no grid cell the filter is marked disabled, but the indices below are still
	    // computed. The zero bounds are then replaced by the bounds set at the end.
	    if ( t.GetReferenceFrame() == null )
	    {	t.SetMinX(0.0);
		    t.SetMinY(0.0);
		    t.SetMaxX(0.0);
		    t.SetMaxY(0.0);
		    t.SetDisabled(true);
	    }
	    // n and f snap the point down to its Level0 cell origin. The start and end indices are the
	    // tenth of that cell's height and width the point falls in, 0 to 9; e.g. a point 37% of
	    // the way across the cell gives 3.
	    double  n = (int)( l.GetXValue() / u.GetWidth() ) * u.GetWidth();
	    double f = (int)( l.GetYValue() / u.GetHeight() ) * u.GetHeight();
	    t.SetStartIndex( (int)( 10.0 * ( l.GetYValue() - f ) / u.GetHeight() ) );	// % 100
	    t.SetEndIndex( (int)( 10.0 * ( l.GetXValue() - n ) / u.GetWidth() ) );
	    // For Level2 to Level5, the point's quadrant within its parent-level cell is stored at the
	    // level's own index; Level1's slot is not set here. Column 0 gives 2 in row 0 and 1 in row
	    // 1, and column 1 gives 4 in row 0 and 3 in row 1; any other combination stores 0.
	    for ( ImportSettings i = ImportSettings.Level2; i <= ImportSettings.Level5; i = (ImportSettings)((int)i+1) )
	    {	n = (int)( l.GetXValue() / p[i-1].GetWidth() ) * p[i-1].GetWidth();
		    f = (int)( l.GetYValue() / p[i-1].GetHeight() ) * p[i-1].GetHeight();
		    // e and g are the column and row of the quadrant inside the parent cell; each is 0 or
		    // 1 because the column is taken from half the parent width and every level is half
		    // the previous one's height.
		    int e = (int)( ( l.GetXValue() - n ) / ( p[i-1].GetWidth() / 2.0 ) );
		    int g = (int)( ( l.GetYValue() - f ) / p[i].GetHeight() );
		    switch ( 2 * e + g )
		    {	case 0:
                    t.GetSelectedIds()[(int)i] = 2;
                    break;
		      	case 1:
                    t.GetSelectedIds()[(int)i] = 1;
                    break;
	    	    case 2:
                    t.GetSelectedIds()[(int)i] = 4;
                    break;
    	    	case 3:
                    t.GetSelectedIds()[(int)i] = 3;
                    break;
	    	    default:
                    t.GetSelectedIds()[(int)i] = 0;
                    break;
		    }
	    }
	    // Bounds are the requested level's cell containing the point, e.g. width 500 and X 1234
	    // give 1000 to 1500. The int cast truncates toward zero, so a negative coordinate snaps
	    // toward zero rather than down.
	    t.SetMinX( (int)( l.GetXValue() / b.GetWidth() ) * b.GetWidth() );
	    t.SetMinY( (int)( l.GetYValue() / b.GetHeight() ) * b.GetHeight() );
	    t.SetMaxX( t.GetMinX() + b.GetWidth() );
	    t.SetMaxY( t.GetMinY() + b.GetHeight() );
	    return t;
    }
    /// <summary>
    /// u builds the filter's label and n its point rule. A disabled filter gets bracketed unknown
    /// text. An enabled filter without a reference frame returns early, leaving both values
    /// untouched.
    /// </summary>
    public static void FormatTileLabel( BoundingFilter l, LoadFlags m )
    {	var u = new System.Text.StringBuilder();
	    var n = new System.Text.StringBuilder();
	    if ( l.IsDisabled() )
	    {	u.Append( '[' );
		    u.Append( Strings.GetUnknownCode() );
		    u.Append( ']' );
		    if ( ( m & LoadFlags.UseCode ) != 0 )
		    {	n.Append( Strings.GetUnknownCode() );
		    }
		    else
		    {	n.Append( Strings.GetUnknownLabel() );
		    }
	    }
	    else
	    {	if ( l.GetReferenceFrame() == null )
		    {	return;
		    }
    		u = new System.Text.StringBuilder( l.GetReferenceFrame().GetCode() );
	    	if ( ( m & LoadFlags.UseCode ) != 0 )
		    {	n = new System.Text.StringBuilder( l.GetReferenceFrame().GetCode() );
            }
		    else
		    {	n = new System.Text.StringBuilder( l.GetReferenceFrame().GetLabel() );
    			// Truncation tightens with level: at most 4 characters above level 2, 3 above
    			// level 3 and 2 above level 4. Shorter names are kept as they are.
    			if ( (int)l.GetPointIndex().GetLevel() > 2 )
		    	{	n.Length = Math.Min( n.Length, 4 );
    			}
                if ( (int)l.GetPointIndex().GetLevel() > 3 )
                {	n.Length = Math.Min( n.Length, 3 );
                }
                if ( (int)l.GetPointIndex().GetLevel() > 4 )
                {	n.Length = Math.Min( n.Length, 2 );
                }
            }
            // Each deeper level appends one more piece. Level 1 and up adds the start and end
            // indices, and UseCode puts a '-' in the rule first. Level 2 and up adds the quadrant
            // digit at index 2, and each further level adds the digit stored at its own index.
            if ( (int)l.GetPointIndex().GetLevel() > 0 )
            {	u.Append( System.String.Format( TextConstants.GridLetterComma1, l.GetStartIndex(), l.GetEndIndex() ) );
                if ( ( m & LoadFlags.UseCode ) != 0 )
		    	{	n.Append( '-' );
                }
                n.Append( System.String.Format( TextConstants.GridLetterComma2, l.GetStartIndex(), l.GetEndIndex() ) );
                if ( (int)l.GetPointIndex().GetLevel() > 1 )
                {	u.Append( System.String.Format( TextConstants.GridLetterComma3, l.GetSelectedIds()[2] ) );
			    	n.Append( System.String.Format( TextConstants.GridLetter, l.GetSelectedIds()[2] ) );
                    if ( (int)l.GetPointIndex().GetLevel() > 2 )
                    {	u.Append( System.String.Format( TextConstants.GridLetter, l.GetSelectedIds()[3] ) );
			            n.Append( System.String.Format( TextConstants.GridLetter, l.GetSelectedIds()[3] ) );
			            if ( (int)l.GetPointIndex().GetLevel() > 3 )
			            {	u.Append( System.String.Format( TextConstants.GridLetter, l.GetSelectedIds()[4] ) );
				            n.Append( System.String.Format( TextConstants.GridLetter, l.GetSelectedIds()[4] ) );
				            if ( (int)l.GetPointIndex().GetLevel() > 4 )
				            {	u.Append( System.String.Format( TextConstants.GridLetter, l.GetSelectedIds()[5] ) );
					            n.Append( System.String.Format( TextConstants.GridLetter, l.GetSelectedIds()[5] ) );
				            }
			            }
                    }
                }
            }
        }
        // Both results are written back onto the filter only on the paths that reach here.
        l.SetLabel( u.ToString() );
        l.SetPointRule( new PathSegment( n.ToString() ) );
    }
}


//-----------------------------------------------------------------------------------------
// FormulaEvaluator --- convert a string expression into a double
public sealed class FormulaEvaluator : IFilterable
{
	/// <summary>
	/// One evaluator is reused for every call, and each data-loading method clears its variables
	/// first, so values from an earlier call never carry over.
	/// </summary>
	ExpressionEvaluator m_Evaluator = new ExpressionEvaluator();
	public FormulaEvaluator()
	{
	}
	public void Reset()
	{
		ClearVariables();
	}
	public void ClearVariables()
	{
		m_Evaluator.variables.Clear();
	}
    /// <summary>
    /// True as soon as any character is one of the operator characters; an empty string gives
    /// false.
    /// </summary>
    public bool IsMatch( string s )
    {
        var b = false;
        foreach( char c in s )
        {
            if( TextConstants.OperatorChars.Contains( c ) )
            {   b = true;
                break;
            }
        }
        return b;
    }
    /// <summary>
    /// This overload lets evaluation exceptions reach the caller. The out overload below catches
    /// them, shows an error naming the expression, sets the value to 0 and returns false.
    /// </summary>
    public double Evaluate( string l )
    {	return m_Evaluator.Evaluate( l, true );
    }
    public bool Evaluate( string l, out double m )
    {	try
	    {	m = m_Evaluator.Evaluate( l, true );
		    return true;
	    }
	    catch 
	    {	AppHost.ShowErrorMessage( LogLevel3.Error, String.Format( LocalizedStrings.ResourceString235(), l ), null, null, MessageOptions.None );
		    m = 0.0;
		    return false;
	    }
    }
    /// <summary>
    /// Values and angles use the same number format, and every variable is handed to the evaluator
    /// as text.
    /// </summary>
    private static string FormatValue( double l )
    {	return String.Format( MessageTexts.NumberFormat, l );
    }
    private static string FormatAngle( double l )
    {	return String.Format( MessageTexts.NumberFormat, l );
    }
    /// <summary>
    /// The symbolic name variable is added only for an assigned number without a suffix. The
    /// substrate variable is always present, holding either the prefix value or the null marker.
    /// </summary>
    void AddKeyVariables( ExpressionEvaluator l, IKeyedItem m )
    {	if ( m.IsNumberAssigned() && !m.HasSuffix() )
		{	l.variables.Add( VariableNames.SymbolicName, m.GetNumber().GetValue().ToString() );
		}
	    if( m.GetNumPrefix().HasValue())
		{	l.variables.Add( VariableNames.Substrate, m.GetNumPrefix().GetValue().ToString() );
		}
		else
		{	l.variables.Add( VariableNames.Substrate, VariableNames.SubstrateNull );
		}

    }
    /// <summary>
    /// After the key variables, one variable is added for each extended-info index the point has,
    /// named with the prefix plus the index (index 2 gives the prefix followed by "2"). Each
    /// coordinate variable is added only when that coordinate exists. Exceptions propagate.
    /// </summary>
    public double EvaluateMeasure( string l, IFullPointRecord m )
    {	ClearVariables();
	    AddKeyVariables( m_Evaluator, m.GetId() );
	    for ( int i = 0; i < Zalsatra.Core.BaseTypes.GPoint.ExtendedInfoCount; i++ )
	    {	if ( m.HasIndex( i ))
		    {	m_Evaluator.variables.Add( VariableNames.PointPrefix + i.ToString(), FormatValue(m.GetExtendedInfo(i).GetValue() ) );
		    }
	    }
	    if ( m.GetExtendedA().HasCoordinateA())
		{	m_Evaluator.variables.Add( VariableNames.CoordA1, FormatValue( m.GetExtendedA().GetCoordinateA()));
		}
	    if ( m.GetExtendedA().HasCoordinateB())
		{	m_Evaluator.variables.Add( VariableNames.CoordA2, FormatValue((double) m.GetExtendedA().GetCoordinateB() ) );
		}
	    if ( m.GetExtendedA().HasCoordinateC())
		{	m_Evaluator.variables.Add( VariableNames.CoordA3, FormatValue((double) m.GetExtendedA().GetCoordinateC() ) );
		}
	    if ( m.GetExtendedB().HasCoordinateA())
		{	m_Evaluator.variables.Add( VariableNames.CoordB1, FormatValue((double) m.GetExtendedB().GetCoordinateA() ) );
		}
	    if ( m.GetExtendedB().HasCoordinateB())
		{	m_Evaluator.variables.Add( VariableNames.CoordB2, FormatValue((double) m.GetExtendedB().GetCoordinateB() ) );
		}
	    if ( m.GetExtendedB().HasCoordinateC())
		{	m_Evaluator.variables.Add( VariableNames.CoordB3, FormatValue((double) m.GetExtendedB().GetCoordinateC() ) );
		}
	    return m_Evaluator.Evaluate( l, true );
    }
    /// <summary>
    /// Only the measurements present become variables, and the height is stored under two names.
    /// Evaluation goes through the catching overload, so failure shows a message and returns false.
    /// </summary>
    public bool EvaluateMeasData( string l, GMeasData m, out double r )
    {	ClearVariables();
	    AddKeyVariables( m_Evaluator, m.PntId() );
	    if ( m.HasDistance())
		{	m_Evaluator.variables.Add( VariableNames.Measure1, FormatValue((double) m.GetDistance() ) );
		}
	    if ( m.HasHeight())
		{	m_Evaluator.variables.Add( VariableNames.Measure2, FormatValue((double) m.GetHeight() ) );
		    m_Evaluator.variables.Add( VariableNames.Measure3, FormatValue((double) m.GetHeight() ) );
		}
	    if ( m.HasHzAngle())
		{	m_Evaluator.variables.Add( VariableNames.Measure4, FormatAngle((double) m.GetHzAngle() ) );
		}
	    if ( m.HasVAngle())
		{	m_Evaluator.variables.Add( VariableNames.CoordA3, FormatAngle((double) m.GetVAngle() ) );
		}
	    if ( m.HasOffset())
		{	m_Evaluator.variables.Add( VariableNames.Measure5, FormatValue((double) m.GetOffsetXY() ) );
		}
	    return Evaluate( l, out r );
    }
    /// <summary>
    /// The same value is stored under two names and a third holds it divided by 1000, e.g. 2500
    /// gives 2.5; the column descriptor is converted to the expression string.
    /// </summary>
    public bool EvaluateTime( ColumnDescriptor l, double m, out double r )
    {	ClearVariables();
	    m_Evaluator.variables.Add( VariableNames.Measure3, FormatValue((double) m ) );
	    m_Evaluator.variables.Add( VariableNames.Measure6, FormatValue((double) m ) );
	    m_Evaluator.variables.Add( VariableNames.Measure7, FormatValue((double) m / 1000.0 ) );
	    return Evaluate( (string) l, out r );
    }
    /// <summary>
    /// Adds no key variables. The location index is passed as plain ToString text, while the
    /// distance goes through the number format.
    /// </summary>
    public double EvaluateWithLocation( string l, LocationInfo  m )
    {	ClearVariables();
	    m_Evaluator.variables.Add( VariableNames.CoordB2, m.GetIndex().ToString() );
	    m_Evaluator.variables.Add( VariableNames.Measure3, FormatValue((double) m.GetDistance() ) );
	    return m_Evaluator.Evaluate( l, true );
    }
}
