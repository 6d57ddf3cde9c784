using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

public sealed partial class SqliteDataStore : Conversion, IDataSourceAccess, System.IDisposable
{
        /// <summary>
        /// The open SQLite connection, or null while the store is closed. IsConnected tests only
        /// this field, and every cached command below is created against whichever connection is
        /// current when its getter first runs.
        /// </summary>
        private System.Data.SQLite.SQLiteConnection connection;
        /// <summary>
        /// Contents bits that ReadContents reads from the file during Open2, where zero means the
        /// open failed. IsCoordsStore, TryQuery, TryImport and the schema and column-map methods
        /// branch on the Coords, Polar, Orthogonal and Levelling bits.
        /// </summary>
        private StoreContents contents;
        /// <summary>
        /// The path last given to SetDataPath. It is kept so ReadContents can name the file in the
        /// error it shows.
        /// </summary>
        private Zalsatra.Core.Io.GPathName dataPath;
        /// <summary>
        /// SetDataPath builds this from the path and two looked-up fragments. Open2 passes it to a
        /// new SQLiteConnection, and GetSourceName returns it as the source name.
        /// </summary>
        private string connectionString;
        /// <summary>
        /// Turns point ids into text for the PntId columns with FormatOptions.Raw and parses them
        /// back with ParseOptions.AllowAll when reading. ReleaseResources disposes it.
        /// </summary>
        private readonly ValueFormatter formatter;
        /// <summary>
        /// The registry that GetReader returns. The constructor adds one ValueHolder to it before
        /// storing it here.
        /// </summary>
        private readonly ItemRegistry2 reader;
        /// <summary>
        /// Table descriptors. Each one holds a table name and a ColumnDef array sorted by its own
        /// field enum, so Columns[(int)field] is that field's column. Because the select statements
        /// list Columns in array order, (int)field is also the reader column index.
        /// </summary>
        private readonly PointTable points;
        private readonly MeasTable measurements;
        private readonly VisibilityTable visibilities;
        private readonly SettingTable settings;
        private readonly ColumnInfoTable columnInfos;
        private readonly InfoTable infos;
        /// <summary>
        /// Maps each AttributeKind to the name it is stored under in the info table. BindInfo
        /// searches it by kind when writing and GetColumnMap searches it by name when reading, so
        /// both directions depend on this one array.
        /// </summary>
        private AttributeColumn[] attributeColumns;
        private GeometryEntry[] geometryEntries;
        /// <summary>
        /// Commands built on first use, one for each statement. Each one is created the first time
        /// its Cmd… getter runs and is reused after that, with parameters bound by column name
        /// before each execution. DisposeCommands disposes them and sets them to null when the
        /// connection closes, so the next getter call builds them again against the new connection.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand cmdLastInsertId;
        private System.Data.SQLite.SQLiteCommand cmdMaxSeq;
        private System.Data.SQLite.SQLiteCommand cmdSeqByDbId;
        private System.Data.SQLite.SQLiteCommand cmdSelectInfo;
        private System.Data.SQLite.SQLiteCommand cmdUpsertInfo;
        private System.Data.SQLite.SQLiteCommand cmdSelectSettings;
        private System.Data.SQLite.SQLiteCommand cmdUpsertSetting;
        private System.Data.SQLite.SQLiteCommand cmdSelectColumnInfo;
        private System.Data.SQLite.SQLiteCommand cmdUpsertColumnInfo;
        private System.Data.SQLite.SQLiteCommand cmdUpdateMeasSeq;
        private System.Data.SQLite.SQLiteCommand cmdUpdatePointSelection;
        private System.Data.SQLite.SQLiteCommand cmdUpdateMeasSelection;
        private System.Data.SQLite.SQLiteCommand cmdIndexBySeq;
        private System.Data.SQLite.SQLiteCommand cmdSelectDbIdsFromSeq;
        private System.Data.SQLite.SQLiteCommand cmdUpdatePoint;
        private System.Data.SQLite.SQLiteCommand cmdInsertPoint;
        /// <summary>
        /// Cached statement texts for reading rows. Unlike the commands they hold no connection, so
        /// Close2 leaves them in place, and ReadPoints and ReadMeasData wrap them in a new command
        /// on every call.
        /// </summary>
        private string selectPointsSql;
        private string selectActivePointsSql;
        private string selectDeletedPointsSql;
        private string selectMeasSql;
        private string selectActiveMeasSql;
        private string selectDeletedMeasSql;
        private System.Data.SQLite.SQLiteCommand cmdUpdateMeas;
        private System.Data.SQLite.SQLiteCommand cmdInsertMeas;
        private System.Data.SQLite.SQLiteCommand cmdUpsertVisibility;
        private System.Data.SQLite.SQLiteCommand cmdSelectVisibilities;
        private System.Data.SQLite.SQLiteCommand cmdDeleteRemovedPoints;
        private System.Data.SQLite.SQLiteCommand cmdDeleteRemovedMeas;
        /// <summary>
        /// Static, so every instance shares it. GetDataTypeMaps fills it on first use and returns
        /// the same array after that.
        /// </summary>
        private static DataTypeMap[] dataTypeMaps;

        /// <summary>
        /// Sets up the table descriptors and metadata mappings for this instance. No connection is
        /// opened here, so SetDataPath and Open2, or OpenPath, must run before any method that
        /// touches the database.
        /// </summary>
        public SqliteDataStore()
        {
                // The formatter comes from GeometryFactory.GetFormatter().Clone(). The
                // display-settings changes at the end of the constructor are made on this returned
                // object.
                formatter = GeometryFactory.GetFormatter().Clone();
                ItemRegistry2 registry = new ItemRegistry2();
                // The registry starts with one ValueHolder that wraps a default Settings2.
                registry.GetItems().Add(new ValueHolder(default(Settings2)));
                reader = registry;
                points = new PointTable();
                measurements = new MeasTable();
                visibilities = new VisibilityTable();
                settings = new SettingTable();
                columnInfos = new ColumnInfoTable();
                infos = new InfoTable();
                // Each entry pairs an attribute kind with its stored name and an AttributeScope.
                // All is used for kinds shared by every store type, Coords for coordinate-only
                // kinds such as the geometry names, and Meas for kinds such as Instrument,
                // Temperature and Pressure. BindInfo and GetColumnMap take the first entry that
                // matches, so each kind and each name should appear only once.
                attributeColumns = new AttributeColumn[]
                {
                        new AttributeColumn(AttributeCatalog.AttributeKind.Description, CacheDecoder.LookupString(1405740261), AttributeScope.All),
                        new AttributeColumn(AttributeCatalog.AttributeKind.Job, CacheDecoder.LookupString(1405740236), AttributeScope.All),
                        new AttributeColumn(AttributeCatalog.AttributeKind.Locality, CacheDecoder.LookupString(1405740227), AttributeScope.All),
                        new AttributeColumn(AttributeCatalog.AttributeKind.Project, CacheDecoder.LookupString(1405740079), AttributeScope.All),
                        new AttributeColumn(AttributeCatalog.AttributeKind.ObservedObject, CacheDecoder.LookupString(1405740090), AttributeScope.All),
                        new AttributeColumn(AttributeCatalog.AttributeKind.Comment, CacheDecoder.LookupString(1405740036), AttributeScope.All),
                        new AttributeColumn(AttributeCatalog.AttributeKind.Creator, CacheDecoder.LookupString(1405740055), AttributeScope.All),
                        new AttributeColumn(AttributeCatalog.AttributeKind.Company, CacheDecoder.LookupString(1405740130), AttributeScope.All),
                        new AttributeColumn(AttributeCatalog.AttributeKind.CoordinateSystem, CacheDecoder.LookupString(1405740109), AttributeScope.Coords),
                        new AttributeColumn(AttributeCatalog.AttributeKind.HeightSystem, CacheDecoder.LookupString(1405740122), AttributeScope.Coords),
                        new AttributeColumn(AttributeCatalog.AttributeKind.PrimaryGeometryName, CacheDecoder.LookupString(1405741986), AttributeScope.Coords),
                        new AttributeColumn(AttributeCatalog.AttributeKind.SecondaryGeometryName, CacheDecoder.LookupString(1405741958), AttributeScope.Coords),
                        new AttributeColumn(AttributeCatalog.AttributeKind.Instrument, CacheDecoder.LookupString(1405742052), AttributeScope.Meas),
                        new AttributeColumn(AttributeCatalog.AttributeKind.ObservationDate, CacheDecoder.LookupString(1405742066), AttributeScope.All),
                        new AttributeColumn(AttributeCatalog.AttributeKind.ObservationTime, CacheDecoder.LookupString(1405742038), AttributeScope.All),
                        new AttributeColumn(AttributeCatalog.AttributeKind.ScaleFactor, CacheDecoder.LookupString(1405741882), AttributeScope.Meas),
                        new AttributeColumn(AttributeCatalog.AttributeKind.Temperature, CacheDecoder.LookupString(1405741825), AttributeScope.Meas),
                        new AttributeColumn(AttributeCatalog.AttributeKind.Pressure, CacheDecoder.LookupString(1405741928), AttributeScope.Meas),
                        new AttributeColumn(AttributeCatalog.AttributeKind.PrismConstant, CacheDecoder.LookupString(1405741940), AttributeScope.Meas),
                        new AttributeColumn(AttributeCatalog.AttributeKind.Observer, CacheDecoder.LookupString(1405741918), AttributeScope.Meas)
                };
                // Holds a single entry of the default GeometryKind, scoped to coordinate stores.
                geometryEntries = new GeometryEntry[]
                {
                        new GeometryEntry(default(GeometryEntry.GeometryKind), CacheDecoder.LookupString(1405741738), AttributeScope.Coords)
                };
                // Makes the display settings writable and visible on the formatter this instance
                // keeps.
                formatter.GetDisplaySettings().IsReadOnly = false;
                formatter.GetDisplaySettings().IsVisible = true;
        }

        private string GetConnectionString()
        {
                return connectionString;
        }

        private void SetConnectionString(string value)
        {
                connectionString = value;
        }

        /// <summary>
        /// GetContentsName returns this for the Coords kind and GetMeasContentName for measurement
        /// kinds.
        /// </summary>
        public static string GetCoordsContentName()
        {
                return CacheDecoder.LookupString(1405741748);
        }

        public static string GetMeasContentName()
        {
                return CacheDecoder.LookupString(1405741704);
        }

        /// <summary>
        /// This revision number goes into every template file name built by the Get…TemplatePath
        /// methods, so all four templates share one revision. Each name is formatted with the value
        /// 1 as its argument.
        /// </summary>
        private static int GetDbRevision()
        {
                return 1;
        }

        /// <summary>
        /// True when the Coords bit of contents is set. A store whose contents carry only
        /// measurement bits returns false, and InitializeSchema and GetColumnMap then skip their
        /// coordinate-only tables.
        /// </summary>
        private bool IsCoordsStore()
        {
                return (contents & StoreContents.Coords) != 0;
        }

        /// <summary>
        /// Checks only the field. Open2 closes the connection and sets it to null when opening
        /// fails, so a non-null field means Open2 got past its checks.
        /// </summary>
        private bool IsConnected()
        {
                return connection != null;
        }

        /// <summary>
        /// Returns the connection string built by SetDataPath, not the bare path.
        /// </summary>
        public string GetSourceName()
        {
                return GetConnectionString();
        }

        public override ItemRegistry2 GetReader()
        {
                return reader;
        }

        /// <summary>
        /// The statement text is one looked-up string. GetLastEngineId reads its first column as
        /// Int64 right after an insert and stores the value as the new row's engine id, so the
        /// command has to run on the same connection as the insert.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdLastInsertId()
        {
                if (cmdLastInsertId == null)
                {
                        cmdLastInsertId = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405741724), connection);
                }
                return cmdLastInsertId;
        }

        /// <summary>
        /// Built from fragments around the SeqId column and the measurement table name. GetMaxSeq
        /// reads a single nullable Int64 from it.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdMaxSeq()
        {
                if (cmdMaxSeq == null)
                {
                        cmdMaxSeq = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405741821) + measurements.GetMeasColumnName(MeasTable.MeasField.SeqId) + CacheDecoder.LookupString(1405741775) + measurements.TableName, connection);
                }
                return cmdMaxSeq;
        }

        /// <summary>
        /// Joins the SeqId column, the measurement table and the DbId column, with DbId appearing
        /// twice around a fragment. GetSeqByDbId adds a parameter named after DbId before each
        /// read.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdSeqByDbId()
        {
                if (cmdSeqByDbId == null)
                {
                        cmdSeqByDbId = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405684844) + measurements.GetMeasColumnName(MeasTable.MeasField.SeqId) + CacheDecoder.LookupString(1405686562) + measurements.TableName + CacheDecoder.LookupString(1405697436) + measurements.GetMeasColumnName(MeasTable.MeasField.DbId) + CacheDecoder.LookupString(1405741789) + measurements.GetMeasColumnName(MeasTable.MeasField.DbId), connection);
                }
                return cmdSeqByDbId;
        }

        /// <summary>
        /// Names the info table's name column first and its value column second. GetColumnMap
        /// relies on that order and reads index 0 as the name and index 1 as the value.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdSelectInfo()
        {
                if (cmdSelectInfo == null)
                {
                        cmdSelectInfo = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405684844) + infos.GetInfoColumnName(InfoTable.InfoField.InfoName) + CacheDecoder.LookupString(1405707037) + infos.GetInfoColumnName(InfoTable.InfoField.InfoValue) + CacheDecoder.LookupString(1405686562) + infos.TableName, connection);
                }
                return cmdSelectInfo;
        }

        /// <summary>
        /// The name and value columns each appear twice, once in the column list and once after
        /// later fragments. BindInfo adds parameters under the same two names, so column names and
        /// parameter names must stay in step.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdUpsertInfo()
        {
                if (cmdUpsertInfo == null)
                {
                        cmdUpsertInfo = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405741782) + infos.TableName + CacheDecoder.LookupString(1405696793) + infos.GetInfoColumnName(InfoTable.InfoField.InfoName) + CacheDecoder.LookupString(1405707037) + infos.GetInfoColumnName(InfoTable.InfoField.InfoValue) + CacheDecoder.LookupString(1405741602) + infos.GetInfoColumnName(InfoTable.InfoField.InfoName) + CacheDecoder.LookupString(1405741580) + infos.GetInfoColumnName(InfoTable.InfoField.InfoValue) + CacheDecoder.LookupString(1405694454), connection);
                }
                return cmdUpsertInfo;
        }

        /// <summary>
        /// Same layout as CmdSelectInfo, on the settings table.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdSelectSettings()
        {
                if (cmdSelectSettings == null)
                {
                        cmdSelectSettings = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405684844) + settings.GetInfoColumn(SettingTable.SettingField.InfoName) + CacheDecoder.LookupString(1405707037) + settings.GetInfoColumn(SettingTable.SettingField.InfoValue) + CacheDecoder.LookupString(1405686562) + settings.TableName, connection);
                }
                return cmdSelectSettings;
        }

        /// <summary>
        /// Same layout as CmdUpsertInfo, on the settings table. BindSetting supplies the two
        /// parameters, and WriteSetting treats exactly one affected row as success.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdUpsertSetting()
        {
                if (cmdUpsertSetting == null)
                {
                        cmdUpsertSetting = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405741782) + settings.TableName + CacheDecoder.LookupString(1405696793) + settings.GetInfoColumn(SettingTable.SettingField.InfoName) + CacheDecoder.LookupString(1405707037) + settings.GetInfoColumn(SettingTable.SettingField.InfoValue) + CacheDecoder.LookupString(1405741602) + settings.GetInfoColumn(SettingTable.SettingField.InfoName) + CacheDecoder.LookupString(1405741580) + settings.GetInfoColumn(SettingTable.SettingField.InfoValue) + CacheDecoder.LookupString(1405694454), connection);
                }
                return cmdUpsertSetting;
        }

        /// <summary>
        /// Lists the five column-info columns in field order. GetColumnMap reads index 0 as the
        /// cell name, index 3 as the display label and index 4 as the position text, so reordering
        /// these columns breaks the reader.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdSelectColumnInfo()
        {
                if (cmdSelectColumnInfo == null)
                {
                        cmdSelectColumnInfo = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405684844) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbColName) + CacheDecoder.LookupString(1405707037) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbColType) + CacheDecoder.LookupString(1405707037) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbTableName) + CacheDecoder.LookupString(1405707037) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.Name) + CacheDecoder.LookupString(1405707037) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.Format) + CacheDecoder.LookupString(1405686562) + columnInfos.TableName, connection);
                }
                return cmdSelectColumnInfo;
        }

        /// <summary>
        /// Each column-info column appears in the column list and again after later fragments.
        /// BindColumnSpec binds all five parameters under those names.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdUpsertColumnInfo()
        {
                if (cmdUpsertColumnInfo == null)
                {
                        cmdUpsertColumnInfo = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405741782) + columnInfos.TableName + CacheDecoder.LookupString(1405696793) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbColName) + CacheDecoder.LookupString(1405707037) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbColType) + CacheDecoder.LookupString(1405707037) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbTableName) + CacheDecoder.LookupString(1405707037) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.Name) + CacheDecoder.LookupString(1405707037) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.Format) + CacheDecoder.LookupString(1405741602) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbColName) + CacheDecoder.LookupString(1405741580) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbColType) + CacheDecoder.LookupString(1405741580) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbTableName) + CacheDecoder.LookupString(1405741580) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.Name) + CacheDecoder.LookupString(1405741580) + columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.Format) + CacheDecoder.LookupString(1405694454), connection);
                }
                return cmdUpsertColumnInfo;
        }

        /// <summary>
        /// Puts SeqId next to itself and DbId next to itself around fragments. UpdateSeq binds one
        /// parameter for each and treats one affected row as success.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdUpdateMeasSeq()
        {
                if (cmdUpdateMeasSeq == null)
                {
                        cmdUpdateMeasSeq = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405682033) + measurements.TableName + CacheDecoder.LookupString(1405681991) + measurements.GetMeasColumnName(MeasTable.MeasField.SeqId) + CacheDecoder.LookupString(1405741789) + measurements.GetMeasColumnName(MeasTable.MeasField.SeqId) + CacheDecoder.LookupString(1405697436) + measurements.GetMeasColumnName(MeasTable.MeasField.DbId) + CacheDecoder.LookupString(1405741789) + measurements.GetMeasColumnName(MeasTable.MeasField.DbId), connection);
                }
                return cmdUpdateMeasSeq;
        }

        /// <summary>
        /// Puts IsSelected and DbId of the points table each next to itself. TryInitialize binds
        /// both parameters and runs the command once per point.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdUpdatePointSelection()
        {
                if (cmdUpdatePointSelection == null)
                {
                        cmdUpdatePointSelection = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405682033) + points.TableName + CacheDecoder.LookupString(1405681991) + points.GetColumnName(PointTable.PointField.IsSelected) + CacheDecoder.LookupString(1405741789) + points.GetColumnName(PointTable.PointField.IsSelected) + CacheDecoder.LookupString(1405697436) + points.GetColumnName(PointTable.PointField.DbId) + CacheDecoder.LookupString(1405741789) + points.GetColumnName(PointTable.PointField.DbId), connection);
                }
                return cmdUpdatePointSelection;
        }

        /// <summary>
        /// Measurement-table version of CmdUpdatePointSelection. TryInitialize runs it for sources
        /// that are not coordinates-only.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdUpdateMeasSelection()
        {
                if (cmdUpdateMeasSelection == null)
                {
                        cmdUpdateMeasSelection = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405682033) + measurements.TableName + CacheDecoder.LookupString(1405681991) + measurements.GetMeasColumnName(MeasTable.MeasField.IsSelected) + CacheDecoder.LookupString(1405741789) + measurements.GetMeasColumnName(MeasTable.MeasField.IsSelected) + CacheDecoder.LookupString(1405697436) + measurements.GetMeasColumnName(MeasTable.MeasField.DbId) + CacheDecoder.LookupString(1405741789) + measurements.GetMeasColumnName(MeasTable.MeasField.DbId), connection);
                }
                return cmdUpdateMeasSelection;
        }

        /// <summary>
        /// Uses the SeqId column three times after the table name. GetIndexBySeq binds only the
        /// SeqId parameter, and ReadLong reads one Int64 from the result.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdIndexBySeq()
        {
                if (cmdIndexBySeq == null)
                {
                        cmdIndexBySeq = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405683347) + measurements.TableName + CacheDecoder.LookupString(1405697436) + measurements.GetMeasColumnName(MeasTable.MeasField.SeqId) + CacheDecoder.LookupString(1405741573) + measurements.GetMeasColumnName(MeasTable.MeasField.SeqId) + CacheDecoder.LookupString(1405685089) + measurements.GetMeasColumnName(MeasTable.MeasField.SeqId), connection);
                }
                return cmdIndexBySeq;
        }

        /// <summary>
        /// Same shape as CmdIndexBySeq but names DbId as the first column. RenumberSeqs binds the
        /// starting sequence under the SeqId name and collects every DbId the command yields, in
        /// read order.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdSelectDbIdsFromSeq()
        {
                if (cmdSelectDbIdsFromSeq == null)
                {
                        cmdSelectDbIdsFromSeq = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405684844) + measurements.GetMeasColumnName(MeasTable.MeasField.DbId) + CacheDecoder.LookupString(1405686562) + measurements.TableName + CacheDecoder.LookupString(1405697436) + measurements.GetMeasColumnName(MeasTable.MeasField.SeqId) + CacheDecoder.LookupString(1405741573) + measurements.GetMeasColumnName(MeasTable.MeasField.SeqId) + CacheDecoder.LookupString(1405685089) + measurements.GetMeasColumnName(MeasTable.MeasField.SeqId), connection);
                }
                return cmdSelectDbIdsFromSeq;
        }

        /// <summary>
        /// Builds the point update text from the column list. Each non-Id column name is written
        /// twice around a looked-up fragment, and the DbId column, twice around a fragment, is
        /// added once after the loop. BindPoint adds a parameter for every column, so a column
        /// added to PointTable is picked up here without other changes, as long as BindPoint binds
        /// it too.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdUpdatePoint()
        {
                if (cmdUpdatePoint == null)
                {
                        PointTable table = points;
                        StringBuilder sb = new StringBuilder(CacheDecoder.LookupString(1405682033) + table.TableName + CacheDecoder.LookupString(1405681991));
                        for (int i = 0; i < table.Columns.Length; i++)
                        {
                                // The Id flag keeps DbId out of the per-column part, because DbId
                                // is appended only once, after the loop.
                                if ((table.Columns[i].GetKind() & ColumnDef.ColumnKind.Id) == 0)
                                {
                                        sb.Append(table.Columns[i].GetName());
                                        sb.Append(CacheDecoder.LookupString(1405741789));
                                        sb.Append(table.Columns[i].GetName());
                                        // The comma decision uses array position. DbId sorts first
                                        // (key 0) and is skipped, so the last array entry is also
                                        // the last column written and no comma is left trailing
                                        // before the DbId part.
                                        if (i < table.Columns.Length - 1)
                                        {
                                                sb.Append(',');
                                        }
                                }
                        }
                        sb.Append(CacheDecoder.LookupString(1405697436) + points.GetColumnName(PointTable.PointField.DbId) + CacheDecoder.LookupString(1405741789) + points.GetColumnName(PointTable.PointField.DbId));
                        cmdUpdatePoint = new System.Data.SQLite.SQLiteCommand(sb.ToString(), connection);
                }
                return cmdUpdatePoint;
        }

        /// <summary>
        /// Builds the point insert text in two passes over the same columns: first the column
        /// names, then '@'-prefixed parameter names in the same order. Both passes skip Id columns,
        /// so DbId gets no value from the statement and InsertRecord reads it back through
        /// GetLastEngineId. For columns DbId, PntId and DateObserved, the name list holds the
        /// stored names of PntId and DateObserved, and the value list holds the same two names
        /// prefixed with '@'.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdInsertPoint()
        {
                if (cmdInsertPoint == null)
                {
                        PointTable table = points;
                        StringBuilder sb = new StringBuilder(CacheDecoder.LookupString(1405681792) + table.TableName + CacheDecoder.LookupString(1405696793));
                        for (int i = 0; i < table.Columns.Length; i++)
                        {
                                if ((table.Columns[i].GetKind() & ColumnDef.ColumnKind.Id) == 0)
                                {
                                        sb.Append(table.Columns[i].GetName());
                                        if (i < table.Columns.Length - 1)
                                        {
                                                sb.Append(',');
                                        }
                                }
                        }
                        // A looked-up fragment separates the two lists, and a ')' is added after
                        // the second loop.
                        sb.Append(CacheDecoder.LookupString(1405681811));
                        for (int i = 0; i < table.Columns.Length; i++)
                        {
                                if ((table.Columns[i].GetKind() & ColumnDef.ColumnKind.Id) == 0)
                                {
                                        sb.Append('@');
                                        sb.Append(table.Columns[i].GetName());
                                        if (i < table.Columns.Length - 1)
                                        {
                                                sb.Append(',');
                                        }
                                }
                        }
                        sb.Append(')');
                        cmdInsertPoint = new System.Data.SQLite.SQLiteCommand(sb.ToString(), connection);
                }
                return cmdInsertPoint;
        }

        /// <summary>
        /// Lists every point column, DbId included, in array order, so each reader column index
        /// equals (int)PointField. ReadPoints depends on this when it calls GetColumnIndex. The
        /// text is cached after the first call.
        /// </summary>
        private string GetSelectPointsSql()
        {
                if (selectPointsSql == null)
                {
                        PointTable table = points;
                        StringBuilder sb = new StringBuilder(CacheDecoder.LookupString(1405684844));
                        for (int i = 0; i < table.Columns.Length; i++)
                        {
                                sb.Append(table.Columns[i].GetName());
                                if (i < table.Columns.Length - 1)
                                {
                                        sb.Append(',');
                                }
                        }
                        sb.Append(CacheDecoder.LookupString(1405686562) + table.TableName);
                        selectPointsSql = sb.ToString();
                }
                return selectPointsSql;
        }

        /// <summary>
        /// Adds the table name and the IsDeleted column, joined by looked-up fragments, to the full
        /// select. SaveDataSource reads with this text, and the deleted variant below differs only
        /// in its last fragment.
        /// </summary>
        private string GetSelectActivePointsSql()
        {
                if (selectActivePointsSql == null)
                {
                        PointTable table = points;
                        selectActivePointsSql = GetSelectPointsSql() + CacheDecoder.LookupString(1405697436) + table.TableName + CacheDecoder.LookupString(1405703273) + table.GetColumnNameOf(PointTable.PointField.IsDeleted) + CacheDecoder.LookupString(1405741599);
                }
                return selectActivePointsSql;
        }

        private string GetSelectDeletedPointsSql()
        {
                if (selectDeletedPointsSql == null)
                {
                        PointTable table = points;
                        selectDeletedPointsSql = GetSelectPointsSql() + CacheDecoder.LookupString(1405697436) + table.TableName + CacheDecoder.LookupString(1405703273) + table.GetColumnNameOf(PointTable.PointField.IsDeleted) + CacheDecoder.LookupString(1405741585);
                }
                return selectDeletedPointsSql;
        }

        /// <summary>
        /// Measurement version of GetSelectPointsSql. ReadMeasData indexes the reader with
        /// (int)MeasField for the same reason.
        /// </summary>
        private string GetSelectMeasSql()
        {
                if (selectMeasSql == null)
                {
                        MeasTable table = measurements;
                        StringBuilder sb = new StringBuilder(CacheDecoder.LookupString(1405684844));
                        for (int i = 0; i < table.Columns.Length; i++)
                        {
                                sb.Append(table.Columns[i].GetName());
                                if (i < table.Columns.Length - 1)
                                {
                                        sb.Append(',');
                                }
                        }
                        sb.Append(CacheDecoder.LookupString(1405686562) + table.TableName);
                        selectMeasSql = sb.ToString();
                }
                return selectMeasSql;
        }

        /// <summary>
        /// Adds the qualified IsDeleted column and then, after more fragments, the qualified SeqId
        /// column, so both the active and the deleted measurement reads end with SeqId. The station
        /// id that ReadMeasData carries from row to row depends on the order in which rows arrive.
        /// </summary>
        private string GetSelectActiveMeasSql()
        {
                if (selectActiveMeasSql == null)
                {
                        MeasTable table = measurements;
                        selectActiveMeasSql = GetSelectMeasSql() + CacheDecoder.LookupString(1405697436) + table.TableName + CacheDecoder.LookupString(1405703273) + table.GetColumnNameOf(MeasTable.MeasField.IsDeleted) + CacheDecoder.LookupString(1405741674) + table.TableName + CacheDecoder.LookupString(1405703273) + table.GetColumnNameOf(MeasTable.MeasField.SeqId);
                }
                return selectActiveMeasSql;
        }

        private string GetSelectDeletedMeasSql()
        {
                if (selectDeletedMeasSql == null)
                {
                        MeasTable table = measurements;
                        selectDeletedMeasSql = GetSelectMeasSql() + CacheDecoder.LookupString(1405697436) + table.TableName + CacheDecoder.LookupString(1405703273) + table.GetColumnNameOf(MeasTable.MeasField.IsDeleted) + CacheDecoder.LookupString(1405741686) + table.TableName + CacheDecoder.LookupString(1405703273) + table.GetColumnNameOf(MeasTable.MeasField.SeqId);
                }
                return selectDeletedMeasSql;
        }

        /// <summary>
        /// Leaves both Id and Sequence columns out of the per-column part, so an update never
        /// changes a row's SeqId; only UpdateSeq changes sequences. Lvl_Side is the last array
        /// entry and is neither kind, so the position-based comma rule leaves no comma trailing.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdUpdateMeas()
        {
                if (cmdUpdateMeas == null)
                {
                        MeasTable table = measurements;
                        StringBuilder sb = new StringBuilder(CacheDecoder.LookupString(1405682033) + table.TableName + CacheDecoder.LookupString(1405681991));
                        for (int i = 0; i < table.Columns.Length; i++)
                        {
                                if ((table.Columns[i].GetKind() & (ColumnDef.ColumnKind.Id | ColumnDef.ColumnKind.Sequence)) == 0)
                                {
                                        sb.Append(table.Columns[i].GetName());
                                        sb.Append(CacheDecoder.LookupString(1405741789));
                                        sb.Append(table.Columns[i].GetName());
                                        if (i < table.Columns.Length - 1)
                                        {
                                                sb.Append(',');
                                        }
                                }
                        }
                        sb.Append(CacheDecoder.LookupString(1405697436) + table.GetMeasColumnName(MeasTable.MeasField.DbId) + CacheDecoder.LookupString(1405741789) + table.GetMeasColumnName(MeasTable.MeasField.DbId));
                        cmdUpdateMeas = new System.Data.SQLite.SQLiteCommand(sb.ToString(), connection);
                }
                return cmdUpdateMeas;
        }

        /// <summary>
        /// Unlike the update, this skips only the Id column, so SeqId is part of the insert.
        /// BindMeasData does not bind SeqId, so InsertRecord adds that parameter itself after
        /// binding.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdInsertMeas()
        {
                if (cmdInsertMeas == null)
                {
                        MeasTable table = measurements;
                        StringBuilder sb = new StringBuilder(CacheDecoder.LookupString(1405681792) + table.TableName + CacheDecoder.LookupString(1405696793));
                        for (int i = 0; i < table.Columns.Length; i++)
                        {
                                if ((table.Columns[i].GetKind() & ColumnDef.ColumnKind.Id) == 0)
                                {
                                        sb.Append(table.Columns[i].GetName());
                                        if (i < table.Columns.Length - 1)
                                        {
                                                sb.Append(',');
                                        }
                                }
                        }
                        sb.Append(CacheDecoder.LookupString(1405681811));
                        for (int i = 0; i < table.Columns.Length; i++)
                        {
                                if ((table.Columns[i].GetKind() & ColumnDef.ColumnKind.Id) == 0)
                                {
                                        sb.Append('@');
                                        sb.Append(table.Columns[i].GetName());
                                        if (i < table.Columns.Length - 1)
                                        {
                                                sb.Append(',');
                                        }
                                }
                        }
                        sb.Append(')');
                        cmdInsertMeas = new System.Data.SQLite.SQLiteCommand(sb.ToString(), connection);
                }
                return cmdInsertMeas;
        }

        /// <summary>
        /// Puts the visibility name and flag columns in the same upsert layout as the info table.
        /// BindVisibility binds both, and WriteVisibility treats one affected row as success.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdUpsertVisibility()
        {
                if (cmdUpsertVisibility == null)
                {
                        cmdUpsertVisibility = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405741782) + visibilities.TableName + CacheDecoder.LookupString(1405696793) + visibilities.GetVisibilityColumnName(VisibilityTable.VisibilityField.ColName) + CacheDecoder.LookupString(1405707037) + visibilities.GetVisibilityColumnName(VisibilityTable.VisibilityField.IsVisible) + CacheDecoder.LookupString(1405741602) + visibilities.GetVisibilityColumnName(VisibilityTable.VisibilityField.ColName) + CacheDecoder.LookupString(1405741580) + visibilities.GetVisibilityColumnName(VisibilityTable.VisibilityField.IsVisible) + CacheDecoder.LookupString(1405694454), connection);
                }
                return cmdUpsertVisibility;
        }

        /// <summary>
        /// Reads the name at index 0 and the flag at index 1, the order ReadVisibilities uses.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdSelectVisibilities()
        {
                if (cmdSelectVisibilities == null)
                {
                        cmdSelectVisibilities = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405684844) + visibilities.GetVisibilityColumnName(VisibilityTable.VisibilityField.ColName) + CacheDecoder.LookupString(1405707037) + visibilities.GetVisibilityColumnName(VisibilityTable.VisibilityField.IsVisible) + CacheDecoder.LookupString(1405686562) + visibilities.TableName, connection);
                }
                return cmdSelectVisibilities;
        }

        /// <summary>
        /// Built around the IsDeleted column of the points table. TryAttach runs it through
        /// ExecuteSql and ignores the row count.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdDeleteRemovedPoints()
        {
                if (cmdDeleteRemovedPoints == null)
                {
                        cmdDeleteRemovedPoints = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405741633) + points.TableName + CacheDecoder.LookupString(1405697436) + points.GetColumnName(PointTable.PointField.IsDeleted) + CacheDecoder.LookupString(1405741484), connection);
                }
                return cmdDeleteRemovedPoints;
        }

        /// <summary>
        /// Measurement-table version of CmdDeleteRemovedPoints.
        /// </summary>
        private System.Data.SQLite.SQLiteCommand CmdDeleteRemovedMeas()
        {
                if (cmdDeleteRemovedMeas == null)
                {
                        cmdDeleteRemovedMeas = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405741633) + measurements.TableName + CacheDecoder.LookupString(1405697436) + measurements.GetMeasColumnName(MeasTable.MeasField.IsDeleted) + CacheDecoder.LookupString(1405741484), connection);
                }
                return cmdDeleteRemovedMeas;
        }

        /// <summary>
        /// Templates live in a subfolder of the application's config folder. TryExport copies one
        /// of them to create a new store file.
        /// </summary>
        private static PathName GetTemplateDir()
        {
                return AppHost.GetCommands().GetConfigFolder().Combine(CacheDecoder.LookupString(1405741501));
        }

        /// <summary>
        /// Each template path formats a looked-up file name with GetDbRevision(). The four methods
        /// differ only in that name and correspond to the Coords, Polar, Orthogonal and Levelling
        /// kinds in TryExport.
        /// </summary>
        private static Zalsatra.Core.Io.GPathName GetCoordsTemplatePath()
        {
                return GetTemplateDir().Combine(new PathSegment(string.Format(CacheDecoder.LookupString(1405741488), GetDbRevision())));
        }

        private static Zalsatra.Core.Io.GPathName GetPolarTemplatePath()
        {
                return GetTemplateDir().Combine(new PathSegment(string.Format(CacheDecoder.LookupString(1405741460), GetDbRevision())));
        }

        private static Zalsatra.Core.Io.GPathName GetOrthogonalTemplatePath()
        {
                return GetTemplateDir().Combine(new PathSegment(string.Format(CacheDecoder.LookupString(1405741567), GetDbRevision())));
        }

        private static Zalsatra.Core.Io.GPathName GetLevellingTemplatePath()
        {
                return GetTemplateDir().Combine(new PathSegment(string.Format(CacheDecoder.LookupString(1405741535), GetDbRevision())));
        }

        /// <summary>
        /// Disposes the formatter and then closes the connection and its commands. Both steps run
        /// whatever the disposing argument is.
        /// </summary>
        protected void ReleaseResources(bool disposing)
        {
                formatter.Dispose();
                Close2();
        }

        public void Dispose()
        {
                ReleaseResources(true);
        }

        /// <summary>
        /// Takes the field by ref so the caller's field becomes null after disposal, and the Cmd…
        /// getters then build a new command on their next call. A null field is left as it is.
        /// </summary>
        private static void DisposeCommand(ref System.Data.SQLite.SQLiteCommand command)
        {
                if (command != null)
                {
                        command.Dispose();
                        command = null;
                }
        }

        /// <summary>
        /// Lists every cached command field. A command added to the class must be added here too;
        /// otherwise, after Close2, its getter would keep returning a command tied to the disposed
        /// connection.
        /// </summary>
        private void DisposeCommands()
        {
                DisposeCommand(ref cmdLastInsertId);
                DisposeCommand(ref cmdMaxSeq);
                DisposeCommand(ref cmdSeqByDbId);
                DisposeCommand(ref cmdSelectInfo);
                DisposeCommand(ref cmdUpsertInfo);
                DisposeCommand(ref cmdSelectSettings);
                DisposeCommand(ref cmdUpsertSetting);
                DisposeCommand(ref cmdSelectColumnInfo);
                DisposeCommand(ref cmdUpsertColumnInfo);
                DisposeCommand(ref cmdUpdateMeasSeq);
                DisposeCommand(ref cmdUpdatePointSelection);
                DisposeCommand(ref cmdUpdateMeasSelection);
                DisposeCommand(ref cmdIndexBySeq);
                DisposeCommand(ref cmdSelectDbIdsFromSeq);
                DisposeCommand(ref cmdUpdatePoint);
                DisposeCommand(ref cmdInsertPoint);
                DisposeCommand(ref cmdUpdateMeas);
                DisposeCommand(ref cmdInsertMeas);
                DisposeCommand(ref cmdUpsertVisibility);
                DisposeCommand(ref cmdSelectVisibilities);
                DisposeCommand(ref cmdDeleteRemovedPoints);
                DisposeCommand(ref cmdDeleteRemovedMeas);
        }

        public IScope GetObjectRef(IFileLocator locator = null)
        {
                // Starts a transaction on the open connection, so a store must be connected first.
                // The caller owns the scope: Commit() commits, and disposing it without that
                // call lets SQLite roll the work back.
                SqliteTransactionScope scope = new SqliteTransactionScope(locator);
                // The transaction is opened before the scope is returned, so each scope covers one
                // transaction from its creation until Commit or Dispose.
                scope.SetTransaction(connection.BeginTransaction());
                return scope;
        }

        /// <summary>
        /// Can be called with no connection; it then does nothing and still returns true. The
        /// connection is closed and disposed first, then the commands built on it, so the getters
        /// rebuild them once a new connection exists.
        /// </summary>
        public bool Close2()
        {
                if (connection != null)
                {
                        connection.Close();
                        connection.Dispose();
                        connection = null;
                        DisposeCommands();
                }
                return true;
        }

        /// <summary>
        /// Runs a one-off statement text and disposes the command after it runs. Errors are shown
        /// through AppHost.ShowErrorMessage and turned into a row count of 0 only while
        /// AppState.DisabledFeatures.Enabled is false; when it is true the filter does not match
        /// and the exception reaches the caller. InitializeSchema runs its schema statements
        /// through this overload.
        /// </summary>
        private int ExecuteSql(string sql)
        {
                try
                {
                        System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(sql, connection);
                        int result = command.ExecuteNonQuery();
                        DisposeCommand(ref command);
                        return result;
                }
                catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
                {
                        AppHost.ShowErrorMessage(LogLevel3.Error, MessageResources2.mym(), null, ex, default(MessageOptions));
                        return 0;
                }
        }

        /// <summary>
        /// Overload for the cached commands. It leaves the command undisposed because the getters
        /// keep reusing it, and the same exception filter applies.
        /// </summary>
        private static int ExecuteSql(System.Data.SQLite.SQLiteCommand command)
        {
                try
                {
                        return command.ExecuteNonQuery();
                }
                catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
                {
                        AppHost.ShowErrorMessage(LogLevel3.Error, MessageResources2.mym(), null, ex, default(MessageOptions));
                        return 0;
                }
        }

        /// <summary>
        /// Returns the first column of the first row as a string, or null when there is no row or
        /// the query throws. QueryOptions.Quiet only suppresses the log entry; ReadSetting and
        /// ReadContents pass it, while TableDefinitionContains does not.
        /// </summary>
        private string QueryString(string sql, QueryOptions options)
        {
                try
                {
                        using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(sql, connection))
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                                if (dataReader.Read())
                                {
                                        return dataReader.GetString(0);
                                }
                        }
                }
                catch (Exception ex)
                {
                        if ((options & QueryOptions.Quiet) == 0)
                        {
                                Logger.Log(CacheDecoder.LookupString(1405741374), ex, Logger.LogOptions.None);
                        }
                }
                return null;
        }

        /// <summary>
        /// Builds the query from looked-up fragments around tableName, and any returned row means
        /// the table exists. There is no catch here, so a query error reaches the caller, which in
        /// InitializeSchema is that method's own catch.
        /// </summary>
        private bool TableExists(string tableName)
        {
                System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(CacheDecoder.LookupString(1405741342) + tableName + CacheDecoder.LookupString(1405706470), connection);
                bool exists = false;
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                        if (dataReader.Read())
                        {
                                exists = true;
                        }
                }
                DisposeCommand(ref command);
                return exists;
        }

        /// <summary>
        /// Fetches one text value for the table through QueryString and searches it
        /// case-insensitively for text. A missing table or a failed query gives null, and therefore
        /// false. The check ignores case, so text in lower case still finds the same name stored in
        /// upper case.
        /// </summary>
        private bool TableDefinitionContains(string tableName, string text)
        {
                string definition = QueryString(CacheDecoder.LookupString(1405741397) + tableName + CacheDecoder.LookupString(1405706470), default(QueryOptions));
                if (string.IsNullOrEmpty(definition))
                {
                        return false;
                }
                return definition.Contains(text, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Coords is matched by equality and measurement kinds by the MeasClass bit, so a value
        /// that carried Coords together with a MeasClass bit would get the measurement name. Any
        /// other value is logged and gives an empty string.
        /// </summary>
        public string GetContentsName(GDataSource.DataContentsTypes kind)
        {
                if (kind == GDataSource.DataContentsTypes.Coords)
                {
                        return GetCoordsContentName();
                }
                if ((kind & GDataSource.DataContentsTypes.MeasClass) != 0)
                {
                        return GetMeasContentName();
                }
                Logger.Log(CacheDecoder.LookupString(1405741207), kind, null, Logger.LogOptions.None);
                return string.Empty;
        }

        /// <summary>
        /// Only stores the path and builds the connection string; nothing is opened, so Open2 must
        /// follow. OpenPath and TryQuery call the two in that order.
        /// </summary>
        public void SetDataPath(Zalsatra.Core.Io.GPathName path)
        {
                dataPath = path;
                SetConnectionString(CacheDecoder.LookupString(1405741301) + path.ToString() + CacheDecoder.LookupString(1405741249));
        }

        /// <summary>
        /// Returns true without doing anything for measurement stores. For coordinate stores it
        /// creates the column-info table when TableExists does not find it (the looked-up name is
        /// the same one ColumnInfoTable uses as its TableName). It also runs
        /// ColumnInfoTable.UpgradeSql when the points table text lacks the name PointTable uses for
        /// its KATUZE_MER column. Both statements go through ExecuteSql, which handles their errors
        /// itself while the feature flag is off.
        /// </summary>
        public bool InitializeSchema()
        {
                if (!IsCoordsStore())
                {
                        return true;
                }
                try
                {
                        if (!TableExists(CacheDecoder.LookupString(1405739216)))
                        {
                                ExecuteSql(ColumnInfoTable.CreateTableSql);
                        }
                        if (!TableDefinitionContains(points.TableName, CacheDecoder.LookupString(1405740365)))
                        {
                                ExecuteSql(ColumnInfoTable.UpgradeSql);
                        }
                        return true;
                }
                catch (Exception ex)
                {
                        Logger.Log(CacheDecoder.LookupString(1405741100), ex, Logger.LogOptions.None);
                        return false;
                }
        }

        /// <summary>
        /// contents comes from the store's own record. A zero or unreadable value counts as a
        /// failed open, and the connection is closed.
        /// </summary>
        public bool Open2(IDataSourceAccess.Progress progress)
        {
                try
                {
                        // A new connection object is created on every call. OpenPath closes any
                        // earlier one first through IsOpen, and TryQuery calls Open2 only when not
                        // connected.
                        connection = new System.Data.SQLite.SQLiteConnection(GetConnectionString());
                        connection.Open();
                        contents = ReadContents(progress);
                        if (contents == 0)
                        {
                                Close2();
                                return false;
                        }
                        return true;
                }
                catch
                {
                        // Any exception, including one from Open, leaves the store closed and
                        // returns false without being shown or logged here.
                        Close2();
                        return false;
                }
        }

        /// <summary>
        /// Drops any current connection through IsOpen, which calls Close2, then points the store
        /// at path and opens it with default progress flags.
        /// </summary>
        public bool OpenPath(Zalsatra.Core.Io.GPathName path)
        {
                IsOpen();
                SetDataPath(path);
                return Open2(default(IDataSourceAccess.Progress));
        }

        public bool OpenSource(GDataSource source)
        {
                return OpenPath(source.GetPath());
        }

        /// <summary>
        /// Calls Close2 and returns its result, which is always true. OpenPath uses it to drop any
        /// earlier connection before reopening.
        /// </summary>
        public bool IsOpen()
        {
                return Close2();
        }

        /// <summary>
        /// A flag column counts as set only when it is non-null and exactly 1, so NULL, 0 or any
        /// other number such as 2 reads as false. BindPoint and BindMeasData write 1 or 0.
        /// </summary>
        private static bool ReadFlag(SQLiteDataReader dataReader, int index)
        {
                return !dataReader.IsDBNull(index) && dataReader.GetInt32(index) == 1;
        }

        /// <summary>
        /// Reads the first column of the first row as Int64. With no row, the default
        /// GStorageEngineId is returned. InsertRecord calls this right after a one-row insert to
        /// give the new object its id.
        /// </summary>
        public GStorageEngineId GetLastEngineId()
        {
                using (SQLiteDataReader dataReader = CmdLastInsertId().ExecuteReader())
                {
                        if (dataReader.Read())
                        {
                                return new GStorageEngineId(dataReader.GetInt64(0));
                        }
                }
                return default(GStorageEngineId);
        }

        /// <summary>
        /// A missing row or a NULL value returns 0, so the next sequence computed as GetMaxSeq() +
        /// 1 is then 1.
        /// </summary>
        public long GetMaxSeq()
        {
                using (SQLiteDataReader dataReader = CmdMaxSeq().ExecuteReader())
                {
                        if (dataReader.Read() && !dataReader.IsDBNull(0))
                        {
                                return dataReader.GetInt64(0);
                        }
                }
                return 0L;
        }

        /// <summary>
        /// Binds the DbId parameter on the cached command and reads one nullable Int64. It returns
        /// 0 both when nothing is found and when the value is NULL, so callers cannot tell these
        /// cases apart from a stored 0.
        /// </summary>
        public long GetSeqByDbId(GStorageEngineId id)
        {
                CmdSeqByDbId().Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.DbId), id.GetValue());
                using (SQLiteDataReader dataReader = CmdSeqByDbId().ExecuteReader())
                {
                        if (dataReader.Read() && !dataReader.IsDBNull(0))
                        {
                                return dataReader.GetInt64(0);
                        }
                }
                return 0L;
        }

        /// <summary>
        /// Treats no row and a NULL first column differently: no row is logged and a NULL is not,
        /// but both return -1. For a query that yields no row, the log entry is written and -1
        /// comes back.
        /// </summary>
        private static long ReadLong(System.Data.SQLite.SQLiteCommand command)
        {
                using (SQLiteDataReader dataReader = command.ExecuteReader())
                {
                        if (!dataReader.Read())
                        {
                                Logger.Log(CacheDecoder.LookupString(1405741081));
                                return -1L;
                        }
                        if (!dataReader.IsDBNull(0))
                        {
                                return dataReader.GetInt64(0);
                        }
                }
                return -1L;
        }

        /// <summary>
        /// Returns the single Int64 that CmdIndexBySeq yields for seqId, or -1 when nothing usable
        /// comes back.
        /// </summary>
        public long GetIndexBySeq(long seqId)
        {
                CmdIndexBySeq().Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.SeqId), seqId);
                return ReadLong(CmdIndexBySeq());
        }

        /// <summary>
        /// Writes the source's primary and secondary geometry names as info entries, then saves the
        /// rest of the source metadata through TryApplyFilter with a null descriptor, so
        /// visibilities are not written. If either info write returns false, the method stops
        /// before TryApplyFilter.
        /// </summary>
        public bool TryValidate(GDataSource source)
        {
                if (!WriteInfo(AttributeCatalog.AttributeKind.PrimaryGeometryName, source.GetGeometryNames()[AttributeCatalog.AttributeKind.PrimaryGeometryName]))
                {
                        return false;
                }
                if (!WriteInfo(AttributeCatalog.AttributeKind.SecondaryGeometryName, source.GetGeometryNames()[AttributeCatalog.AttributeKind.SecondaryGeometryName]))
                {
                        return false;
                }
                return TryApplyFilter(source, null, source.GetGeometryNames());
        }

        /// <summary>
        /// The key is placed between two looked-up fragments of the statement text, and the read is
        /// Quiet. A missing key, a missing table and a failed query all give null without a log
        /// entry.
        /// </summary>
        private string ReadSetting(string key)
        {
                return QueryString(CacheDecoder.LookupString(1405741174) + key + CacheDecoder.LookupString(1405706470), QueryOptions.Quiet);
        }

        /// <summary>
        /// int.TryParse(null) returns false, so a missing setting leaves value at 0 and returns
        /// false.
        /// </summary>
        private bool TryReadSetting(string key, out int value)
        {
                return int.TryParse(ReadSetting(key), out value);
        }

        /// <summary>
        /// Accepts six looked-up spellings case-insensitively: three mean false and three mean
        /// true. Anything else, including a missing setting (null), returns false with value false.
        /// WriteSetting(bool?) writes the first true spelling and the first false spelling checked
        /// here, so values written by this class always parse back.
        /// </summary>
        private bool TryReadSetting(string key, out bool value)
        {
                value = false;
                string text = ReadSetting(key);
                if (string.Compare(text, CacheDecoder.LookupString(1405707109), StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                        value = false;
                }
                else if (string.Compare(text, CacheDecoder.LookupString(1405699136), StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                        value = true;
                }
                else if (string.Compare(text, CacheDecoder.LookupString(1405743036), StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                        value = false;
                }
                else if (string.Compare(text, CacheDecoder.LookupString(1405743029), StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                        value = false;
                }
                else if (string.Compare(text, CacheDecoder.LookupString(1405742985), StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                        value = true;
                }
                else if (string.Compare(text, CacheDecoder.LookupString(1405705623), StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                        value = true;
                }
                else
                {
                        return false;
                }
                return true;
        }

        /// <summary>
        /// A non-positive GetLength() is rejected before any file is opened. A store already connected is
        /// not reopened.
        /// </summary>
        public bool TryQuery(FileHandle file, DataSourceContext context, IDataSourceAccess.Progress progress)
        {
                if (file.GetLength() <= 0L)
                {
                        return false;
                }
                // The contents type is reset to Unknown before any check, so every false return
                // below leaves the context at Unknown.
                context.SetContentsType(GDataSource.DataContentsTypes.Unknown);
                if (!IsConnected())
                {
                        SetDataPath(file.GetPathName());
                        if (!Open2(progress))
                        {
                                return false;
                        }
                }
                // The store is accepted only when the looked-up setting equals the looked-up
                // expected value, compared ordinally and ignoring case. A missing setting gives
                // null, fails the comparison and closes the store.
                if (!string.Equals(ReadSetting(CacheDecoder.LookupString(1405742979)), CacheDecoder.LookupString(1405695100), StringComparison.OrdinalIgnoreCase))
                {
                        Close2();
                        return false;
                }
                // The checks run in a fixed order and the first set bit wins, so contents with
                // both the Coords and Polar bits are reported as Coords. Each accepted case sets
                // this instance as the context's Processor and leaves the connection open for the
                // import that follows.
                if ((contents & StoreContents.Coords) != 0)
                {
                        context.SetContentsType(GDataSource.DataContentsTypes.Coords);
                        context.Processor = this;
                        return true;
                }
                if ((contents & StoreContents.Polar) != 0)
                {
                        context.SetContentsType(GDataSource.DataContentsTypes.Polar);
                        context.Processor = this;
                        return true;
                }
                if ((contents & StoreContents.Orthogonal) != 0)
                {
                        context.SetContentsType(GDataSource.DataContentsTypes.Orthogonal);
                        context.Processor = this;
                        return true;
                }
                if ((contents & StoreContents.Levelling) != 0)
                {
                        context.SetContentsType(GDataSource.DataContentsTypes.Levelling);
                        context.Processor = this;
                        return true;
                }
                // No known contents bit is set, so the connection is closed and a later call must
                // open the store again.
                Close2();
                return false;
        }

        /// <summary>
        /// Each digit count is set only when its setting parses as an integer; otherwise the
        /// PrecisionInfo keeps the value its constructor gives. SaveSettings writes both keys,
        /// under the same looked-up names, for coordinate sources.
        /// </summary>
        public override Zalsatra.Core.BaseTypes.PrecisionInfo GetPrecisionInfo()
        {
                Zalsatra.Core.BaseTypes.PrecisionInfo info = new Zalsatra.Core.BaseTypes.PrecisionInfo();
                int primary;
                if (TryReadSetting(CacheDecoder.LookupString(1405741738), out primary))
                {
                        info.SetPrimaryDigits(primary);
                }
                int secondary;
                if (TryReadSetting(CacheDecoder.LookupString(1405743085), out secondary))
                {
                        info.SetSecondaryDigits(secondary);
                }
                return info;
        }

        /// <summary>
        /// Handler for ReadPoints and ReadMeasData when loading. Null and deleted items are
        /// skipped, and the rest are appended through ReplaceCore at StorageIndex.End. It always
        /// returns true, and the readers do not use the result.
        /// </summary>
        private bool AddLoadedObject(GDataObject item, ReadContext context)
        {
                if (item != null && !item.IsDeleted())
                {
                        context.GetDataSource().ReplaceCore(item, StorageIndex.End);
                }
                return true;
        }

        /// <summary>
        /// Loads the store into source rather than writing it: first the precision, then the
        /// selection and loaded flags from settings, then every row returned by the active-points
        /// select. ReadPoints can afterwards set the loaded flag to true when any row has a
        /// secondary coordinate, replacing a stored false.
        /// </summary>
        public bool SaveDataSource(CacheableSource source)
        {
                source.SetPrecision(GetPrecisionInfo());
                ReadContext context = new ReadContext();
                context.SetDataSource(source);
                bool flag;
                if (TryReadSetting(CacheDecoder.LookupString(1405743102), out flag))
                {
                        source.SetSelectionFlag(flag);
                }
                bool loaded;
                if (TryReadSetting(CacheDecoder.LookupString(1405743046), out loaded))
                {
                        source.SetLoaded(loaded);
                }
                return ReadPoints(GetSelectActivePointsSql(), context, AddLoadedObject);
        }

        /// <summary>
        /// Reads every row of sql into a new GPoint and calls handler once per row with context, in
        /// a single reader pass. Column indexes come from (int)PointField and match the column
        /// order of GetSelectPointsSql, so sql must start with that select. Errors are logged and
        /// return false only while AppState.DisabledFeatures.Enabled is false; when it is true they
        /// propagate.
        /// </summary>
        private bool ReadPoints(string sql, ReadContext context, Func<GDataObject, ReadContext, bool> handler)
        {
                GDataSource source = context.GetDataSource();
                try
                {
                        // The precision is set here again, so reads through TryReadDeleted also
                        // get it.
                        source.SetPrecision(GetPrecisionInfo());
                        PointTable table = points;
                        // Set once any row has a secondary X, Y or Z value, and checked after all
                        // rows have been read.
                        bool hasSecondary = false;
                        using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(sql, connection))
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                                while (dataReader.Read())
                                {
                                        GPoint point = new GPoint(default(GDataObject.CreationOptions));
                                        int index = table.GetColumnIndex(PointTable.PointField.DbId);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.SetStorageEngineId((GStorageEngineId)dataReader.GetInt64(index));
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.PntId);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                // Point ids are parsed with ParseOptions.AllowAll,
                                                // the reverse of BindPoint formatting them with
                                                // FormatOptions.Raw.
                                                point.SetPntId(formatter.ParsePointId(dataReader.GetString(index), ValueFormatter.ParseOptions.AllowAll));
                                        }
                                        // The three date columns go, in column order, to
                                        // SetCreatedAt, SetModifiedAt and SetRetiredAt. A NULL
                                        // gives default(DateTime).
                                        index = table.GetColumnIndex(PointTable.PointField.DateObserved);
                                        point.SetCreatedAt(!dataReader.IsDBNull(index) ? dataReader.GetDateTime(index) : default(DateTime));
                                        index = table.GetColumnIndex(PointTable.PointField.DateCreated);
                                        point.SetModifiedAt(!dataReader.IsDBNull(index) ? dataReader.GetDateTime(index) : default(DateTime));
                                        index = table.GetColumnIndex(PointTable.PointField.DateModified);
                                        point.SetRetiredAt(!dataReader.IsDBNull(index) ? dataReader.GetDateTime(index) : default(DateTime));
                                        // The flag columns go through ReadFlag, so only a stored 1
                                        // sets them.
                                        point.SetLocked(ReadFlag(dataReader, table.GetColumnIndex(PointTable.PointField.IsLocked)));
                                        point.IsSelected = ReadFlag(dataReader, table.GetColumnIndex(PointTable.PointField.IsSelected));
                                        // Item flags are applied as a whole: each of the five
                                        // attributes is set or cleared from its bit, so a stored 0
                                        // clears all of them. A NULL column leaves the new point's
                                        // defaults.
                                        index = table.GetColumnIndex(PointTable.PointField.ItemFlags);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                ApplyItemFlags(point, (ItemFlags)(int)dataReader.GetInt64(index));
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.PointFlags);
                                        // Only bit 1 (PointFlags.Geographic) is tested, and other
                                        // bits are ignored. The bit is applied before
                                        // point.HasInfo() below decides which coordinate columns
                                        // to read.
                                        if (!dataReader.IsDBNull(index) && ((int)dataReader.GetInt64(index) & 1) == 1)
                                        {
                                                point.SetGeographicPosition(true);
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.Code);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.SetPntCode((GPntCode)dataReader.GetString(index));
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.Note);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.SetNote(dataReader.GetString(index));
                                        }
                                        // Type, precision and origin are stored as text, but only
                                        // the first character is cast to the enum, and blank or
                                        // whitespace text leaves the value unset. A stored "AB" is
                                        // read as the enum value of 'A'.
                                        index = table.GetColumnIndex(PointTable.PointField.Type);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                string type = dataReader.GetString(index);
                                                if (!string.IsNullOrWhiteSpace(type))
                                                {
                                                        point.SetPntType((GPntType)type[0]);
                                                }
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.Prec);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                string prec = dataReader.GetString(index);
                                                if (!string.IsNullOrWhiteSpace(prec))
                                                {
                                                        point.GetPrimaryGeometry().SetPrecision((GPntPrec)prec[0]);
                                                }
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.Origin);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                string origin = dataReader.GetString(index);
                                                if (!string.IsNullOrWhiteSpace(origin))
                                                {
                                                        point.GetPrimaryGeometry().SetOrigin((GPntOrigin)origin[0]);
                                                }
                                        }
                                        // The cadastre and zone columns are read as Int32 and
                                        // cast. BindPoint writes NULL when the point has no such
                                        // number, and a NULL leaves it unset here.
                                        index = table.GetColumnIndex(PointTable.PointField.KATUZE_MER);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.SetCadastreNo((GCadastreNo)dataReader.GetInt32(index));
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.ZpmzNumber);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.SetZoneNumber((GZoneNumber)dataReader.GetInt32(index));
                                        }
                                        // The primary slot holds either geographic B/L/H or plane
                                        // X/Y/Z. BindPoint writes NULL to the other set, so only
                                        // this branch's columns carry values for a point written
                                        // by this class.
                                        if (point.HasInfo())
                                        {
                                                index = table.GetColumnIndex(PointTable.PointField.B);
                                                if (!dataReader.IsDBNull(index))
                                                {
                                                        point.GetGeographicGeometry().setLatitude(dataReader.GetDouble(index));
                                                }
                                                index = table.GetColumnIndex(PointTable.PointField.L);
                                                if (!dataReader.IsDBNull(index))
                                                {
                                                        point.GetGeographicGeometry().setLongitude(dataReader.GetDouble(index));
                                                }
                                                index = table.GetColumnIndex(PointTable.PointField.H);
                                                if (!dataReader.IsDBNull(index))
                                                {
                                                        point.GetGeographicGeometry().setHeight(dataReader.GetDouble(index));
                                                }
                                        }
                                        else
                                        {
                                                index = table.GetColumnIndex(PointTable.PointField.X);
                                                if (!dataReader.IsDBNull(index))
                                                {
                                                        point.GetPrimaryGeometry().SetXValue(dataReader.GetDouble(index));
                                                }
                                                index = table.GetColumnIndex(PointTable.PointField.Y);
                                                if (!dataReader.IsDBNull(index))
                                                {
                                                        point.GetPrimaryGeometry().SetYValue(dataReader.GetDouble(index));
                                                }
                                                index = table.GetColumnIndex(PointTable.PointField.Z);
                                                if (!dataReader.IsDBNull(index))
                                                {
                                                        point.GetPrimaryGeometry().SetZValue(dataReader.GetDouble(index));
                                                }
                                        }
                                        // Secondary coordinates are read for every point,
                                        // whichever branch ran above, and any non-NULL one sets
                                        // hasSecondary.
                                        index = table.GetColumnIndex(PointTable.PointField.X2);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.GetSecondaryGeometry().SetXValue(dataReader.GetDouble(index));
                                                hasSecondary = true;
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.Y2);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.GetSecondaryGeometry().SetYValue(dataReader.GetDouble(index));
                                                hasSecondary = true;
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.Z2);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.GetSecondaryGeometry().SetZValue(dataReader.GetDouble(index));
                                                hasSecondary = true;
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.Prec2);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                string prec2 = dataReader.GetString(index);
                                                if (!string.IsNullOrWhiteSpace(prec2))
                                                {
                                                        point.GetSecondaryGeometry().SetPrecision((GPntPrec)prec2[0]);
                                                }
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.Origin2);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                string origin2 = dataReader.GetString(index);
                                                if (!string.IsNullOrWhiteSpace(origin2))
                                                {
                                                        point.GetSecondaryGeometry().SetOrigin((GPntOrigin)origin2[0]);
                                                }
                                        }
                                        // The four extra columns fill extended-info slots 0 to 3.
                                        // BindPoint writes them back from the same slots through
                                        // HasIndex and GetOptionalValue.
                                        index = table.GetColumnIndex(PointTable.PointField.Extra1);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.SetExtendedInfoAt(0, dataReader.GetDouble(index));
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.Extra2);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.SetExtendedInfoAt(1, dataReader.GetDouble(index));
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.Extra3);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.SetExtendedInfoAt(2, dataReader.GetDouble(index));
                                        }
                                        index = table.GetColumnIndex(PointTable.PointField.Extra4);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                point.SetExtendedInfoAt(3, dataReader.GetDouble(index));
                                        }
                                        // The handler's return value is ignored, so reading
                                        // continues through every row.
                                        handler(point, context);
                                }
                        }
                        // A single row with a secondary coordinate is enough to mark the whole
                        // source loaded. With no secondary values the flag stays as it was.
                        if (hasSecondary)
                        {
                                source.SetLoaded(true);
                        }
                }
                catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
                {
                        Logger.Log(CacheDecoder.LookupString(1405743056), ex, Logger.LogOptions.None);
                        return false;
                }
                return true;
        }

        /// <summary>
        /// Adds one parameter per point column, named after the column, to the cached command; both
        /// the insert and the update statement use this binding. DbId is bound as the engine id's
        /// text. Values the point does not have are bound as null, so those columns are written as
        /// NULL rather than left out. Always returns true.
        /// </summary>
        private bool BindPoint(System.Data.SQLite.SQLiteCommand command, GPoint point)
        {
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.DbId), point.GetEngineId().ToString());
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.PntId), formatter.Format(point.PntId(), ValueFormatter.FormatOptions.Raw));
                AddDateParameter(command, points.GetColumnName(PointTable.PointField.DateObserved), point.GetCreatedAt());
                AddDateParameter(command, points.GetColumnName(PointTable.PointField.DateCreated), point.GetModifiedAt());
                AddDateParameter(command, points.GetColumnName(PointTable.PointField.DateModified), point.GetObserved());
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Code), point.GetCode().GetCode());
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Note), point.GetNote());
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.IsDeleted), point.HasAttribute(DataObjectAttributes.Deleted) ? 1 : 0);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.IsSelected), point.IsSelected ? 1 : 0);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.IsLocked), point.IsFixed() ? 1 : 0);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Type), point.IsPntTypeFlagged() ? point.GetType().ToStringOrEmpty() : null);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Prec), point.GetPrimaryGeometry().HasType() ? point.GetPrimaryGeometry().GetPrecision().ToText() : null);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Origin), point.GetPrimaryGeometry().GetOrigin().HasValue() ? point.GetPrimaryGeometry().GetOrigin().ToStringOrEmpty() : null);
                // Cadastre and zone numbers are bound only when the point reports having them, and
                // as null otherwise.
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.KATUZE_MER), point.HasCadastreNo() ? point.GetCadastreNo() : null);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.ZpmzNumber), point.HasZoneNumber() ? point.GetZpmzNo() : null);
                // Starts empty and gains PointFlags.Geographic only in the geographic branch, so
                // ReadPoints' bit-1 test chooses the same branch when reading.
                PointFlags flags = 0;
                // The geographic branch binds B, L and H from coordinates D, E and F, each only
                // when its Has… check on the geographic geometry is true, and binds X, Y and Z as
                // null; the plane branch does the reverse. A plane point with X and Y but no Z
                // stores Z as NULL, and B, L and H as NULL.
                if (point.HasInfo())
                {
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.B), point.GetGeographicGeometry().HasCoordinateD() ? (double?)(double)point.GetGeographicGeometry().GetCoordinateD() : null);
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.L), point.GetGeographicGeometry().HasCode() ? (double?)(double)point.GetGeographicGeometry().GetCoordinateE() : null);
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.H), point.GetGeographicGeometry().HasNote() ? (double?)(double)point.GetGeographicGeometry().GetCoordinateF() : null);
                        flags |= PointFlags.Geographic;
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.X), null);
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Y), null);
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Z), null);
                }
                else
                {
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.X), point.GetPrimaryGeometry().HasCoordinateA() ? (double?)(double)point.GetPrimaryGeometry().GetCoordinateA() : null);
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Y), point.GetPrimaryGeometry().HasCoordinateB() ? (double?)(double)point.GetPrimaryGeometry().GetCoordinateB() : null);
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Z), point.GetPrimaryGeometry().HasCoordinateC() ? (double?)(double)point.GetPrimaryGeometry().GetCoordinateC() : null);
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.B), null);
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.L), null);
                        command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.H), null);
                }
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.X2), point.GetSecondaryGeometry().HasCoordinateA() ? (double?)(double)point.GetSecondaryGeometry().GetCoordinateA() : null);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Y2), point.GetSecondaryGeometry().HasCoordinateB() ? (double?)(double)point.GetSecondaryGeometry().GetCoordinateB() : null);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Z2), point.GetSecondaryGeometry().HasCoordinateC() ? (double?)(double)point.GetSecondaryGeometry().GetCoordinateC() : null);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Prec2), point.GetSecondaryGeometry().HasType() ? point.GetSecondaryGeometry().GetPrecision().ToText() : null);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Origin2), point.GetSecondaryGeometry().GetOrigin().HasValue() ? point.GetSecondaryGeometry().GetOrigin().ToStringOrEmpty() : null);
                // The item-flags parameter takes its name from MeasTable's ItemFlags column, and
                // both tables build that column name from the same looked-up string, so the name
                // also matches the points column.
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.ItemFlags), (long)GetItemFlags(point));
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.PointFlags), (long)flags);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Extra1), point.HasIndex(0) ? point.GetExtendedInfo(0).GetOptionalValue() : null);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Extra2), point.HasIndex(1) ? point.GetExtendedInfo(1).GetOptionalValue() : null);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Extra3), point.HasIndex(2) ? point.GetExtendedInfo(2).GetOptionalValue() : null);
                command.Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.Extra4), point.HasIndex(3) ? point.GetExtendedInfo(3).GetOptionalValue() : null);
                return true;
        }

        /// <summary>
        /// Whether the engine id IsValid() decides between update and insert. A new point gets its
        /// id from InsertRecord, so a second call for the same object updates the row. A null point
        /// fails the assertion and returns false.
        /// </summary>
        private bool WritePoint(GPoint point, SqliteTransactionScope scope)
        {
                if (!Logger.Assert(point != null, CacheDecoder.LookupString(1405742896), this))
                {
                        return false;
                }
                if (point.GetEngineId().IsValid())
                {
                        return UpdateRecord(point, scope);
                }
                return InsertRecord(point, scope);
        }

        /// <summary>
        /// Loads rather than saves: every row returned by the active-measurement select is appended
        /// to source through AddLoadedObject.
        /// </summary>
        public bool SaveMeasDataSource(GDataSource_MeasData source)
        {
                ReadContext context = new ReadContext();
                context.SetDataSource(source);
                return ReadMeasData(GetSelectActiveMeasSql(), context, AddLoadedObject);
        }

        /// <summary>
        /// Works like ReadPoints for measurement rows, but carries one value across rows:
        /// stationId. For rows A (station), B, C (station), D, row B gets A's id as station id, D
        /// gets C's, and A and C get their own; rows before the first station get none.
        /// </summary>
        private bool ReadMeasData(string sql, ReadContext context, Func<GDataObject, ReadContext, bool> handler)
        {
                try
                {
                        MeasTable table = measurements;
                        using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(sql, connection))
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                                // Declared outside the row loop so the last station seen carries
                                // over to the rows after it.
                                GPntId stationId = null;
                                while (dataReader.Read())
                                {
                                        GMeasData measData = new GMeasData();
                                        int index = table.GetMeasColumnIndex(MeasTable.MeasField.DbId);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetStorageEngineId((GStorageEngineId)dataReader.GetInt64(index));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.PntId);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetPntId(formatter.ParsePointId(dataReader.GetString(index), ValueFormatter.ParseOptions.AllowAll));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.DateObserved);
                                        measData.SetCreatedAt(!dataReader.IsDBNull(index) ? dataReader.GetDateTime(index) : default(DateTime));
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.DateCreated);
                                        measData.SetModifiedAt(!dataReader.IsDBNull(index) ? dataReader.GetDateTime(index) : default(DateTime));
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.DateModified);
                                        measData.SetRetiredAt(!dataReader.IsDBNull(index) ? dataReader.GetDateTime(index) : default(DateTime));
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.ItemFlags);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                ApplyItemFlags(measData, (ItemFlags)(int)dataReader.GetInt64(index));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.ObservationFlags);
                                        // slope stays false when the flags column is NULL, so the
                                        // distance read below is then stored without the slope
                                        // attribute.
                                        bool slope = false;
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                // The observation bits set the slope marker and five
                                                // attributes. Each attribute is set or cleared, so a
                                                // stored 0 clears all five.
                                                ObservationFlags observation = (ObservationFlags)(int)dataReader.GetInt64(index);
                                                slope = (observation & ObservationFlags.SlopeDistance) != 0;
                                                measData.SetAttribute(DataObjectAttributes.ScaleNotCorrected, (observation & ObservationFlags.ScaleNotCorrected) != 0);
                                                measData.SetAttribute(DataObjectAttributes.Auxiliary, (observation & ObservationFlags.Auxiliary) != 0);
                                                measData.SetAttribute(DataObjectAttributes.IndexCorrected, (observation & ObservationFlags.IndexCorrected) != 0);
                                                measData.SetAttribute(DataObjectAttributes.RefractionCorrected, (observation & ObservationFlags.RefractionCorrected) != 0);
                                                measData.SetAttribute(DataObjectAttributes.CurvatureCorrected, (observation & ObservationFlags.CurvatureCorrected) != 0);
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Code);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetPntCode((GPntCode)dataReader.GetString(index));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Note);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetNote(dataReader.GetString(index));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Hz);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetHzAngle((GAngle)dataReader.GetDouble(index));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.PointTypeFlags);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                // Bit 1 marks a station and bit 2 an orientation.
                                                // BindMeasData writes them from IsStationPoint() and
                                                // IsOrientationPoint().
                                                int typeFlags = (int)dataReader.GetInt64(index);
                                                if ((typeFlags & 1) != 0)
                                                {
                                                        measData.SetStation(true);
                                                }
                                                if ((typeFlags & 2) != 0)
                                                {
                                                        measData.SetOrientation(true);
                                                }
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Vert);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetZAngle((GAngle)dataReader.GetDouble(index));
                                        }
                                        // With the slope bit set, the distance is stored twice:
                                        // first as a plain value, then wrapped again with
                                        // GDistance.DistAttributes.Slope. The flags therefore have
                                        // to be decoded before the distance, as they are above.
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Dist);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetDistance((GDistance)dataReader.GetDouble(index));
                                                if (slope)
                                                {
                                                        measData.SetDistance(new GDistance(measData.GetDistance(), GDistance.DistAttributes.Slope));
                                                }
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Dh);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetHeightDifference((GHeight)dataReader.GetDouble(index));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Signal);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetTargetHeight((GHeight)dataReader.GetDouble(index));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Ortho_Rad);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetOrthogonalRad((GDistance)dataReader.GetDouble(index));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Ortho_Perp);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetOrthogonalPerp((GDistance)dataReader.GetDouble(index));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Lvl_Back);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetLevellingBack((GHeight)dataReader.GetDouble(index));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Lvl_Forward);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetLevellingForward((GHeight)dataReader.GetDouble(index));
                                        }
                                        index = table.GetMeasColumnIndex(MeasTable.MeasField.Lvl_Side);
                                        if (!dataReader.IsDBNull(index))
                                        {
                                                measData.SetLevellingSide((GHeight)dataReader.GetDouble(index));
                                        }
                                        // Selection goes through ReadFlag, so only a stored 1
                                        // selects the row.
                                        measData.IsSelected = ReadFlag(dataReader, table.GetMeasColumnIndex(MeasTable.MeasField.IsSelected));
                                        // IsStationPoint() sees the station flag set from
                                        // PointTypeFlags above, so a station row updates stationId
                                        // before its own SetStationId call.
                                        if (measData.IsStationPoint())
                                        {
                                                stationId = measData.PntId();
                                        }
                                        if (GPntId.IsDefined(stationId))
                                        {
                                                measData.SetStationId(stationId);
                                        }
                                        handler(measData, context);
                                }
                        }
                }
                catch (Exception ex) when (!AppState.DisabledFeatures.Enabled)
                {
                        Logger.Log(CacheDecoder.LookupString(1405742955), ex, Logger.LogOptions.None);
                        return false;
                }
                return true;
        }

        /// <summary>
        /// Binds every measurement column except SeqId, which the insert adds separately and the
        /// update leaves out. Missing values are bound as null. The point-type and observation
        /// flags are rebuilt from the object on each call, as bits that ReadMeasData decodes.
        /// </summary>
        private bool BindMeasData(System.Data.SQLite.SQLiteCommand command, GMeasData measData)
        {
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.DbId), measData.GetEngineId().ToString());
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.PntId), formatter.Format(measData.PntId(), ValueFormatter.FormatOptions.Raw));
                AddDateParameter(command, measurements.GetMeasColumnName(MeasTable.MeasField.DateObserved), measData.GetCreatedAt());
                AddDateParameter(command, measurements.GetMeasColumnName(MeasTable.MeasField.DateCreated), measData.GetModifiedAt());
                AddDateParameter(command, measurements.GetMeasColumnName(MeasTable.MeasField.DateModified), measData.GetObserved());
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Code), measData.GetCode().GetCode());
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Note), measData.GetNote());
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.IsDeleted), measData.HasAttribute(DataObjectAttributes.Deleted) ? 1 : 0);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.IsSelected), measData.IsSelected ? 1 : 0);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Hz), measData.HasHzAngle() ? (double?)(double)measData.GetHzAngle() : null);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Vert), measData.HasZAngle() ? (double?)(double)measData.GetZAngle() : null);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Dist), measData.HasDistance() ? (double?)(double)measData.GetDistance() : null);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Dh), measData.HasHeightDifference() ? (double?)(double)measData.GetHeightDifference() : null);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Signal), measData.HasTargetHeight() ? (double?)(double)measData.GetTargetHeight() : null);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Ortho_Rad), measData.HasOrthogonalRad() ? (double?)(double)measData.GetOrthogonalRad() : null);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Ortho_Perp), measData.HasOrthogonalPerp() ? (double?)(double)measData.GetOrthogonalPerp() : null);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Lvl_Back), measData.HasLevellingBack() ? (double?)(double)measData.GetLevellingBack() : null);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Lvl_Forward), measData.HasLevellingForward() ? (double?)(double)measData.GetLevellingForward() : null);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.Lvl_Side), measData.HasLevellingSide() ? (double?)(double)measData.GetLevellingSide() : null);
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.ItemFlags), (long)GetItemFlags(measData));
                PointTypeFlags typeFlags = 0;
                if (measData.IsStationPoint())
                {
                        typeFlags |= PointTypeFlags.Station;
                }
                if (measData.IsOrientationPoint())
                {
                        typeFlags |= PointTypeFlags.Orientation;
                }
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.PointTypeFlags), (long)typeFlags);
                // Observation bits are ORed together: a slope distance with index correction is
                // stored as 1 | 8 = 9.
                ObservationFlags observation = 0;
                if (measData.IsSlopeDistance())
                {
                        observation |= ObservationFlags.SlopeDistance;
                }
                if (measData.HasAttribute(DataObjectAttributes.Auxiliary))
                {
                        observation |= ObservationFlags.Auxiliary;
                }
                if (measData.HasAttribute(DataObjectAttributes.IndexCorrected))
                {
                        observation |= ObservationFlags.IndexCorrected;
                }
                if (measData.HasAttribute(DataObjectAttributes.RefractionCorrected))
                {
                        observation |= ObservationFlags.RefractionCorrected;
                }
                if (measData.HasAttribute(DataObjectAttributes.ScaleNotCorrected))
                {
                        observation |= ObservationFlags.ScaleNotCorrected;
                }
                command.Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.ObservationFlags), (long)observation);
                return true;
        }

        /// <summary>
        /// Makes the same insert-or-update choice as WritePoint. Passing -1 asks InsertRecord for
        /// the sequence after the current maximum, so a single write always lands at the end of the
        /// order.
        /// </summary>
        private bool WriteMeasData(GMeasData measData, SqliteTransactionScope scope)
        {
                if (!Logger.Assert(measData != null, CacheDecoder.LookupString(1405742923), this))
                {
                        return false;
                }
                if (measData.GetEngineId().IsValid())
                {
                        return UpdateRecord(measData, scope);
                }
                return InsertRecord(measData, scope, -1L);
        }

        /// <summary>
        /// Reads one stored value through a Quiet QueryString and parses it with
        /// RecordFormat.ParseInt into StoreContents bits, and an empty value gives 0. QueryString
        /// handles its own errors, so this catch sees only exceptions thrown after the query. It
        /// shows them unless the Silent progress bit is set.
        /// </summary>
        private StoreContents ReadContents(IDataSourceAccess.Progress progress)
        {
                try
                {
                        string value = QueryString(CacheDecoder.LookupString(1405742782), QueryOptions.Quiet);
                        if (string.IsNullOrWhiteSpace(value))
                        {
                                return 0;
                        }
                        return (StoreContents)RecordFormat.ParseInt(value);
                }
                catch (Exception ex)
                {
                        if ((progress & IDataSourceAccess.Progress.Silent) == 0)
                        {
                                AppHost.ShowErrorForPath(LogLevel3.Error, LocalizedStrings.ResourceString193(), dataPath, ex, default(MessageOptions));
                        }
                        return 0;
                }
        }

        /// <summary>
        /// Disposes the given file handle first, because the store reads through its own SQLite
        /// connection. If not connected it opens the source's path, and returns false if that
        /// fails. It then prepares the schema, loads visibilities and geometry names, and loads
        /// points for a coordinate store or measurements when one of the three measurement bits is
        /// set; a store with neither returns false.
        /// </summary>
        public bool TryImport(GDataSource source, DocumentState state, AccessorOptions options, FileHandle file, Conversion.ImportMode mode)
        {
                if (file != null)
                {
                        file.Dispose();
                }
                if (connection == null)
                {
                        OpenPath(source.GetPath());
                }
                if (!IsConnected())
                {
                        return false;
                }
                InitializeSchema();
                ReadVisibilities(source);
                ApplyGeometryNames(source);
                if (IsCoordsStore())
                {
                        return SaveDataSource(source as CacheableSource);
                }
                return (contents & (StoreContents.Polar | StoreContents.Orthogonal | StoreContents.Levelling)) != 0 && SaveMeasDataSource(source as GDataSource_MeasData);
        }

        /// <summary>
        /// Turns five object attributes into ItemFlags bits. ApplyItemFlags is the exact reverse
        /// for the same five, so a round trip through a row keeps them.
        /// </summary>
        private static ItemFlags GetItemFlags(GDataObject item)
        {
                ItemFlags flags = 0;
                if (item.HasAttribute(DataObjectAttributes.Auxiliary))
                {
                        flags |= ItemFlags.Auxiliary;
                }
                if (item.HasAttribute(DataObjectAttributes.ChangedAgainstDb))
                {
                        flags |= ItemFlags.ChangedAgainstDb;
                }
                if (item.HasAttribute(DataObjectAttributes.Deactivated))
                {
                        flags |= ItemFlags.Deactivated;
                }
                if (item.HasAttribute(DataObjectAttributes.Hidden))
                {
                        flags |= ItemFlags.Hidden;
                }
                if (item.HasAttribute(DataObjectAttributes.Highlighted))
                {
                        flags |= ItemFlags.Highlighted;
                }
                return flags;
        }

        private static void ApplyItemFlags(GDataObject item, ItemFlags flags)
        {
                item.SetAttribute(DataObjectAttributes.Auxiliary, (flags & ItemFlags.Auxiliary) != 0);
                item.SetAttribute(DataObjectAttributes.ChangedAgainstDb, (flags & ItemFlags.ChangedAgainstDb) != 0);
                item.SetAttribute(DataObjectAttributes.Deactivated, (flags & ItemFlags.Deactivated) != 0);
                item.SetAttribute(DataObjectAttributes.Hidden, (flags & ItemFlags.Hidden) != 0);
                item.SetAttribute(DataObjectAttributes.Highlighted, (flags & ItemFlags.Highlighted) != 0);
        }

        /// <summary>
        /// Valid dates are cut down to a multiple of 100000 ticks (10 milliseconds) before binding;
        /// dates that GDataObject.IsValidDate rejects are stored as NULL. Ticks ending in …123456
        /// lose 23456 and end in …100000.
        /// </summary>
        private void AddDateParameter(System.Data.SQLite.SQLiteCommand command, string name, DateTime value)
        {
                if (GDataObject.IsValidDate(value))
                {
                        value = value.AddTicks(-(value.Ticks % 100000L));
                        command.Parameters.AddWithValue(name, value);
                        return;
                }
                command.Parameters.AddWithValue(name, null);
        }

        /// <summary>
        /// Unlike the insert path, this calls ExecuteNonQuery directly, so exceptions are not
        /// caught here. Success means exactly one affected row. The transaction comes from scope,
        /// or is null when there is none.
        /// </summary>
        private bool UpdateRecord(GMeasData measData, SqliteTransactionScope scope)
        {
                BindMeasData(CmdUpdateMeas(), measData);
                CmdUpdateMeas().Transaction = scope?.GetTransaction();
                return CmdUpdateMeas().ExecuteNonQuery() == 1;
        }

        /// <summary>
        /// After a one-row insert, the new id is read with GetLastEngineId and stored on the point,
        /// so a later WritePoint updates this row instead of inserting again. A row count other
        /// than 1, including 0 from an error handled in ExecuteSql, returns false and leaves the id
        /// unchanged.
        /// </summary>
        private bool InsertRecord(GPoint point, SqliteTransactionScope scope)
        {
                BindPoint(CmdInsertPoint(), point);
                CmdInsertPoint().Transaction = scope?.GetTransaction();
                if (ExecuteSql(CmdInsertPoint()) != 1)
                {
                        return false;
                }
                point.SetStorageEngineId(GetLastEngineId());
                return true;
        }

        /// <summary>
        /// A negative seqId means append, and it becomes GetMaxSeq() + 1: with a highest sequence
        /// of 41 the row is stored with 42. TryWriteObjects passes its own seqId so a batch can
        /// fill a gap made by RenumberSeqs.
        /// </summary>
        private bool InsertRecord(GMeasData measData, SqliteTransactionScope scope, long seqId)
        {
                if (seqId < 0L)
                {
                        seqId = GetMaxSeq() + 1L;
                }
                BindMeasData(CmdInsertMeas(), measData);
                // SeqId is bound after BindMeasData because BindMeasData leaves it out, while the
                // insert statement includes it.
                CmdInsertMeas().Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.SeqId), seqId);
                CmdInsertMeas().Transaction = scope?.GetTransaction();
                if (ExecuteSql(CmdInsertMeas()) != 1)
                {
                        return false;
                }
                measData.SetStorageEngineId(GetLastEngineId());
                return true;
        }

        private bool UpdateRecord(GPoint point, SqliteTransactionScope scope)
        {
                BindPoint(CmdUpdatePoint(), point);
                CmdUpdatePoint().Transaction = scope?.GetTransaction();
                return CmdUpdatePoint().ExecuteNonQuery() == 1;
        }

        /// <summary>
        /// Chooses by runtime type: GPoint goes to WritePoint and GMeasData to WriteMeasData, and
        /// any other type is logged and returns false. When scope is null or a different IScope,
        /// the write runs with a null transaction.
        /// </summary>
        public bool TryWriteObject(GDataObject item, IScope scope, GDataSource.StoreOptions options = default)
        {
                if (!Logger.Assert(item != null, CacheDecoder.LookupString(1405742842), this))
                {
                        return false;
                }
                SqliteTransactionScope transaction = scope as SqliteTransactionScope;
                if (item is GPoint)
                {
                        return WritePoint(item as GPoint, transaction);
                }
                if (item is GMeasData)
                {
                        return WriteMeasData(item as GMeasData, transaction);
                }
                Logger.Log(CacheDecoder.LookupString(1405742637), this, null, Logger.LogOptions.None);
                return false;
        }

        /// <summary>
        /// Needs a non-null scope, since scope.GetTransaction() is called directly; RenumberSeqs
        /// passes the scope it opens.
        /// </summary>
        private bool UpdateSeq(SqliteTransactionScope scope, GStorageEngineId id, long seqId)
        {
                CmdUpdateMeasSeq().Transaction = scope.GetTransaction();
                CmdUpdateMeasSeq().Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.DbId), id.GetValue());
                CmdUpdateMeasSeq().Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.SeqId), seqId);
                return ExecuteSql(CmdUpdateMeasSeq()) == 1;
        }

        /// <summary>
        /// First collects every DbId returned for seqIdFrom and closes the reader, then gives the
        /// rows new sequences one by one in a single transaction, starting at seqIdTo. Ids read in
        /// the order 17, 9, 23 with seqIdTo 14 get sequences 14, 15 and 16. A failed update returns
        /// false before Commit.
        /// </summary>
        public bool RenumberSeqs(long seqIdFrom, long seqIdTo)
        {
                CmdSelectDbIdsFromSeq().Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.SeqId), seqIdFrom);
                long seqId = seqIdTo;
                List<GStorageEngineId> ids = new List<GStorageEngineId>();
                using (SQLiteDataReader dataReader = CmdSelectDbIdsFromSeq().ExecuteReader())
                {
                        while (dataReader.Read())
                        {
                                ids.Add(new GStorageEngineId(dataReader.GetInt64(0)));
                        }
                }
                using (SqliteTransactionScope scope = GetObjectRef(null) as SqliteTransactionScope)
                {
                        for (int i = 0; i < ids.Count; i++)
                        {
                                if (!UpdateSeq(scope, ids[i], seqId))
                                {
                                        return false;
                                }
                                seqId++;
                        }
                        scope.Commit();
                }
                return true;
        }

        /// <summary>
        /// Handles only batches whose first item is a GMeasData; any other batch is logged and
        /// returns false, as do a null or empty list. The new rows get consecutive sequences
        /// starting at GetMaxSeq() + 1, all written in one transaction.
        /// </summary>
        public bool TryWriteObjects(GDataSource source, List<GDataObject> items, StorageIndex index, GDataSource.StoreOptions options = default)
        {
                if (items == null)
                {
                        return false;
                }
                if (items.Count == 0)
                {
                        return false;
                }
                if (items[0] is GMeasData)
                {
                        long seqId = GetMaxSeq() + 1L;
                        // When index lies inside the source, the sequence of the item currently at
                        // index is looked up, and RenumberSeqs moves the rows it selects to just
                        // after the batch. With a highest sequence of 10, a batch of 3 and the
                        // next item at sequence 5, seqId is 11, the rows selected from 5 are
                        // renumbered from 14, and the batch takes 11, 12 and 13. The renumbering
                        // commits in its own transaction before the batch is written.
                        if (index.GetValue() < source.CountItems(DataScope.All))
                        {
                                GMeasData next = source.CreateCursorObject(index, null) as GMeasData;
                                if (next != null)
                                {
                                        long nextSeqId = GetSeqByDbId(next.GetEngineId());
                                        if (!RenumberSeqs(nextSeqId, seqId + items.Count))
                                        {
                                                return false;
                                        }
                                }
                        }
                        using (SqliteTransactionScope scope = GetObjectRef(null) as SqliteTransactionScope)
                        {
                                foreach (GDataObject item in items)
                                {
                                        GMeasData measData = item as GMeasData;
                                        // Each item is passed to InsertRecord with an explicit
                                        // seqId, so GetMaxSeq is not called again inside the loop.
                                        if (!InsertRecord(measData, scope, seqId))
                                        {
                                                return false;
                                        }
                                        seqId++;
                                }
                                scope.Commit();
                        }
                        return true;
                }
                Logger.LogObject(this);
                return false;
        }

        /// <summary>
        /// Reloads the column map and copies it into source on every call. Only when the map's
        /// primary geometry name is not blank is the geometry with this id created, if missing, and
        /// given name; otherwise the source's geometries stay as they are. GetColumnMap always
        /// returns a new catalog, so the null check never skips the copy.
        /// </summary>
        public void SetGeometryName(GDataSource source, int id, string name)
        {
                AttributeCatalog catalog = GetColumnMap();
                if (catalog != null)
                {
                        source.SetGeometryNames(catalog);
                }
                if (!string.IsNullOrWhiteSpace(catalog[AttributeCatalog.AttributeKind.PrimaryGeometryName]))
                {
                        if (source.GetGeometries()[id] == null)
                        {
                                GeometryInfo info = new GeometryInfo();
                                info.SetId(id);
                                source.GetGeometries().AddGeometry(info);
                        }
                        source.GetGeometries()[id].SetName(name);
                }
        }

        /// <summary>
        /// For coordinate stores, geometry 0 gets the primary name and geometry 1 the secondary
        /// name from the map. Each SetGeometryName call queries the map again, so the info rows are
        /// read three times here.
        /// </summary>
        private void ApplyGeometryNames(GDataSource source)
        {
                AttributeCatalog catalog = GetColumnMap();
                if (catalog != null)
                {
                        source.SetGeometryNames(catalog);
                }
                if (IsCoordsStore())
                {
                        SetGeometryName(source, 0, catalog[AttributeCatalog.AttributeKind.PrimaryGeometryName]);
                        SetGeometryName(source, 1, catalog[AttributeCatalog.AttributeKind.SecondaryGeometryName]);
                }
        }

        /// <summary>
        /// Finds the stored name for kind in attributeColumns. A kind that is not listed is logged
        /// and nothing is bound. The parameters are named after the info table's name and value
        /// columns.
        /// </summary>
        private bool BindInfo(System.Data.SQLite.SQLiteCommand command, AttributeCatalog.AttributeKind kind, string value)
        {
                AttributeColumn column = attributeColumns.FirstOrDefault(c => c.Attribute == kind);
                if (column == null)
                {
                        Logger.Log(CacheDecoder.LookupString(1405742599));
                        return false;
                }
                command.Parameters.AddWithValue(infos.GetInfoColumnName(InfoTable.InfoField.InfoName), column.Name);
                command.Parameters.AddWithValue(infos.GetInfoColumnName(InfoTable.InfoField.InfoValue), value);
                return true;
        }

        /// <summary>
        /// Success means the cached upsert reported exactly one affected row. The command runs in
        /// whatever transaction was last assigned to it, and TryApplyFilter assigns its scope's
        /// transaction first.
        /// </summary>
        private bool WriteInfo(AttributeCatalog.AttributeKind kind, string value)
        {
                if (!BindInfo(CmdUpsertInfo(), kind, value))
                {
                        return false;
                }
                return CmdUpsertInfo().ExecuteNonQuery() == 1;
        }

        public override bool TrySetColumnValue(AttributeCatalog.AttributeKind kind, string value)
        {
                return WriteInfo(kind, value);
        }

        /// <summary>
        /// Parses "row.column" text: "3.2" sets row 3 and column 2, and "7" sets only row 7 and
        /// leaves the column as it was. A non-numeric first part, as in "x.2", returns false and
        /// sets nothing. Parts after the second are ignored.
        /// </summary>
        private bool ParsePosition(string text, ColumnSpec spec)
        {
                string[] parts = text.Split('.', StringSplitOptions.None);
                int row;
                if (parts.Length != 0 && int.TryParse(parts[0], out row))
                {
                        spec.SetRow(row);
                        int column;
                        if (parts.Length > 1 && int.TryParse(parts[1], out column))
                        {
                                spec.SetColumn(column);
                        }
                        return true;
                }
                return false;
        }

        /// <summary>
        /// Builds a new catalog from the info rows, mapping each stored name back to its attribute
        /// kind. Rows with a NULL in either column and names not found in attributeColumns are
        /// skipped, and a name that occurs twice overwrites its earlier value. For coordinate
        /// stores it then reads cell labels and positions from the column-info table.
        /// </summary>
        public override AttributeCatalog GetColumnMap()
        {
                AttributeCatalog catalog = new AttributeCatalog();
                using (SQLiteDataReader infoReader = CmdSelectInfo().ExecuteReader())
                {
                        while (infoReader.Read())
                        {
                                if (!infoReader.IsDBNull(0) && !infoReader.IsDBNull(1))
                                {
                                        string name = infoReader.GetString(0);
                                        string value = infoReader.GetString(1);
                                        AttributeColumn column = attributeColumns.FirstOrDefault(c => c.Name == name);
                                        if (column != null)
                                        {
                                                catalog[column.Attribute] = value;
                                        }
                                }
                        }
                }
                if (IsCoordsStore())
                {
                        using (SQLiteDataReader columnReader = CmdSelectColumnInfo().ExecuteReader())
                        {
                                while (columnReader.Read())
                                {
                                        if (!columnReader.IsDBNull(0))
                                        {
                                                // Cell names are split on '_'. The first part must
                                                // match a looked-up prefix and the second must be an
                                                // integer from 1 to 4, which is shifted to an index
                                                // from 0 to 3 in catalog.GetSettings(). A name
                                                // ending in "_3" fills slot 2, and names ending in
                                                // "_5" or "_0" are skipped.
                                                string[] parts = columnReader.GetString(0).Split('_', StringSplitOptions.None);
                                                int position;
                                                if (parts.Length >= 2 && string.Equals(parts[0], CacheDecoder.LookupString(1405742689), StringComparison.InvariantCultureIgnoreCase) && int.TryParse(parts[1], out position))
                                                {
                                                        position--;
                                                        if (position >= 0 && position < 4)
                                                        {
                                                                if (!columnReader.IsDBNull(3))
                                                                {
                                                                        catalog.GetSettings()[position].SetLabel(columnReader.GetString(3));
                                                                }
                                                                if (!columnReader.IsDBNull(4))
                                                                {
                                                                        ColumnSpec spec = new ColumnSpec();
                                                                        if (ParsePosition(columnReader.GetString(4), spec))
                                                                        {
                                                                                // The row of the position text becomes the full-page
                                                                                // count and its column the extra-page count.
                                                                                // SaveCellPositions maps them the same way when
                                                                                // writing, so the pair survives a round trip.
                                                                                catalog.GetSettings()[position].SetFullPages(spec.GetRow());
                                                                                catalog.GetSettings()[position].SetExtraPages(spec.GetColumn());
                                                                        }
                                                                }
                                                        }
                                                }
                                        }
                                }
                        }
                }
                return catalog;
        }

        /// <summary>
        /// Writes the source's metadata in stages, each in its own transaction: settings, source
        /// flags, cell positions, visibilities when a descriptor is given, and then each catalog
        /// item as an info entry. At the first info write that fails, the entries already written
        /// are still committed and false is returned.
        /// </summary>
        public override bool TryApplyFilter(GDataSource source, ContentsDescriptor descriptor, AttributeCatalog catalog)
        {
                SaveSettings(source);
                SaveSourceFlags(source);
                SaveCellPositions(source, catalog);
                if (descriptor != null)
                {
                        SaveVisibilities(source, descriptor);
                }
                // CmdUpsertInfo is attached to this scope's transaction before the loop, so every
                // execution inside WriteInfo joins it.
                using (SqliteTransactionScope scope = GetObjectRef(null) as SqliteTransactionScope)
                {
                        CmdUpsertInfo().Transaction = scope.GetTransaction();
                        foreach (TableEntry entry in catalog.GetItems())
                        {
                                if (!WriteInfo(entry.GetKind(), entry.GetLabel()))
                                {
                                        scope.Commit();
                                        return false;
                                }
                        }
                        scope.Commit();
                }
                return true;
        }

        /// <summary>
        /// Two overloads bind integer and text values with their own types, and the bool? writer
        /// turns its value into text first and uses the string overload. Parameters are named after
        /// the settings table's name and value columns.
        /// </summary>
        private bool BindSetting(System.Data.SQLite.SQLiteCommand command, string key, int? value)
        {
                command.Parameters.AddWithValue(settings.GetInfoColumn(SettingTable.SettingField.InfoName), key);
                command.Parameters.AddWithValue(settings.GetInfoColumn(SettingTable.SettingField.InfoValue), value);
                return true;
        }

        private bool BindSetting(System.Data.SQLite.SQLiteCommand command, string key, string value)
        {
                command.Parameters.AddWithValue(settings.GetInfoColumn(SettingTable.SettingField.InfoName), key);
                command.Parameters.AddWithValue(settings.GetInfoColumn(SettingTable.SettingField.InfoValue), value);
                return true;
        }

        /// <summary>
        /// An int? argument selects the int? overload of BindSetting. The command's transaction is
        /// whatever its caller assigned, as SaveSettings does. Success means one affected row.
        /// </summary>
        private bool WriteSetting(string key, int? value)
        {
                if (!BindSetting(CmdUpsertSetting(), key, value))
                {
                        return false;
                }
                return CmdUpsertSetting().ExecuteNonQuery() == 1;
        }

        /// <summary>
        /// true and false are written as the looked-up spellings that TryReadSetting(string, out
        /// bool) checks first for each value. null writes a NULL value, which that reader does not
        /// accept.
        /// </summary>
        private bool WriteSetting(string key, bool? value)
        {
                string text = null;
                if (value == true)
                {
                        text = CacheDecoder.LookupString(1405699136);
                }
                else if (value == false)
                {
                        text = CacheDecoder.LookupString(1405707109);
                }
                if (!BindSetting(CmdUpsertSetting(), key, text))
                {
                        return false;
                }
                return CmdUpsertSetting().ExecuteNonQuery() == 1;
        }

        /// <summary>
        /// Binds the five ColumnSpec fields. The position is stored as ToPositionString text rather
        /// than as two numbers, and GetColumnMap parses it back with ParsePosition.
        /// </summary>
        private bool BindColumnSpec(System.Data.SQLite.SQLiteCommand command, ColumnSpec spec)
        {
                command.Parameters.AddWithValue(columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbColName), spec.GetCellName());
                command.Parameters.AddWithValue(columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbColType), spec.GetCellType());
                command.Parameters.AddWithValue(columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.DbTableName), spec.GetCellTableName());
                command.Parameters.AddWithValue(columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.Name), spec.GetDisplayName());
                command.Parameters.AddWithValue(columnInfos.GetColumn(ColumnInfoTable.ColumnInfoField.Format), spec.ToPositionString());
                return true;
        }

        private bool WriteColumnSpec(ColumnSpec spec)
        {
                if (!BindColumnSpec(CmdUpsertColumnInfo(), spec))
                {
                        return false;
                }
                return CmdUpsertColumnInfo().ExecuteNonQuery() == 1;
        }

        /// <summary>
        /// Opens and commits a scope even for non-coordinate sources, for which no setting is
        /// written. The two digit counts use the keys GetPrecisionInfo reads. The results of the
        /// writes are not checked, so the method returns true.
        /// </summary>
        public bool SaveSettings(GDataSource source)
        {
                using (SqliteTransactionScope scope = GetObjectRef(null) as SqliteTransactionScope)
                {
                        CmdUpsertSetting().Transaction = scope.GetTransaction();
                        if (source.IsCoordinates())
                        {
                                WriteSetting(CacheDecoder.LookupString(1405741738), source.GetPrecision().GetPrimaryDigits());
                                WriteSetting(CacheDecoder.LookupString(1405743085), source.GetPrecision().GetSecondaryDigits());
                        }
                        scope.Commit();
                }
                return true;
        }

        /// <summary>
        /// Runs only for coordinate sources and writes only when source is a CacheableSource. The
        /// two keys are the ones SaveDataSource reads back into SetSelectionFlag and SetLoaded.
        /// </summary>
        public bool SaveSourceFlags(GDataSource source)
        {
                if (source.IsCoordinates())
                {
                        using (SqliteTransactionScope scope = GetObjectRef(null) as SqliteTransactionScope)
                        {
                                CmdUpsertSetting().Transaction = scope.GetTransaction();
                                CacheableSource cacheable = source as CacheableSource;
                                if (cacheable != null)
                                {
                                        WriteSetting(CacheDecoder.LookupString(1405743102), cacheable.GetSelectionFlag());
                                        WriteSetting(CacheDecoder.LookupString(1405743046), cacheable.IsLoaded());
                                }
                                scope.Commit();
                        }
                }
                return true;
        }

        /// <summary>
        /// Writes four cell entries, named from a looked-up prefix followed by 1 to 4, one per
        /// catalog.GetSettings() slot. Each entry takes the label as display name, the full pages
        /// as row and the extra pages as column, with no table name. The write results are not
        /// checked. GetColumnMap reads these slots back for coordinate stores.
        /// </summary>
        public bool SaveCellPositions(GDataSource source, AttributeCatalog catalog)
        {
                if (source.IsCoordinates())
                {
                        using (SqliteTransactionScope scope = GetObjectRef(null) as SqliteTransactionScope)
                        {
                                CmdUpsertColumnInfo().Transaction = scope.GetTransaction();
                                for (int i = 0; i < 4; i++)
                                {
                                        PageRange range = catalog.GetSettings()[i];
                                        ColumnSpec spec = new ColumnSpec();
                                        spec.SetCellName(CacheDecoder.LookupString(1405742704) + (i + 1).ToString());
                                        spec.SetCellType(CacheDecoder.LookupString(1405707109));
                                        spec.SetCellTableName(null);
                                        spec.SetDisplayName(range.GetLabel());
                                        spec.SetRow(range.GetFullPages());
                                        spec.SetColumn(range.GetExtraPages());
                                        WriteColumnSpec(spec);
                                }
                                scope.Commit();
                        }
                }
                return true;
        }

        /// <summary>
        /// Built once and shared by all instances through the static field. Each entry ties a
        /// DataType to the name its visibility row is stored under and to the source kinds it
        /// applies to. SaveVisibilities filters on the category, and ReadVisibilities looks entries
        /// up by name and takes the first match.
        /// </summary>
        private static DataTypeMap[] GetDataTypeMaps()
        {
                if (dataTypeMaps == null)
                {
                        dataTypeMaps = new DataTypeMap[]
                        {
                                new DataTypeMap(DataType.CompleteNum, CacheDecoder.LookupString(1405742656), DataTypeScope.All),
                                new DataTypeMap(DataType.NumPrefix, CacheDecoder.LookupString(1405742674), DataTypeScope.All),
                                new DataTypeMap(DataType.Num, CacheDecoder.LookupString(1405742498), DataTypeScope.All),
                                new DataTypeMap(DataType.X, CacheDecoder.LookupString(1405707203), DataTypeScope.Coords),
                                new DataTypeMap(DataType.Y, CacheDecoder.LookupString(1405699590), DataTypeScope.Coords),
                                new DataTypeMap(DataType.Z, CacheDecoder.LookupString(1405701194), DataTypeScope.Coords),
                                new DataTypeMap(DataType.X2, CacheDecoder.LookupString(1405699182), DataTypeScope.Coords),
                                new DataTypeMap(DataType.Y2, CacheDecoder.LookupString(1405699175), DataTypeScope.Coords),
                                new DataTypeMap(DataType.Z2, CacheDecoder.LookupString(1405740390), DataTypeScope.Coords),
                                new DataTypeMap(DataType.Type, CacheDecoder.LookupString(1405704876), DataTypeScope.Coords),
                                new DataTypeMap(DataType.Prec, CacheDecoder.LookupString(1405742516), DataTypeScope.Coords),
                                new DataTypeMap(DataType.Code, CacheDecoder.LookupString(1405742479), DataTypeScope.All),
                                new DataTypeMap(DataType.Note, CacheDecoder.LookupString(1405742466), DataTypeScope.All),
                                new DataTypeMap(DataType.Origin, CacheDecoder.LookupString(1405742485), DataTypeScope.Coords),
                                new DataTypeMap(DataType.Prec2, CacheDecoder.LookupString(1405742570), DataTypeScope.Coords),
                                new DataTypeMap(DataType.DateObserved, CacheDecoder.LookupString(1405742590), DataTypeScope.All),
                                new DataTypeMap(DataType.DateCreated, CacheDecoder.LookupString(1405742537), DataTypeScope.All),
                                new DataTypeMap(DataType.DateModified, CacheDecoder.LookupString(1405742555), DataTypeScope.All),
                                new DataTypeMap(DataType.HzAngle, CacheDecoder.LookupString(1405742374), DataTypeScope.Meas),
                                new DataTypeMap(DataType.ZAngle, CacheDecoder.LookupString(1405742388), DataTypeScope.Meas),
                                new DataTypeMap(DataType.Distance, CacheDecoder.LookupString(1405742345), DataTypeScope.Meas),
                                new DataTypeMap(DataType.HeightDifference, CacheDecoder.LookupString(1405742360), DataTypeScope.Meas),
                                new DataTypeMap(DataType.SignalHeight, CacheDecoder.LookupString(1405742439), DataTypeScope.Meas),
                                new DataTypeMap(DataType.B, CacheDecoder.LookupString(1405699377), DataTypeScope.Coords),
                                new DataTypeMap(DataType.L, CacheDecoder.LookupString(1405740205), DataTypeScope.Coords),
                                new DataTypeMap(DataType.H, CacheDecoder.LookupString(1405740197), DataTypeScope.Coords),
                                new DataTypeMap(DataType.OrthogonalRad, CacheDecoder.LookupString(1405742450), DataTypeScope.Meas),
                                new DataTypeMap(DataType.OrthogonalPerp, CacheDecoder.LookupString(1405742430), DataTypeScope.Meas),
                                new DataTypeMap(DataType.LevelBack, CacheDecoder.LookupString(1405742251), DataTypeScope.Meas),
                                new DataTypeMap(DataType.LevelFwd, CacheDecoder.LookupString(1405742267), DataTypeScope.Meas),
                                new DataTypeMap(DataType.LevelSide, CacheDecoder.LookupString(1405742218), DataTypeScope.Meas),
                                new DataTypeMap(DataType.CadastreNo, CacheDecoder.LookupString(1405742234), DataTypeScope.All),
                                new DataTypeMap(DataType.CadastreMNo, CacheDecoder.LookupString(1405742315), DataTypeScope.All),
                                new DataTypeMap(DataType.Zpmz, CacheDecoder.LookupString(1405742325), DataTypeScope.All),
                                new DataTypeMap(DataType.ZpmzM, CacheDecoder.LookupString(1405742280), DataTypeScope.All),
                                new DataTypeMap(DataType.CadastreName, CacheDecoder.LookupString(1405742300), DataTypeScope.All),
                                new DataTypeMap(DataType.ZpmzM, CacheDecoder.LookupString(1405742280), DataTypeScope.All),
                                new DataTypeMap(DataType.Info1, CacheDecoder.LookupString(1405742127), DataTypeScope.All),
                                new DataTypeMap(DataType.Info2, CacheDecoder.LookupString(1405742140), DataTypeScope.All),
                                new DataTypeMap(DataType.Info3, CacheDecoder.LookupString(1405742129), DataTypeScope.All),
                                new DataTypeMap(DataType.Info4, CacheDecoder.LookupString(1405742086), DataTypeScope.All)
                        };
                }
                return dataTypeMaps;
        }

        /// <summary>
        /// Attaches the command to scope's transaction, or to none when scope is null, and binds
        /// the name and a 1 or 0 flag.
        /// </summary>
        private bool BindVisibility(System.Data.SQLite.SQLiteCommand command, SqliteTransactionScope scope, DataTypeMap map, bool visible)
        {
                command.Transaction = scope?.GetTransaction();
                command.Parameters.AddWithValue(visibilities.GetVisibilityColumnName(VisibilityTable.VisibilityField.ColName), map.ColumnName);
                command.Parameters.AddWithValue(visibilities.GetVisibilityColumnName(VisibilityTable.VisibilityField.IsVisible), visible ? 1 : 0);
                return true;
        }

        /// <summary>
        /// The stored flag is the filter's answer for this map's type. Success means one affected
        /// row.
        /// </summary>
        private bool WriteVisibility(DataTypeFilter filter, DataTypeMap map, SqliteTransactionScope scope)
        {
                BindVisibility(CmdUpsertVisibility(), scope, map, filter.IsTypeAllowed(map.Type));
                return CmdUpsertVisibility().ExecuteNonQuery() == 1;
        }

        /// <summary>
        /// Only a DataTypeFilter descriptor is written; any other descriptor returns false. Maps
        /// that do not apply to the source are skipped. The loop stops at the first failed write,
        /// but the scope is still committed and true is returned.
        /// </summary>
        public bool SaveVisibilities(GDataSource source, ContentsDescriptor descriptor)
        {
                DataTypeFilter filter = descriptor as DataTypeFilter;
                if (filter == null)
                {
                        return false;
                }
                using (SqliteTransactionScope scope = GetObjectRef(null) as SqliteTransactionScope)
                {
                        foreach (DataTypeMap map in GetDataTypeMaps())
                        {
                                // A coordinates-only source writes only maps whose category
                                // carries the Coords bit, and a measurement source only maps with
                                // the Meas bit. A source that is neither writes every map.
                                if ((!source.IsCoordinatesOnly() || (map.Category & DataTypeScope.Coords) != 0) && (!source.IsMeasContents() || (map.Category & DataTypeScope.Meas) != 0) && !WriteVisibility(filter, map, scope))
                                {
                                        break;
                                }
                        }
                        scope.Commit();
                }
                return true;
        }

        /// <summary>
        /// Saves the visibilities described by the source's own contents descriptor.
        /// </summary>
        public bool SaveDefaultVisibilities(GDataSource source)
        {
                return SaveVisibilities(source, source.GetContentsDescriptor());
        }

        /// <summary>
        /// Starts from a new DataTypeFilter for the source's contents type, so types without a
        /// stored row keep that filter's defaults. Rows with a NULL flag or an unknown name are
        /// skipped, a stored 1 means visible and any other value hidden. Errors are logged and
        /// leave the filter as far as reading got.
        /// </summary>
        private void ReadVisibilities(GDataSource source)
        {
                source.SetContentsDescriptor(new DataTypeFilter(source.GetContentsType()));
                try
                {
                        using (SQLiteDataReader dataReader = CmdSelectVisibilities().ExecuteReader())
                        {
                                while (dataReader.Read())
                                {
                                        if (!dataReader.IsDBNull(1))
                                        {
                                                string typeName = dataReader.GetString(0);
                                                bool visible = dataReader.GetInt32(1) == 1;
                                                DataTypeMap map = GetDataTypeMaps().FirstOrDefault(d => d.ColumnName == typeName);
                                                if (map != null)
                                                {
                                                        source.GetContentsDescriptor().SetTypeFlag(map.Type, visible);
                                                }
                                        }
                                }
                                // After the stored rows are applied, CadastreMNo always takes the
                                // visibility of ZpmzM, whatever its own row said.
                                source.GetContentsDescriptor().SetTypeFlag(DataType.CadastreMNo, source.GetContentsDescriptor().IsTypeAllowed(DataType.ZpmzM));
                        }
                }
                catch (Exception ex)
                {
                        Logger.Log(CacheDecoder.LookupString(1405742107), ex, Logger.LogOptions.None);
                }
        }

        public bool TryRemoveSelection(GDataSource source, IDataSourceAccessor accessor)
        {
                return true;
        }

        /// <summary>
        /// Accepts only HiddenFilterDataSource sources and logs any other. It creates a new store
        /// file from the template for the source's contents type, opens it and copies the source's
        /// items through a search cursor in one transaction, and each copy receives a new id from
        /// this store. A cancelled handler or a failed write returns false before Commit. On
        /// success, the metadata is saved through TryApplyFilter.
        /// </summary>
        public bool TryTransform(GDataSource source, ViewContext view, Conversion.TransferMode mode)
        {
                ContentDocument document = view.GetLayout();
                HiddenFilterDataSource filtered = source as HiddenFilterDataSource;
                if (filtered == null)
                {
                        Logger.Log(CacheDecoder.LookupString(1405742159), source, null, Logger.LogOptions.None);
                        return false;
                }
                if (!TryExport(document.GetPath(), source.GetContentsType(), source))
                {
                        return false;
                }
                // OpenPath closes any connection this instance had before opening the new copy, so
                // the cached commands are rebuilt against the new file.
                OpenPath(document.GetPath());
                InitializeSchema();
                GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
                // When the layout's container has the SelectedOnly bit, the cursor skips
                // unselected items.
                if ((view.GetLayout().GetContainer() & ContentBox.SelectedOnly) != 0)
                {
                        cursor.SetSearchFlags(cursor.GetSearchFlags() | GDataSourceCursor.SearchFlags.SkipUnselected);
                }
                if (document.GetHandler() != null)
                {
                        document.GetHandler().SetCancellable(true);
                        document.GetHandler().SetCursor(cursor);
                }
                using (SqliteTransactionScope scope = GetObjectRef(null) as SqliteTransactionScope)
                {
                        while (cursor.SkipForward())
                        {
                                GDataObject item = cursor.GetCurrent().GetTypedItem();
                                // The id is replaced by the invalid id before writing, so WritePoint and
                                // WriteMeasData decide between insert and update from that value,
                                // not from the id the item had in the source.
                                item.SetStorageEngineId((GStorageEngineId)GStorageEngineId.InvalidStorageEngineId);
                                if (!TryWriteObject(item, scope))
                                {
                                        return false;
                                }
                                // In Move mode, CanSelect is called on the filtered source with
                                // the cursor and the item's new engine id from this store.
                                if (mode == Conversion.TransferMode.Move)
                                {
                                        filtered.CanSelect(cursor, item.GetEngineId());
                                }
                                if (document.GetHandler() != null)
                                {
                                        if (document.GetHandler().IsCancelled())
                                        {
                                                return false;
                                        }
                                        document.GetHandler().Step(cursor);
                                }
                        }
                        scope.Commit();
                        // Runs after Commit and outside this transaction, because TryApplyFilter
                        // opens scopes of its own. The descriptor comes from the layout's accessor
                        // when there is one.
                        TryApplyFilter(source, document?.GetAccessor()?.GetContents(), source.GetGeometryNames());
                }
                return true;
        }

        /// <summary>
        /// Writes only the selection flag of each item back to its row, bound by engine id, in one
        /// transaction. Coordinates-only sources update points and all others update measurements.
        /// The first update that does not affect exactly one row returns false before Commit.
        /// </summary>
        public bool TryInitialize(GDataSource source)
        {
                if (!IsConnected())
                {
                        return false;
                }
                using (SqliteTransactionScope scope = GetObjectRef(null) as SqliteTransactionScope)
                {
                        if (source.IsCoordinatesOnly())
                        {
                                CmdUpdatePointSelection().Transaction = scope.GetTransaction();
                                GDataSourceCursor cursor = new GDataSourceCursor(source, default(GDataSourceCursor.CursorTypes), null);
                                while (cursor.SkipForward())
                                {
                                        IFullPointRecord record = cursor.GetFullRecord();
                                        CmdUpdatePointSelection().Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.DbId), record.GetEngineId());
                                        CmdUpdatePointSelection().Parameters.AddWithValue(points.GetColumnName(PointTable.PointField.IsSelected), record.IsSelected ? 1 : 0);
                                        if (ExecuteSql(CmdUpdatePointSelection()) != 1)
                                        {
                                                return false;
                                        }
                                }
                        }
                        else
                        {
                                CmdUpdateMeasSelection().Transaction = scope.GetTransaction();
                                GDataSourceCursor cursor = new GDataSourceCursor(source, default(GDataSourceCursor.CursorTypes), null);
                                while (cursor.SkipForward())
                                {
                                        GMeasData measData = cursor.GetMeasData();
                                        CmdUpdateMeasSelection().Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.DbId), measData.GetEngineId());
                                        CmdUpdateMeasSelection().Parameters.AddWithValue(measurements.GetMeasColumnName(MeasTable.MeasField.IsSelected), measData.IsSelected ? 1 : 0);
                                        if (ExecuteSql(CmdUpdateMeasSelection()) != 1)
                                        {
                                                return false;
                                        }
                                }
                        }
                        scope.Commit();
                }
                return true;
        }

        public bool TryRefresh(GDataSource source)
        {
                return true;
        }

        /// <summary>
        /// Runs the removal statement built around the IsDeleted column of the table that fits the
        /// source. Its row count is not checked, and the method always returns true.
        /// </summary>
        public bool TryAttach(GDataSource source, IDataSourceAccessor accessor)
        {
                if (source.IsCoordinatesOnly())
                {
                        ExecuteSql(CmdDeleteRemovedPoints());
                }
                else
                {
                        ExecuteSql(CmdDeleteRemovedMeas());
                }
                return true;
        }

        /// <summary>
        /// Fails when the target cannot be created for writing; otherwise it copies the template
        /// that matches kind and returns the copy's result. kind is compared by equality, so only
        /// the four single kinds match, and anything else is logged and returns false.
        /// </summary>
        public bool TryExport(Zalsatra.Core.Io.GPathName path, GDataSource.DataContentsTypes kind, GDataSource source)
        {
                if (!PathUtil.CanCreateFile(path, FileHandle.AccessKind.Write))
                {
                        return false;
                }
                if (kind == GDataSource.DataContentsTypes.Coords)
                {
                        return PathUtil.CopyFile(GetCoordsTemplatePath(), path);
                }
                if (kind == GDataSource.DataContentsTypes.Polar)
                {
                        return PathUtil.CopyFile(GetPolarTemplatePath(), path);
                }
                if (kind == GDataSource.DataContentsTypes.Orthogonal)
                {
                        return PathUtil.CopyFile(GetOrthogonalTemplatePath(), path);
                }
                if (kind == GDataSource.DataContentsTypes.Levelling)
                {
                        return PathUtil.CopyFile(GetLevellingTemplatePath(), path);
                }
                Logger.Log(CacheDecoder.LookupString(1405744061), kind, null, Logger.LogOptions.None);
                return false;
        }

        /// <summary>
        /// Handler for TryReadDeleted. It marks each item deleted and passes it to the callback in
        /// context, and the callback's result is not used.
        /// </summary>
        private bool MarkDeleted(GDataObject item, ReadContext context)
        {
                if (item != null)
                {
                        item.SetDeleted(true);
                        context.GetCallback()(item);
                }
                return true;
        }

        /// <summary>
        /// Reads rows through the deleted-rows select of the table that fits the source: points for
        /// coordinates-only sources and measurements otherwise. No item is added to source; only
        /// the callback receives them.
        /// </summary>
        public override bool TryReadDeleted(GDataSource source, Func<GDataObject, bool> callback)
        {
                ReadContext context = new ReadContext();
                context.SetDataSource(source);
                context.SetCallback(callback);
                if (source.IsCoordinatesOnly())
                {
                        return ReadPoints(GetSelectDeletedPointsSql(), context, MarkDeleted);
                }
                return ReadMeasData(GetSelectDeletedMeasSql(), context, MarkDeleted);
        }

        /// <summary>
        /// Pairs an attribute kind with its stored info-table name and the store kinds it applies
        /// to. The instances live in attributeColumns.
        /// </summary>
        private sealed class AttributeColumn
        {
                public AttributeCatalog.AttributeKind Attribute;
                public string Name;
                public AttributeScope ValueKind;

                public AttributeColumn(AttributeCatalog.AttributeKind attribute, string name, AttributeScope valueKind)
                {
                        Attribute = attribute;
                        Name = name;
                        ValueKind = valueKind;
                }
        }

        /// <summary>
        /// Bits of a point row's PointFlags column: bit 1 is a geographic (B/L/H) position, as the
        /// reader decodes it.
        /// </summary>
        [Flags]
        private enum PointFlags
        {
                None = 0,
                Geographic = 1
        }

        /// <summary>
        /// Bits of a measurement row's PointTypeFlags column: bit 1 a station, bit 2 an orientation,
        /// as the reader decodes them.
        /// </summary>
        [Flags]
        private enum PointTypeFlags
        {
                None = 0,
                Station = 1,
                Orientation = 2
        }

        /// <summary>
        /// Bits of a measurement row's ObservationFlags column, in the order the reader decodes them
        /// (the sources give no values; writer and reader use these).
        /// </summary>
        [Flags]
        private enum ObservationFlags
        {
                None = 0,
                SlopeDistance = 1,
                ScaleNotCorrected = 2,
                Auxiliary = 4,
                IndexCorrected = 8,
                RefractionCorrected = 16,
                CurvatureCorrected = 32
        }

        private sealed partial class ColumnDef
        {
                /// <summary>
                /// Role of a column in the generated statements: Id columns (the row id) and the
                /// Sequence column are left out of the columns an update sets.
                /// </summary>
                [Flags]
                public enum ColumnKind
                {
                        None = 0,
                        Id = 1,
                        Sequence = 2
                }

                /// <summary>
                /// key is the field enum value. The tables sort Columns by it, and
                /// TableBase.FindColumn compares it as an integer.
                /// </summary>
                private readonly Enum key;
                private readonly string name;
                private readonly ColumnKind kind;

                public ColumnDef(Enum key, string name, ColumnKind kind = default)
                {
                        this.key = key;
                        this.name = name;
                        this.kind = kind;
                }

                public Enum GetKey()
                {
                        return key;
                }

                public string GetName()
                {
                        return name;
                }

                public ColumnKind GetKind()
                {
                        return kind;
                }
        }

        /// <summary>
        /// Ties a DataType to the name of its visibility row and to a DataTypeScope category that
        /// SaveVisibilities tests.
        /// </summary>
        private sealed class DataTypeMap
        {
                public DataType Type;
                public string ColumnName;
                public DataTypeScope Category;

                public DataTypeMap(DataType type, string columnName, DataTypeScope category)
                {
                        Type = type;
                        ColumnName = columnName;
                        Category = category;
                }
        }

        /// <summary>
        /// Descriptor of the table holding the cell entries written by SaveCellPositions.
        /// InitializeSchema runs CreateTableSql and UpgradeSql.
        /// </summary>
        private sealed class ColumnInfoTable : TableBase
        {
                public static string CreateTableSql = CacheDecoder.LookupString(1405739129);
                public static string UpgradeSql = CacheDecoder.LookupString(1405741011);

                public ColumnInfoTable()
                {
                        TableName = CacheDecoder.LookupString(1405739216);
                        // Sorting by key puts each column at the index of its ColumnInfoField
                        // value, which GetColumn and CmdSelectColumnInfo rely on.
                        Columns = new ColumnDef[]
                        {
                                new ColumnDef(ColumnInfoField.DbColName, CacheDecoder.LookupString(1405739068)),
                                new ColumnDef(ColumnInfoField.DbColType, CacheDecoder.LookupString(1405739022)),
                                new ColumnDef(ColumnInfoField.DbTableName, CacheDecoder.LookupString(1405739032)),
                                new ColumnDef(ColumnInfoField.Name, CacheDecoder.LookupString(1405705242)),
                                new ColumnDef(ColumnInfoField.Format, CacheDecoder.LookupString(1405739108))
                        }.OrderBy(c => c.GetKey()).ToArray();
                }

                /// <summary>
                /// Indexes directly by field value, which works because the constructor sorted
                /// Columns by the same enum.
                /// </summary>
                public string GetColumn(ColumnInfoField field)
                {
                        return Columns[(int)field].GetName();
                }

                public enum ColumnInfoField : int
                {
                        DbColName = 0,
                        DbColType = 1,
                        DbTableName = 2,
                        Name = 3,
                        Format = 4,
                }
        }

        private sealed partial class GeometryEntry
        {
                /// <summary>
                /// Kind of a geometry column; the store keeps one geometry of no special kind.
                /// </summary>
                public enum GeometryKind
                {
                        None
                }

                public GeometryKind Kind;
                public string Name3;
                public AttributeScope Flags;

                public GeometryEntry(GeometryKind kind, string name, AttributeScope flags)
                {
                        Kind = kind;
                        Name3 = name;
                        Flags = flags;
                }
        }

        /// <summary>
        /// Carries the target data source and, for reads of deleted rows, the callback through
        /// ReadPoints and ReadMeasData to their handler. The callback stays null for ordinary
        /// loads.
        /// </summary>
        private sealed class ReadContext
        {
                private GDataSource dataSource;
                private Func<GDataObject, bool> callback;

                public GDataSource GetDataSource()
                {
                        return dataSource;
                }

                public void SetDataSource(GDataSource value)
                {
                        dataSource = value;
                }

                public Func<GDataObject, bool> GetCallback()
                {
                        return callback;
                }

                public void SetCallback(Func<GDataObject, bool> value)
                {
                        callback = value;
                }
        }

        /// <summary>
        /// Descriptor of the settings table, with a key column and a value column, written through
        /// CmdUpsertSetting.
        /// </summary>
        private sealed class SettingTable : TableBase
        {
                public SettingTable()
                {
                        TableName = CacheDecoder.LookupString(1405740870);
                        // The key column uses the same looked-up name as InfoTable's name column
                        // and ColumnInfoTable's Name column.
                        Columns = new ColumnDef[]
                        {
                                new ColumnDef(SettingField.InfoName, CacheDecoder.LookupString(1405705242)),
                                new ColumnDef(SettingField.InfoValue, CacheDecoder.LookupString(1405740717))
                        }.OrderBy(c => c.GetKey()).ToArray();
                }

                public string GetInfoColumn(SettingField field)
                {
                        return Columns[(int)field].GetName();
                }

                public enum SettingField : int
                {
                        InfoName = 0,
                        InfoValue = 1,
                }
        }

        /// <summary>
        /// Descriptor of the points table, with one column per PointField. DbId is marked Id, so
        /// inserts and updates leave it out of their column lists.
        /// </summary>
        private sealed class PointTable : TableBase
        {
                public PointTable()
                {
                        TableName = CacheDecoder.LookupString(1405740343);
                        // The array is sorted by PointField after construction, so the listing
                        // order here does not matter. Each field must appear exactly once and the
                        // values must run from 0 to 31 without gaps, because Columns[(int)field]
                        // is used directly.
                        Columns = new ColumnDef[]
                        {
                                new ColumnDef(PointField.DbId, CacheDecoder.LookupString(1405740685), ColumnDef.ColumnKind.Id),
                                new ColumnDef(PointField.PntId, CacheDecoder.LookupString(1405740768)),
                                new ColumnDef(PointField.DateObserved, CacheDecoder.LookupString(1405740788)),
                                new ColumnDef(PointField.DateCreated, CacheDecoder.LookupString(1405740736)),
                                new ColumnDef(PointField.DateModified, CacheDecoder.LookupString(1405740755)),
                                new ColumnDef(PointField.Code, CacheDecoder.LookupString(1405705208)),
                                new ColumnDef(PointField.Note, CacheDecoder.LookupString(1405740607)),
                                new ColumnDef(PointField.IsDeleted, CacheDecoder.LookupString(1405740594)),
                                new ColumnDef(PointField.IsSelected, CacheDecoder.LookupString(1405740547)),
                                new ColumnDef(PointField.IsLocked, CacheDecoder.LookupString(1405740292)),
                                new ColumnDef(PointField.ItemFlags, CacheDecoder.LookupString(1405740642)),
                                new ColumnDef(PointField.PointFlags, CacheDecoder.LookupString(1405740308)),
                                new ColumnDef(PointField.Type, CacheDecoder.LookupString(1405699504)),
                                new ColumnDef(PointField.X, CacheDecoder.LookupString(1405707203)),
                                new ColumnDef(PointField.Y, CacheDecoder.LookupString(1405699590)),
                                new ColumnDef(PointField.Z, CacheDecoder.LookupString(1405701194)),
                                new ColumnDef(PointField.Prec, CacheDecoder.LookupString(1405699614)),
                                new ColumnDef(PointField.Origin, CacheDecoder.LookupString(1405689341)),
                                new ColumnDef(PointField.X2, CacheDecoder.LookupString(1405699182)),
                                new ColumnDef(PointField.Y2, CacheDecoder.LookupString(1405699175)),
                                new ColumnDef(PointField.Z2, CacheDecoder.LookupString(1405740390)),
                                new ColumnDef(PointField.Prec2, CacheDecoder.LookupString(1405699192)),
                                new ColumnDef(PointField.Origin2, CacheDecoder.LookupString(1405740415)),
                                new ColumnDef(PointField.KATUZE_MER, CacheDecoder.LookupString(1405740365)),
                                new ColumnDef(PointField.ZpmzNumber, CacheDecoder.LookupString(1405740382)),
                                new ColumnDef(PointField.B, CacheDecoder.LookupString(1405699377)),
                                new ColumnDef(PointField.L, CacheDecoder.LookupString(1405740205)),
                                new ColumnDef(PointField.H, CacheDecoder.LookupString(1405740197)),
                                new ColumnDef(PointField.Extra1, CacheDecoder.LookupString(1405740221)),
                                new ColumnDef(PointField.Extra2, CacheDecoder.LookupString(1405740211)),
                                new ColumnDef(PointField.Extra3, CacheDecoder.LookupString(1405740161)),
                                new ColumnDef(PointField.Extra4, CacheDecoder.LookupString(1405740183))
                        }.OrderBy(c => c.GetKey()).ToArray();
                }

                /// <summary>
                /// The reader column index equals the field value because GetSelectPointsSql lists
                /// Columns in sorted order, starting at index 0.
                /// </summary>
                public int GetColumnIndex(PointField field)
                {
                        return (int)field;
                }

                public string GetColumnName(PointField field)
                {
                        return Columns[(int)field].GetName();
                }

                public enum PointField : int
                {
                        DbId = 0,
                        PntId = 1,
                        DateObserved = 2,
                        DateCreated = 3,
                        DateModified = 4,
                        Code = 5,
                        Note = 6,
                        IsDeleted = 7,
                        IsSelected = 8,
                        IsLocked = 9,
                        ItemFlags = 10,
                        PointFlags = 11,
                        Type = 12,
                        X = 13,
                        Y = 14,
                        Z = 15,
                        Prec = 16,
                        Origin = 17,
                        X2 = 18,
                        Y2 = 19,
                        Z2 = 20,
                        Prec2 = 21,
                        Origin2 = 22,
                        KATUZE_MER = 23,
                        ZpmzNumber = 24,
                        B = 25,
                        L = 26,
                        H = 27,
                        Extra1 = 28,
                        Extra2 = 29,
                        Extra3 = 30,
                        Extra4 = 31,
                }
        }

        /// <summary>
        /// Base class for the table descriptors: a table name and a ColumnDef array that each
        /// subclass fills in its constructor.
        /// </summary>
        private class TableBase
        {
                public string TableName;
                public ColumnDef[] Columns;

                /// <summary>
                /// Compares keys by their integer values, not by enum type. When nothing matches,
                /// First throws InvalidOperationException.
                /// </summary>
                public ColumnDef FindColumn(Enum key)
                {
                        return Columns.First(c => Convert.ToInt32(c.GetKey()) == Convert.ToInt32(key));
                }

                /// <summary>
                /// Used by the active and deleted selects to get the IsDeleted and SeqId column
                /// names.
                /// </summary>
                public string GetColumnNameOf(Enum key)
                {
                        return FindColumn(key).GetName();
                }
        }

        /// <summary>
        /// Wraps one SQLiteTransaction handed out by GetObjectRef. Writers get it through
        /// GetTransaction and assign it to their cached commands.
        /// </summary>
        internal sealed class SqliteTransactionScope : TransactionScopeBase, IScope, IDisposable
        {
                /// <summary>
                /// Set by GetObjectRef right after construction, and null only before that.
                /// </summary>
                private SQLiteTransaction transaction;

                public SqliteTransactionScope(IFileLocator locator) : base(locator)
                {
                }

                public SQLiteTransaction GetTransaction()
                {
                        return transaction;
                }

                public void SetTransaction(SQLiteTransaction value)
                {
                        transaction = value;
                }

                /// <summary>
                /// Commits the transaction. Every writer calls it as its
                /// last step inside the using block, so an early return skips the commit and the
                /// work is rolled back on Dispose.
                /// </summary>
                public bool Commit()
                {
                        GetTransaction().Commit();
                        return true;
                }

                /// <summary>
                /// Disposing releases the transaction and then raises DataSourceContentsChanged
                /// when GetSource() is set. The event fires whether or not the transaction was committed.
                /// </summary>
                public void Dispose()
                {
                        transaction?.Dispose();
                        if (GetSource() != null)
                        {
                                EventBus.Raise(NotificationKind.DataSourceContentsChanged, GetSource());
                        }
                }
        }

        /// <summary>
        /// Descriptor of the info table, holding name and value pairs that WriteInfo writes and
        /// GetColumnMap reads.
        /// </summary>
        private sealed class InfoTable : TableBase
        {
                public InfoTable()
                {
                        TableName = CacheDecoder.LookupString(1405740678);
                        Columns = new ColumnDef[]
                        {
                                new ColumnDef(InfoField.InfoName, CacheDecoder.LookupString(1405705242)),
                                new ColumnDef(InfoField.InfoValue, CacheDecoder.LookupString(1405740717))
                        }.OrderBy(c => c.GetKey()).ToArray();
                }

                public string GetInfoColumnName(InfoField field)
                {
                        return Columns[(int)field].GetName();
                }

                public enum InfoField : int
                {
                        InfoName = 0,
                        InfoValue = 1,
                }
        }

        /// <summary>
        /// Descriptor of a table with an id column and a name column. The id column shares its
        /// looked-up name with the DbId columns of the points and measurement tables.
        /// </summary>
        private sealed class GeometryTable : TableBase
        {
                public GeometryTable()
                {
                        TableName = CacheDecoder.LookupString(1405740705);
                        Columns = new ColumnDef[]
                        {
                                new ColumnDef(GeometryField.GeometryId, CacheDecoder.LookupString(1405740685)),
                                new ColumnDef(GeometryField.GeometryName, CacheDecoder.LookupString(1405705242))
                        }.OrderBy(c => c.GetKey()).ToArray();
                }

                public string GetGeometryColumn(GeometryField field)
                {
                        return Columns[(int)field].GetName();
                }

                public enum GeometryField : int
                {
                        GeometryId = 0,
                        GeometryName = 1,
                }
        }

        /// <summary>
        /// Descriptor of the measurement table. DbId is the Id column and SeqId the Sequence
        /// column; the update leaves out both, the insert only DbId.
        /// </summary>
        private sealed class MeasTable : TableBase
        {
                public MeasTable()
                {
                        TableName = CacheDecoder.LookupString(1405740693);
                        // The listing order differs from the key order: PointTypeFlags (12) is
                        // listed before ObservationFlags (11), and the OrderBy after the array
                        // puts them at indexes 11 and 12, as GetMeasColumnIndex expects.
                        Columns = new ColumnDef[]
                        {
                                new ColumnDef(MeasField.DbId, CacheDecoder.LookupString(1405740685), ColumnDef.ColumnKind.Id),
                                new ColumnDef(MeasField.PntId, CacheDecoder.LookupString(1405740768)),
                                new ColumnDef(MeasField.DateObserved, CacheDecoder.LookupString(1405740788)),
                                new ColumnDef(MeasField.DateCreated, CacheDecoder.LookupString(1405740736)),
                                new ColumnDef(MeasField.DateModified, CacheDecoder.LookupString(1405740755)),
                                new ColumnDef(MeasField.Code, CacheDecoder.LookupString(1405705208)),
                                new ColumnDef(MeasField.Note, CacheDecoder.LookupString(1405740607)),
                                new ColumnDef(MeasField.IsDeleted, CacheDecoder.LookupString(1405740594)),
                                new ColumnDef(MeasField.IsSelected, CacheDecoder.LookupString(1405740547)),
                                new ColumnDef(MeasField.SeqId, CacheDecoder.LookupString(1405740653), ColumnDef.ColumnKind.Sequence),
                                new ColumnDef(MeasField.ItemFlags, CacheDecoder.LookupString(1405740642)),
                                new ColumnDef(MeasField.PointTypeFlags, CacheDecoder.LookupString(1405740659)),
                                new ColumnDef(MeasField.ObservationFlags, CacheDecoder.LookupString(1405740633)),
                                new ColumnDef(MeasField.Hz, CacheDecoder.LookupString(1405740457)),
                                new ColumnDef(MeasField.Vert, CacheDecoder.LookupString(1405740472)),
                                new ColumnDef(MeasField.Dist, CacheDecoder.LookupString(1405740425)),
                                new ColumnDef(MeasField.Dh, CacheDecoder.LookupString(1405703094)),
                                new ColumnDef(MeasField.Signal, CacheDecoder.LookupString(1405740440)),
                                new ColumnDef(MeasField.Ortho_Rad, CacheDecoder.LookupString(1405740516)),
                                new ColumnDef(MeasField.Ortho_Perp, CacheDecoder.LookupString(1405740532)),
                                new ColumnDef(MeasField.Lvl_Back, CacheDecoder.LookupString(1405740485)),
                                new ColumnDef(MeasField.Lvl_Forward, CacheDecoder.LookupString(1405740502)),
                                new ColumnDef(MeasField.Lvl_Side, CacheDecoder.LookupString(1405740326))
                        }.OrderBy(c => c.GetKey()).ToArray();
                }

                /// <summary>
                /// Same direct mapping as PointTable.GetColumnIndex, relying on GetSelectMeasSql
                /// listing Columns in sorted order.
                /// </summary>
                public int GetMeasColumnIndex(MeasField field)
                {
                        return (int)field;
                }

                public string GetMeasColumnName(MeasField field)
                {
                        return Columns[(int)field].GetName();
                }

                public enum MeasField : int
                {
                        DbId = 0,
                        PntId = 1,
                        DateObserved = 2,
                        DateCreated = 3,
                        DateModified = 4,
                        Code = 5,
                        Note = 6,
                        IsDeleted = 7,
                        IsSelected = 8,
                        SeqId = 9,
                        ItemFlags = 10,
                        ObservationFlags = 11,
                        PointTypeFlags = 12,
                        Hz = 13,
                        Vert = 14,
                        Dist = 15,
                        Dh = 16,
                        Signal = 17,
                        Ortho_Rad = 18,
                        Ortho_Perp = 19,
                        Lvl_Back = 20,
                        Lvl_Forward = 21,
                        Lvl_Side = 22,
                }
        }

        /// <summary>
        /// Carries one cell entry between the catalog and the column-info table. Row and column are
        /// stored together as the text from ToPositionString.
        /// </summary>
        public sealed class ColumnSpec
        {
                private string cellName;
                private string cellType;
                private string cellTableName;
                private string displayName;
                private int row;
                private int column;

                public string GetCellName()
                {
                        return cellName;
                }

                public void SetCellName(string value)
                {
                        cellName = value;
                }

                public string GetCellType()
                {
                        return cellType;
                }

                public void SetCellType(string value)
                {
                        cellType = value;
                }

                public string GetCellTableName()
                {
                        return cellTableName;
                }

                public void SetCellTableName(string value)
                {
                        cellTableName = value;
                }

                public string GetDisplayName()
                {
                        return displayName;
                }

                public void SetDisplayName(string value)
                {
                        displayName = value;
                }

                public int GetRow()
                {
                        return row;
                }

                public void SetRow(int value)
                {
                        row = value;
                }

                public int GetColumn()
                {
                        return column;
                }

                public void SetColumn(int value)
                {
                        column = value;
                }

                /// <summary>
                /// Formats row and column with a looked-up format string. GetColumnMap reads the
                /// result back with ParsePosition, which splits it on '.'.
                /// </summary>
                public string ToPositionString()
                {
                        return string.Format(CacheDecoder.LookupString(1405739243), GetRow(), GetColumn());
                }
        }

        /// <summary>
        /// Descriptor of the visibility table: a name column compared with DataTypeMap.ColumnName
        /// and a 1 or 0 visibility flag.
        /// </summary>
        private sealed class VisibilityTable : TableBase
        {
                public VisibilityTable()
                {
                        TableName = CacheDecoder.LookupString(1405739257);
                        Columns = new ColumnDef[]
                        {
                                new ColumnDef(VisibilityField.ColName, CacheDecoder.LookupString(1405685034)),
                                new ColumnDef(VisibilityField.IsVisible, CacheDecoder.LookupString(1405739207))
                        }.OrderBy(c => c.GetKey()).ToArray();
                }

                /// <summary>
                /// The field value doubles as the reader index, matching CmdSelectVisibilities,
                /// which lists the name first and the flag second.
                /// </summary>
                public int GetVisibilityIndex(VisibilityField field)
                {
                        return (int)field;
                }

                public string GetVisibilityColumnName(VisibilityField field)
                {
                        return Columns[(int)field].GetName();
                }

                public enum VisibilityField : int
                {
                        ColName = 0,
                        IsVisible = 1,
                }
        }
}
