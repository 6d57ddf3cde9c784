/*
 * Edits the metadata of one data source: its name, descriptive attributes, two geometry names, a
 * comment, four page ranges, two precision digit counts and a selection flag. SetDataSource stores
 * the source, puts it in source slot 0 and fills every field through LoadAll, which calls the
 * per-section loaders. CommitInputs writes the fields back into the source's attribute catalog,
 * precision object and flag, and OnApply then refreshes the source and asks for a reload. The
 * Reload button fills the fields again from slot 0. CommitInputs reads through the stored source,
 * so a non-null source must have been set first.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views {

    /// <summary>
    /// Interaction logic for DataSourceEditor2.xaml
    /// </summary>
    public sealed partial class DataSourceEditor2 : SourceEditorBase {
        /// <summary>
        /// Set only by SetDataSource, which also stores it as source slot 0; it may be null after
        /// activation.
        /// </summary>
        private GDataSource g_DataSource;

        /// <summary>
        /// Static binding set shared by all instances; ApplyButtonId is used as a check box by
        /// LoadSpatialInfo and CommitInputs.
        /// </summary>
        static readonly BindingSet g_items = new BindingSet (new CommandDescriptor[] {
            new CommandDescriptor (SourceEditorIds.NameId, ResourceStrings6.NameHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.DescriptionId, ResourceStrings6.DescriptionHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.JobId, ResourceStrings6.JobHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.LocalityId, ResourceStrings6.LocalityHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.CoordinateSystemId, ResourceStrings6.CoordinateSystemHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.HeightSystemId, ResourceStrings6.HeightSystemHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.PrimaryGeometryId, ResourceStrings6.PrimaryGeometryHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.SecondaryGeometryId, ResourceStrings6.SecondaryGeometryHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.CommentId, ResourceStrings6.CommentHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.PrimaryDigitsId, ResourceStrings6.PrimaryDigitsHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.SecondaryDigitsId, ResourceStrings6.SecondaryDigitsHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.ApplyButtonId, ResourceStrings6.ApplyHint (), ToolTipHelper.BindingMode.None),
            new CommandDescriptor (SourceEditorIds.ReloadButtonId, ResourceStrings6.ReloadHint (), ToolTipHelper.BindingMode.None)
        });

        /// <summary>
        /// Looked up once per instance and returned by GetToolName and GetDefaultAlias.
        /// </summary>
        private readonly string c_aliasMini = CacheDecoder.LookupString (1405750513);
        private readonly string c_defAlias = CacheDecoder.LookupString (1405771086);

        public DataSourceEditor2 () {
            InitializeComponent ();
            // Binds RootGroup to list-class sources in Selected mode before any source is set.
            BindSource (SourceEditorIds.RootGroup, GDataSource.DataContentsTypes.ListClass, ExportSourceInfo.BindingMode.Selected);
        }

        /// <summary>
        /// Chains to the default constructor so the binding exists before SetDataSource fills the
        /// fields.
        /// </summary>
        public DataSourceEditor2 (GDataSource dataSource) : this () {
            SetDataSource (dataSource);
        }

        public override string GetToolName () {
            return c_aliasMini;
        }

        public override string GetDefaultAlias () {
            return c_defAlias;
        }

        public override bool HandleActivate (int mode) {
            // Replaces the current source with the default coordinate source; if that lookup
            // yields null, SetDataSource stores null and loads no fields.
            SetDataSource (AppHelpers.FindDefaultSource (GDataSource.DataContentsTypes.Coords));
            return true;
        }

        public override BindingSet GetInputBindings () {
            return g_items;
        }

        private GDataSource GetDataSource () {
            return g_DataSource;
        }

        /// <summary>
        /// Stores the source and updates slot 0 even for null, so slot 0 and the stored field
        /// always match; fields are loaded only for a non-null source.
        /// </summary>
        void SetDataSource (GDataSource dataSource) {
            g_DataSource = dataSource;
            GetSources ().SetSource (0, dataSource);
            if (g_DataSource != null) {
                // Without precision info from the engine, both digit fields become read-only and
                // show the not-available text.
                if (g_DataSource.GetEngine ().GetPrecisionInfo () == null) {
                    SetReadOnly (SourceEditorIds.PrimaryDigitsId, Strings.NotAvailable ());
                    SetReadOnly (SourceEditorIds.SecondaryDigitsId, Strings.NotAvailable ());
                }
                // The path is set before LoadAll. LoadAll then puts only the file name into
                // the same name field.
                SetPath (SourceEditorIds.NameId, g_DataSource.GetPath ());
                LoadAll (g_DataSource);
            }
        }

        /// <summary>
        /// Null or empty values leave the field's existing text, so loading a source with a missing
        /// attribute keeps whatever text the field already had.
        /// </summary>
        public void SetOptionalValue (ControlBinding binding, string value) {
            if (!string.IsNullOrEmpty (value)) {
                SetText (binding, value);
            }
        }

        /// <summary>
        /// Fills the text attributes, then the four page ranges; a null catalog changes nothing.
        /// </summary>
        public void LoadMetadata (AttributeCatalog catalog) {
            if (catalog != null) {
                SetOptionalValue (SourceEditorIds.DescriptionId, catalog [AttributeCatalog.AttributeKind.Description]);
                SetOptionalValue (SourceEditorIds.JobId, catalog [AttributeCatalog.AttributeKind.Job]);
                SetOptionalValue (SourceEditorIds.LocalityId, catalog [AttributeCatalog.AttributeKind.Locality]);
                SetOptionalValue (SourceEditorIds.CoordinateSystemId, catalog [AttributeCatalog.AttributeKind.CoordinateSystem]);
                SetOptionalValue (SourceEditorIds.HeightSystemId, catalog [AttributeCatalog.AttributeKind.HeightSystem]);
                SetOptionalValue (SourceEditorIds.PrimaryGeometryId, catalog [AttributeCatalog.AttributeKind.PrimaryGeometryName]);
                SetOptionalValue (SourceEditorIds.SecondaryGeometryId, catalog [AttributeCatalog.AttributeKind.SecondaryGeometryName]);
                SetOptionalValue (SourceEditorIds.CommentId, catalog [AttributeCatalog.AttributeKind.Comment]);

                // Range i uses control group RangeGroup + i, that is groups 10 to 13, with Edit1
                // for the label, Edit2 for full pages and Edit3 for extra pages; a null range
                // leaves its three fields untouched.
                for (int i = 0; i < 4; i++) {
                    PageRange range = catalog.GetSettings () [i];

                    if (range != null) {
                        ControlGroup group = new ControlGroup (SourceEditorIds.RangeGroup.GetValue () + i);
                        SetText (new ControlBinding (group, ControlKind.Edit1), range.GetLabel ());
                        SetText (new ControlBinding (group, ControlKind.Edit2), range.GetFullPages ().ToString ());
                        SetText (new ControlBinding (group, ControlKind.Edit3), range.GetExtraPages ().ToString ());
                    }
                }
            }
        }

        public void LoadPrecision (PrecisionInfo precisionInfo) {
            if (precisionInfo != null) {
                // A digit count without a value shows as an empty field, which CommitInputs turns
                // back into null.
                SetText (SourceEditorIds.PrimaryDigitsId, !precisionInfo.GetPrimaryDigits ().HasValue ? string.Empty : precisionInfo.GetPrimaryDigits ().ToString ());
                SetText (SourceEditorIds.SecondaryDigitsId, !precisionInfo.GetSecondaryDigits ().HasValue ? string.Empty : precisionInfo.GetSecondaryDigits ().ToString ());
            }
        }

        /// <summary>
        /// Only a cacheable source has a selection flag; for other sources, or null, the check box
        /// keeps its state.
        /// </summary>
        public void LoadSpatialInfo (CacheableSource source) {
            if (source != null) {
                SetChecked (SourceEditorIds.ApplyButtonId, source.GetSelectionFlag ());
            }
        }

        /// <summary>
        /// Fills the name field with the file name, then the catalog, precision and flag; the
        /// source must be non-null.
        /// </summary>
        public void LoadAll (GDataSource dataSource) {
            SetOptionalValue (SourceEditorIds.NameId, dataSource.GetPath ().GetFileName ());
            LoadMetadata (dataSource.GetGeometryNames ());
            LoadPrecision (dataSource.GetPrecision ());
            LoadSpatialInfo ((object) dataSource as CacheableSource);
        }

        internal override void HandleCommand (BuildNode node) {
            if (node.GetKey() == EventKind.Init) {
                // Init raises Update so the view's update handling runs once at start.
                RaiseEvent ((BuildNode) EventKind.Update);
            }
            // Reload reads slot 0, which SetDataSource keeps equal to the stored source, and does
            // nothing when that slot is empty.
            if (node.GetKey() == EventKind.Click && node.GetSource () == SourceEditorIds.ReloadButtonId && GetSources () [0] != null) {
                LoadAll (GetSources () [0]);
            }
        }

        /// <summary>
        /// Writes every field back into the stored source and returns false only when a non-empty
        /// digit field fails to parse as an integer; anything written before that point stays
        /// written.
        /// </summary>
        internal override bool CommitInputs (BuildNode node) {
            GetDataSource ().GetGeometryNames () [AttributeCatalog.AttributeKind.Description] = GetText (SourceEditorIds.DescriptionId);
            GetDataSource ().GetGeometryNames () [AttributeCatalog.AttributeKind.Job] = GetText (SourceEditorIds.JobId);
            GetDataSource ().GetGeometryNames () [AttributeCatalog.AttributeKind.Locality] = GetText (SourceEditorIds.LocalityId);
            GetDataSource ().GetGeometryNames () [AttributeCatalog.AttributeKind.CoordinateSystem] = GetText (SourceEditorIds.CoordinateSystemId);
            GetDataSource ().GetGeometryNames () [AttributeCatalog.AttributeKind.HeightSystem] = GetText (SourceEditorIds.HeightSystemId);
            // The geometry names go through SetGeometryName with indexes 0 and 1 instead of the
            // catalog indexer used for the other attributes.
            GetDataSource ().SetGeometryName (0, GetText (SourceEditorIds.PrimaryGeometryId));
            GetDataSource ().SetGeometryName (1, GetText (SourceEditorIds.SecondaryGeometryId));
            GetDataSource ().GetGeometryNames () [AttributeCatalog.AttributeKind.Comment] = GetText (SourceEditorIds.CommentId);

            // Writes all four ranges back into the same groups 10 to 13, so all four range entries
            // must exist; a page count that does not parse as an integer is stored as 0, so "abc"
            // becomes 0.
            for (int i = 0; i < 4; i++) {
                PageRange range = GetDataSource ().GetGeometryNames ().GetSettings () [i];
                ControlGroup group = new ControlGroup (SourceEditorIds.RangeGroup.GetValue () + i);
                range.SetLabel (GetText (new ControlBinding (group, ControlKind.Edit1)));
                int fullPages;
                if (GetValue (new ControlBinding (group, ControlKind.Edit2), out fullPages, ValueFormatter.ParseOptions.Integer)) {
                    range.SetFullPages (fullPages);
                } else {
                    range.SetFullPages (0);
                }
                int extraPages;
                if (GetValue (new ControlBinding (group, ControlKind.Edit3), out extraPages, ValueFormatter.ParseOptions.Integer)) {
                    range.SetExtraPages (extraPages);
                } else {
                    range.SetExtraPages (0);
                }
            }

            // An empty field means no precision and stores null; otherwise the parsed count is
            // checked by CheckRange against 0 up to the decimal places configured for X (primary)
            // or Z (secondary).
            if (IsFieldEmpty (SourceEditorIds.PrimaryDigitsId)) {
                GetDataSource ().GetPrecision ().SetPrimaryDigits (null);
            } else {
                int digits;
                if (GetValue (SourceEditorIds.PrimaryDigitsId, out digits, ValueFormatter.ParseOptions.Integer)) {
                    GetDataSource ().GetPrecision ().SetPrimaryDigits (GetFormatter ().CheckRange (digits, 0, AppHost.GetFormatSettings () [DataType.X].GetDecimalPlaces ()));
                } else {
                    return false;
                }
            }

            if (IsFieldEmpty (SourceEditorIds.SecondaryDigitsId)) {
                GetDataSource ().GetPrecision ().SetSecondaryDigits (null);
            } else {
                int digits;
                if (GetValue (SourceEditorIds.SecondaryDigitsId, out digits, ValueFormatter.ParseOptions.Integer)) {
                    GetDataSource ().GetPrecision ().SetSecondaryDigits (GetFormatter ().CheckRange (digits, 0, AppHost.GetFormatSettings () [DataType.Z].GetDecimalPlaces ()));
                } else {
                    return false;
                }
            }

            // The selection flag is written only when the source is cacheable, matching
            // LoadSpatialInfo.
            CacheableSource source = (object) GetDataSource () as CacheableSource;

            if (source != null) {
                source.SetSelectionFlag (IsChecked (SourceEditorIds.ApplyButtonId));
            }
            return true;
        }

        internal override ResultCode OnApply (BuildNode node) {
            // Refreshes the source after committing and returns Reload to the caller.
            GetDataSource ().Refresh ();
            return ResultCode.Reload;
        }

        /// <summary>
        /// RangeGroup is only a base value; the four range groups, 10 to 13, are built from it in
        /// the load and commit loops instead of being declared here.
        /// </summary>
        private sealed class SourceEditorIds : KeyHolderBase {
            internal static readonly ControlGroup RootGroup = new ControlGroup (0);
            internal static readonly ControlGroup ValuesGroup = new ControlGroup (1);
            internal static readonly ControlGroup CommentGroup = new ControlGroup (2);
            internal static readonly ControlGroup PrecisionGroup = new ControlGroup (3);
            internal static readonly ControlGroup ButtonGroup = new ControlGroup (4);
            internal static readonly ControlGroup RangeGroup = new ControlGroup (10);
            internal static readonly ControlBinding NameId = new ControlBinding (ValuesGroup, ControlKind.Edit1);
            internal static readonly ControlBinding DescriptionId = new ControlBinding (ValuesGroup, ControlKind.Edit2);
            internal static readonly ControlBinding JobId = new ControlBinding (ValuesGroup, ControlKind.Edit3);
            internal static readonly ControlBinding LocalityId = new ControlBinding (ValuesGroup, ControlKind.Edit4);
            internal static readonly ControlBinding CoordinateSystemId = new ControlBinding (ValuesGroup, ControlKind.Edit5);
            internal static readonly ControlBinding HeightSystemId = new ControlBinding (ValuesGroup, ControlKind.Edit6);
            internal static readonly ControlBinding PrimaryGeometryId = new ControlBinding (ValuesGroup, ControlKind.Edit7);
            internal static readonly ControlBinding SecondaryGeometryId = new ControlBinding (ValuesGroup, ControlKind.Edit8);
            internal static readonly ControlBinding CommentId = new ControlBinding (CommentGroup, ControlKind.Edit1);
            internal static readonly ControlBinding PrimaryDigitsId = new ControlBinding (PrecisionGroup, ControlKind.Edit1);
            internal static readonly ControlBinding SecondaryDigitsId = new ControlBinding (PrecisionGroup, ControlKind.Edit2);
            internal static readonly ControlBinding ApplyButtonId = new ControlBinding (ButtonGroup, ControlKind.Button1);
            internal static readonly ControlBinding ReloadButtonId = new ControlBinding (RootGroup, ControlKind.BtnOverwrite);
        }
    }
}
