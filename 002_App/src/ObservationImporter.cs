/*
 * Imports observation files line by line in two text layouts, chosen by the binding of the current
 * selection. The command layout has a command word followed by tokens whose two-character key
 * precedes the value. The key-value layout has a command and one value. GetItems advertises one
 * archive entry per layout and caches both entries in a static list. Parsed values go through the
 * FieldParserBase helpers into the import state or into two per-instance face buffers. Each
 * complete point is handed on by invoking the import state's point filter delegate. The parser,
 * buffers, signal height and first-point flag carry over from one ParseLine call to the next, so
 * lines must arrive in file order.
 */
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using ImportStatus = MeasurementImporter2.ImportStatus;
using ParseOptions = ValueFormatter.ParseOptions;

/// <summary>
/// Importer of observation lines
/// </summary>
public sealed class ObservationImporter : FieldParserBase, IRepository
{
    /// <summary>
    /// Binding of the command lines
    /// </summary>
    public static readonly UniqueId AngleSourceKind = new UniqueId();
    /// <summary>
    /// Binding of the key value lines
    /// </summary>
    public static readonly UniqueId DistanceSourceKind = new UniqueId();

    /// <summary>
    /// Static, so every instance shares the list built by the first GetItems call. The list itself
    /// is returned, so a caller's changes to it are seen by all later callers.
    /// </summary>
    private static List<ArchiveEntry> _entries;
    /// <summary>
    /// Set by one key of the signal-height command through TryParseSignalHeightOut. It is applied
    /// to the primary measurement on every later point command until another value replaces it.
    /// Before that it holds the default GHeight.
    /// </summary>
    private GHeight _signalHeight;
    /// <summary>
    /// Reused for every line. Each path sets its own whitespace before splitting, because the two
    /// layouts use different separators.
    /// </summary>
    private readonly TextParser _parser = new TextParser();
    /// <summary>
    /// Buffers for first-face and second-face angles and distances taken from command lines. The
    /// point commands consume them and replace both with new instances once a point has been handed
    /// on.
    /// </summary>
    private GMeasData _firstMeasData = new GMeasData();
    private GMeasData _secondMeasData = new GMeasData();
    /// <summary>
    /// In the key-value layout a point is handed on only when the next point starts or on flush.
    /// This flag stays true until the first point-start line, so nothing is emitted before any
    /// point exists.
    /// </summary>
    private bool _isFirstPoint = true;

    /// <summary>
    /// Supported file entries
    /// </summary>
    public List<ArchiveEntry> GetItems()
    {
        // Built on the first call and reused afterwards; the two entries differ only in segments,
        // prefix, binding, content and index.
        if( _entries == null )
        {
            List<ArchiveEntry> entries = new List<ArchiveEntry>();
            ArchiveEntry entry = new ArchiveEntry();
            entry.SetContentsType( GDataSource.DataContentsTypes.Polar );
            entry.SetFlags( FieldDescriptor.ColumnFlags.Import | FieldDescriptor.ColumnFlags.Measurement );
            entry.SetDataKind( MeasurementImporter2.ImportMode.Observations );
            entry.SetSegments( new FileExtension[] { ( FileExtension )CacheDecoder.LookupString( 1405645814 ) } );
            entry.SetPrefix( ResourceStrings.ResourceText124() );
            // This binding routes lines of files matching this entry to ProcessKeyValueLine in
            // ParseLine.
            entry.SetBinding( DistanceSourceKind );
            entry.SetContent( CacheDecoder.LookupString( 1405645769 ) );
            entry.SetIndex( 14010 );
            entry.SetEnabled( true );
            entries.Add( entry );
            entry = new ArchiveEntry();
            entry.SetContentsType( GDataSource.DataContentsTypes.Polar );
            entry.SetFlags( FieldDescriptor.ColumnFlags.Import | FieldDescriptor.ColumnFlags.Measurement );
            entry.SetDataKind( MeasurementImporter2.ImportMode.Observations );
            entry.SetSegments( new FileExtension[] { ( FileExtension )CacheDecoder.LookupString( 1405643369 ) } );
            entry.SetPrefix( ResourceStrings.ResourceText125() );
            // This binding routes lines of files matching this entry to ProcessCommandLine in
            // ParseLine.
            entry.SetBinding( AngleSourceKind );
            entry.SetContent( CacheDecoder.LookupString( 1405645782 ) );
            entry.SetIndex( 14020 );
            entry.SetEnabled( true );
            entries.Add( entry );
            _entries = entries;
        }
        return _entries;
    }

    private ParsedToken ParseToken( string text )
    {
        // Returning null here makes every caller stop the line with InvalidField. An empty field,
        // which the parser keeps, therefore fails the whole line.
        if( string.IsNullOrWhiteSpace( text ) )
        {
            return null;
        }
        // The key needs two characters, so a one-character token is rejected the same way.
        if( text.Length < 2 )
        {
            return null;
        }
        ParsedToken token = new ParsedToken();
        token.SetKey( StringExtensions.Left( text, 2 ) );
        // The value starts after the first two characters, for example "AB12.5" gives "12.5".
        token.SetValue( text.Substring( 2 ) );
        // Only the first colon is cut, so "XY:1:2" leaves the value "1:2" and "XY:" leaves an
        // empty value.
        int separator = token.GetValue().IndexOf( ':' );
        if( separator >= 0 )
        {
            token.SetValue( token.GetValue().Substring( separator + 1 ) );
        }
        return token;
    }

    /// <summary>
    /// Process line
    /// </summary>
    /// <param name="valueString">value string</param>
    /// <param name="state">document state</param>
    /// <returns></returns>
    public override ImportStatus ParseLine( string valueString, DocumentState state )
    {
        // Lines are dispatched by the selection's binding. Any binding other than the two above is
        // logged and reported as Unsupported, and the line is not read.
        if( state.GetSelection().GetBinding() == AngleSourceKind )
        {
            return ProcessCommandLine( valueString, state );
        }
        if( state.GetSelection().GetBinding() == DistanceSourceKind )
        {
            return ProcessKeyValueLine( valueString, state );
        }
        Logger.Log( string.Format( CacheDecoder.LookupString( 1405645603 ), state.GetSelection().GetBinding() ) );
        return ImportStatus.Unsupported;
    }

    private ImportStatus ProcessCommandLine( string valueString, DocumentState state )
    {
        string keyWord;
        ImportState importState = state.GetSettings();
        // A null line is not an error: it returns Ok and changes no state, unlike the flush
        // handling of the other layout.
        if( valueString == null )
        {
            return ImportStatus.Ok;
        }
        valueString = valueString.Trim();
        _parser.SetWhitespace( CacheDecoder.LookupString( 1405707037 ) );
        // Empty fields are kept, so two separators in a row produce an empty token, which
        // ParseToken rejects with InvalidField.
        _parser.SetKeepEmptyFields( true );
        _parser.SplitFields( valueString );
        if( _parser.GetFields().Count < 1 )
        {
            return ImportStatus.NoData;
        }
        // Only the command word is upper-cased; token keys are compared exactly as written.
        string command = _parser.GetFields()[ 0 ].ToUpper();
        // The command checks below are separate if statements, not else-if. One command word runs
        // every block whose string it equals, and the check at 820 repeats the one at 719.
        if( command == CacheDecoder.LookupString( 1405645589 ) )
        {
            // Tokens are applied left to right. A bad token returns at once, but values from
            // earlier tokens on the line stay applied.
            for( int i = 1; i < _parser.FieldCount(); i++ )
            {
                ParsedToken token = ParseToken( _parser.GetFields()[ i ] );
                if( token == null )
                {
                    return ImportStatus.InvalidField;
                }
                keyWord = token.GetKey();
                // Tokens with keys not listed here are skipped without error.
                if( keyWord == CacheDecoder.LookupString( 1405645678 ) )
                {
                    // The raw token text is stored as the attribute, with no date or time parsing.
                    state.GetDataSource().SetGeometryNameInternal( AttributeCatalog.AttributeKind.Project, token.GetValue() );
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645671 ) )
                {
                    state.GetDataSource().SetGeometryNameInternal( AttributeCatalog.AttributeKind.ObservationDate, token.GetValue() );
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645688 ) )
                {
                    state.GetDataSource().SetGeometryNameInternal( AttributeCatalog.AttributeKind.ObservationTime, token.GetValue() );
                }
            }
        }
        if( command == CacheDecoder.LookupString( 1405645681 ) )
        {
            for( int i = 1; i < _parser.FieldCount(); i++ )
            {
                ParsedToken token = ParseToken( _parser.GetFields()[ i ] );
                if( token == null )
                {
                    return ImportStatus.InvalidField;
                }
                keyWord = token.GetKey();
                if( keyWord == CacheDecoder.LookupString( 1405645642 ) )
                {
                    if( !ReadPointId( token.GetValue(), state, ParseOptions.Trim ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645635 ) )
                {
                    if( !TryParseX( token.GetValue(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645652 ) )
                {
                    if( !TryParseY( token.GetValue(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645485 ) )
                {
                    if( !TryParseZ( token.GetValue(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
            }
            // Runs once the whole line is read, passing null as the filter. A false result from
            // the delegate cancels the import.
            if( !importState.GetPointMode().Invoke( state, null ) )
            {
                return ImportStatus.Cancelled;
            }
        }
        if( command == CacheDecoder.LookupString( 1405645478 ) )
        {
            for( int i = 1; i < _parser.FieldCount(); i++ )
            {
                ParsedToken token = ParseToken( _parser.GetFields()[ i ] );
                if( token == null )
                {
                    return ImportStatus.InvalidField;
                }
                keyWord = token.GetKey();
                if( keyWord == CacheDecoder.LookupString( 1405645503 ) )
                {
                    if( !ReadPointId( token.GetValue(), state, ParseOptions.Trim ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                    // Reached only after the point id parsed, so a line whose id fails is not
                    // marked as a control point.
                    importState.GetPrimaryMeasData().GetMeasData().SetIsControlPoint( true );
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645488 ) )
                {
                    if( !TryParseHzAngleToJob( token.GetValue(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
            }
            if( !importState.GetPointMode().Invoke( state, null ) )
            {
                return ImportStatus.Cancelled;
            }
        }
        if( command == CacheDecoder.LookupString( 1405645449 ) )
        {
            for( int i = 1; i < _parser.FieldCount(); i++ )
            {
                ParsedToken token = ParseToken( _parser.GetFields()[ i ] );
                if( token == null )
                {
                    return ImportStatus.InvalidField;
                }
                keyWord = token.GetKey();
                // One key writes the signal height into the job at once. The next key stores it in
                // _signalHeight for later point commands.
                if( keyWord == CacheDecoder.LookupString( 1405645442 ) )
                {
                    if( !TryParseSignalHeightToJob( token.GetValue(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645467 ) )
                {
                    if( !TryParseSignalHeightOut( token.GetValue(), out _signalHeight, state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
            }
        }
        if( command == CacheDecoder.LookupString( 1405645548 ) )
        {
            for( int i = 1; i < _parser.FieldCount(); i++ )
            {
                ParsedToken token = ParseToken( _parser.GetFields()[ i ] );
                if( token == null )
                {
                    return ImportStatus.InvalidField;
                }
                keyWord = token.GetKey();
                // Two different keys both feed the same horizontal angle parser.
                if( keyWord == CacheDecoder.LookupString( 1405645541 ) || keyWord == CacheDecoder.LookupString( 1405645566 ) )
                {
                    if( !TryParseHzAngleToJob( token.GetValue(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645559 ) )
                {
                    if( !TryParseZAngleToJob( token.GetValue(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645512 ) )
                {
                    if( !TryParseDistanceToJob( token.GetValue(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                    // The distance type is set only after the distance parsed without error.
                    importState.GetPrimaryMeasData().SetDistanceType( GMeasData.DistanceKind.DST_SLOPE );
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645505 ) )
                {
                    GDistance firstDistance;
                    if( !TryParseDistanceOut( token.GetValue(), out firstDistance, state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                    // DistanceData is rebuilt each time, keeping the two parts not being replaced.
                    // For example, a line with only the first-distance key changes the first
                    // distance and leaves the second distance and the height as they were.
                    importState.GetPrimaryMeasData().SetDistances( new DistanceData( firstDistance, importState.GetPrimaryMeasData().GetDistances().GetSecondDistance(), importState.GetPrimaryMeasData().GetDistances().GetHeight() ) );
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645530 ) )
                {
                    GDistance secondDistance;
                    if( !TryParseDistanceOut( token.GetValue(), out secondDistance, state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                    importState.GetPrimaryMeasData().SetDistances( new DistanceData( importState.GetPrimaryMeasData().GetDistances().GetFirstDistance(), secondDistance, importState.GetPrimaryMeasData().GetDistances().GetHeight() ) );
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645523 ) )
                {
                    double height;
                    if( !TryParseDouble( token.GetValue(), out height, state, ParseOptions.Trim ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                    // The height is parsed as a plain double and converted to GHeight before the
                    // DistanceData is rebuilt.
                    importState.GetPrimaryMeasData().SetDistances( new DistanceData( importState.GetPrimaryMeasData().GetDistances().GetFirstDistance(), importState.GetPrimaryMeasData().GetDistances().GetSecondDistance(), ( GHeight )height ) );
                }
            }
        }
        if( command == CacheDecoder.LookupString( 1405645348 ) )
        {
            for( int i = 1; i < _parser.FieldCount(); i++ )
            {
                ParsedToken token = ParseToken( _parser.GetFields()[ i ] );
                if( token == null )
                {
                    return ImportStatus.InvalidField;
                }
                keyWord = token.GetKey();
                // These four keys fill only the face buffers, not the job. The buffers are moved
                // into the measurements when a point command arrives.
                if( keyWord == CacheDecoder.LookupString( 1405645373 ) )
                {
                    if( !TryParseHzAngle( token.GetValue(), _firstMeasData, state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645366 ) )
                {
                    if( !TryParseZAngle( token.GetValue(), _firstMeasData, state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645327 ) )
                {
                    if( !TryParseHzAngle( token.GetValue(), _secondMeasData, state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645312 ) )
                {
                    if( !TryParseZAngle( token.GetValue(), _secondMeasData, state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
            }
        }
        if( command == CacheDecoder.LookupString( 1405645337 ) )
        {
            for( int i = 1; i < _parser.FieldCount(); i++ )
            {
                ParsedToken token = ParseToken( _parser.GetFields()[ i ] );
                if( token == null )
                {
                    return ImportStatus.InvalidField;
                }
                keyWord = token.GetKey();
                // A first-face distance marks the primary filter as slope, and a second-face
                // distance marks the secondary filter.
                if( keyWord == CacheDecoder.LookupString( 1405645512 ) )
                {
                    if( !TryParseDistance( token.GetValue(), _firstMeasData, state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                    importState.GetPrimaryMeasData().SetDistanceType( GMeasData.DistanceKind.DST_SLOPE );
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645330 ) )
                {
                    if( !TryParseDistance( token.GetValue(), _secondMeasData, state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                    importState.GetSecondaryMeasData().SetDistanceType( GMeasData.DistanceKind.DST_SLOPE );
                }
            }
        }
        // Four command words share one point-handling path.
        if( command == CacheDecoder.LookupString( 1405645419 ) || command == CacheDecoder.LookupString( 1405645436 ) || command == CacheDecoder.LookupString( 1405645429 ) || command == CacheDecoder.LookupString( 1405645390 ) )
        {
            for( int i = 1; i < _parser.FieldCount(); i++ )
            {
                ParsedToken token = ParseToken( _parser.GetFields()[ i ] );
                if( token == null )
                {
                    return ImportStatus.InvalidField;
                }
                keyWord = token.GetKey();
                if( keyWord == CacheDecoder.LookupString( 1405645383 ) || keyWord == CacheDecoder.LookupString( 1405645400 ) )
                {
                    if( !ReadPointId( token.GetValue(), state, ParseOptions.Trim ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645541 ) )
                {
                    // When the primary measurement already has a horizontal angle, the token is
                    // skipped without parsing, so a malformed value there is not reported. The
                    // same holds for the zenith angle and the distance below.
                    if( !importState.GetPrimaryMeasData().GetMeasData().HasHzAngle() && !TryParseHzAngleToJob( token.GetValue(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645559 ) )
                {
                    if( !importState.GetPrimaryMeasData().GetMeasData().HasZAngle() && !TryParseZAngleToJob( token.GetValue(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645512 ) )
                {
                    if( !importState.GetPrimaryMeasData().GetMeasData().HasDistance() && !TryParseDistanceToJob( token.GetValue(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
                    {
                        return ImportStatus.InvalidValue;
                    }
                    importState.GetPrimaryMeasData().SetDistanceType( GMeasData.DistanceKind.DST_SLOPE );
                }
                else if( keyWord == CacheDecoder.LookupString( 1405645393 ) || keyWord == CacheDecoder.LookupString( 1405645226 ) || keyWord == CacheDecoder.LookupString( 1405645219 ) )
                {
                    FieldParserBase.SetPointCode( token.GetValue(), state );
                }
            }
            // Applied on every point line, even when no signal height was ever read.
            importState.GetPrimaryMeasData().GetMeasData().SetSignalHeight( _signalHeight );
            // The buffer path runs only when the first face has a horizontal angle. Otherwise the
            // primary measurement is emitted unchanged.
            if( _firstMeasData.HasHzAngle() )
            {
                // The secondary filter is copied from the primary before the primary's angles are
                // overwritten. The secondary therefore starts from the point's other data, then
                // takes the second face's values below.
                importState.GetSecondaryMeasData().CopyFrom( importState.GetPrimaryMeasData() );
                importState.GetPrimaryMeasData().GetMeasData().SetHzAngle( _firstMeasData.GetHzAngle() );
                importState.GetPrimaryMeasData().GetMeasData().SetZAngle( _firstMeasData.GetZAngle() );
                // Z angle and distance are copied from the buffer even if no line set them, giving
                // whatever a fresh GMeasData holds.
                importState.GetPrimaryMeasData().GetMeasData().SetDistance( _firstMeasData.GetDistance() );
                if( !importState.GetPointMode().Invoke( state, null ) )
                {
                    return ImportStatus.Cancelled;
                }
                if( _secondMeasData.HasHzAngle() )
                {
                    importState.GetSecondaryMeasData().GetMeasData().SetHzAngle( _secondMeasData.GetHzAngle() );
                    importState.GetSecondaryMeasData().GetMeasData().SetZAngle( _secondMeasData.GetZAngle() );
                    importState.GetSecondaryMeasData().GetMeasData().SetDistance( _secondMeasData.GetDistance() );
                    // The second face is emitted with the secondary filter as the argument, while
                    // the first face was emitted with null.
                    if( !importState.GetPointMode().Invoke( state, importState.GetSecondaryMeasData() ) )
                    {
                        return ImportStatus.Cancelled;
                    }
                }
                // Fresh buffers keep one point's faces from reaching the next. A Cancelled return
                // above exits before this reset, leaving the buffers filled.
                _firstMeasData = new GMeasData();
                _secondMeasData = new GMeasData();
            }
            else if( !importState.GetPointMode().Invoke( state, null ) )
            {
                return ImportStatus.Cancelled;
            }
        }
        // Same command word as the block at 719, so such a line is tokenized twice. Its distances
        // are read first, then its point id.
        if( command == CacheDecoder.LookupString( 1405645337 ) )
        {
            for( int i = 1; i < _parser.FieldCount(); i++ )
            {
                ParsedToken token = ParseToken( _parser.GetFields()[ i ] );
                if( token == null )
                {
                    return ImportStatus.InvalidField;
                }
                if( token.GetKey() == CacheDecoder.LookupString( 1405645642 ) && !ReadPointId( token.GetValue(), state, ParseOptions.Trim ) )
                {
                    return ImportStatus.InvalidValue;
                }
            }
        }
        // Command words that match no block fall through here, so unknown commands are ignored and
        // return Ok.
        return ImportStatus.Ok;
    }

    private ImportStatus ProcessKeyValueLine( string valueString, DocumentState state )
    {
        ImportState importState = state.GetSettings();
        // Flush hands on the last pending point. In this layout a point is otherwise emitted only
        // when the next one starts, so the final point relies on this call.
        if( importState.GetMode() == ReadMode.Flush )
        {
            if( !_isFirstPoint && !importState.GetPointMode().Invoke( state, null ) )
            {
                return ImportStatus.Cancelled;
            }
            return ImportStatus.Ok;
        }
        if( valueString == null )
        {
            return ImportStatus.Ok;
        }
        _parser.SetWhitespace( CacheDecoder.LookupString( 1405701916 ) );
        _parser.SetKeepEmptyFields( true );
        _parser.SplitFields( valueString );
        // Lines with fewer than two fields are silently ignored, unlike the command layout, which
        // reports NoData for a line with no fields.
        if( _parser.GetFields().Count < 2 )
        {
            return ImportStatus.Ok;
        }
        // The command is trimmed and upper-cased; the value is only trimmed, so its case is kept.
        string command = _parser.GetFields()[ 0 ].Trim().ToUpper();
        string value = _parser.GetFields()[ 1 ].Trim();
        if( command == CacheDecoder.LookupString( 1405645236 ) )
        {
            // This one command sets both the project and the observed-object attribute to the same
            // value.
            state.GetDataSource().SetGeometryNameInternal( AttributeCatalog.AttributeKind.Project, value );
            state.GetDataSource().SetGeometryNameInternal( AttributeCatalog.AttributeKind.ObservedObject, value );
        }
        if( command == CacheDecoder.LookupString( 1405645198 ) )
        {
            state.GetDataSource().SetGeometryNameInternal( AttributeCatalog.AttributeKind.Description, value );
        }
        if( command == CacheDecoder.LookupString( 1405645184 ) )
        {
            state.GetDataSource().SetGeometryNameInternal( AttributeCatalog.AttributeKind.Temperature, value );
        }
        if( command == CacheDecoder.LookupString( 1405645210 ) )
        {
            state.GetDataSource().SetGeometryNameInternal( AttributeCatalog.AttributeKind.Pressure, value );
        }
        if( command == CacheDecoder.LookupString( 1405645292 ) )
        {
            state.GetDataSource().SetGeometryNameInternal( AttributeCatalog.AttributeKind.PrismConstant, value );
        }
        if( command == CacheDecoder.LookupString( 1405645286 ) || command == CacheDecoder.LookupString( 1405645304 ) )
        {
            // The previous point is emitted before Reset, so it still carries its own values when
            // the delegate sees it.
            if( !_isFirstPoint && !importState.GetPointMode().Invoke( state, null ) )
            {
                return ImportStatus.Cancelled;
            }
            _isFirstPoint = false;
            importState.GetPrimaryMeasData().GetMeasData().Reset();
            // The id is rebuilt from the reset id with the user's number prefix before ReadPointId
            // fills it from the value.
            importState.GetPrimaryMeasData().GetMeasData().SetPointId( new GPntId( importState.GetPrimaryMeasData().GetMeasData().GetPointId(), AppHost.GetUserSettings().GetCoordinateOptions().GetNumberPrefix() ) );
            // Its result is ignored, so a bad point id does not fail the line; the point then
            // keeps the id from the step above.
            ReadPointId( value, state, ParseOptions.Trim );
            // The point receives a copy of the id, so later changes to the measurement's id do not
            // reach it.
            importState.GetPrimaryMeasData().GetPoint().SetPntId( importState.GetPrimaryMeasData().GetMeasData().GetPointId().Copy() );
            // Only the first of the two point-start words marks the point as a control point.
            if( command == CacheDecoder.LookupString( 1405645286 ) )
            {
                importState.GetPrimaryMeasData().GetMeasData().SetIsControlPoint( true );
            }
        }
        if( command == CacheDecoder.LookupString( 1405645298 ) || command == CacheDecoder.LookupString( 1405645252 ) )
        {
            // The code goes to both the measurement and the point, so the two stay equal.
            importState.GetPrimaryMeasData().GetMeasData().SetPointCode( ( GPntCode )value );
            importState.GetPrimaryMeasData().GetPoint().SetPntCode( ( GPntCode )value );
        }
        if( command == CacheDecoder.LookupString( 1405645278 ) || command == CacheDecoder.LookupString( 1405645264 ) )
        {
            if( !TryParseSignalHeightToJob( value, state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
            {
                return ImportStatus.InvalidValue;
            }
        }
        // The && makes the parse run only for this command. A parse failure for it returns
        // InvalidValue.
        if( command == CacheDecoder.LookupString( 1405645098 ) && !TryParseHzAngle( value, importState.GetPrimaryMeasData().GetMeasData(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
        {
            return ImportStatus.InvalidValue;
        }
        if( command == CacheDecoder.LookupString( 1405645116 ) && !TryParseZAngle( value, importState.GetPrimaryMeasData().GetMeasData(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
        {
            return ImportStatus.InvalidValue;
        }
        if( command == CacheDecoder.LookupString( 1405645110 ) )
        {
            // The distance type is set before parsing, so it stays slope even when the parse fails
            // and InvalidValue is returned.
            importState.GetPrimaryMeasData().SetDistanceType( GMeasData.DistanceKind.DST_SLOPE );
            if( !TryParseDistance( value, importState.GetPrimaryMeasData().GetMeasData(), state, ParseOptions.AllowSign | ParseOptions.AllowDecimal ) )
            {
                return ImportStatus.InvalidValue;
            }
        }
        // Commands that match none of the checks fall through to Ok, so unknown keys are ignored.
        return ImportStatus.Ok;
    }

    /// <summary>
    /// Holds the two parts produced by ParseToken for one field; both stay null until set.
    /// </summary>
    private sealed class ParsedToken
    {
        private string _key;
        private string _value;

        /// <summary>
        /// Key of the token
        /// </summary>
        public string GetKey()
        {
            return _key;
        }

        public void SetKey( string key )
        {
            _key = key;
        }

        /// <summary>
        /// Value string of the token
        /// </summary>
        public string GetValue()
        {
            return _value;
        }

        public void SetValue( string value )
        {
            _value = value;
        }
    }
}
