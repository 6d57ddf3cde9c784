/*
 * Dialog page that edits two rows of point data and a set of option check boxes, all backed by one
 * static PointImportBatch shared by every instance. Callers exchange that batch through
 * getDialogData and setDialogData, so a batch set before construction is what the page shows.
 * ResetBase copies the batch and the saved import settings into the controls. UpdateOptions reads
 * the controls back into the batch, rebuilds its flags and saves the two skip settings. OnCommand
 * handles clicks that clear the rows or fill them with preset coordinate ranges. The nested
 * Columns class defines the control groups and bindings that every method here addresses.
 */
using System;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    public sealed partial class PointEditorPage2 : GWindow
    {
        /// <summary>
        /// Name and caption are looked up once per instance and returned unchanged by the two
        /// overrides below.
        /// </summary>
        private readonly String m_formName = CacheDecoder.LookupString(1405736029);
        private readonly String m_formCaption = CacheDecoder.LookupString(1405737890);

        /// <summary>
        /// ResetBase runs after InitializeComponent because it writes into the controls that call
        /// creates, and it reads the static batch as it stands at construction.
        /// </summary>
        public PointEditorPage2()
        {
            InitializeComponent();
            SetPageState(DragDropHelper.PageState.DLG_PT2_BLGP);
            ResetBase();
        }

        /// <summary>
        /// Static tool tip table shared by all instances. Headers 1, 2, 3 and 5 get the range
        /// suffix, headers 4, 6 and 7 get the value suffix, and the options and buttons get their
        /// own text. The three preset buttons have no entry.
        /// </summary>
        private static readonly BindingSet m_bindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(Columns.Header1, String.Concat(ResourceStrings6.Header1Tip(), ResourceStrings6.RangeTipSuffix()), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.Header2, String.Concat(ResourceStrings6.Header2Tip(), ResourceStrings6.RangeTipSuffix()), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.Header3, String.Concat(ResourceStrings6.Header3Tip(), ResourceStrings6.RangeTipSuffix()), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.Header4, String.Concat(ResourceStrings6.Header4Tip(), ResourceStrings6.ValueTipSuffix()), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.Header5, String.Concat(ResourceStrings6.Header5Tip(), ResourceStrings6.RangeTipSuffix()), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.Header6, String.Concat(ResourceStrings6.Header6Tip(), ResourceStrings6.ValueTipSuffix()), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.Header7, String.Concat(ResourceStrings6.Header7Tip(), ResourceStrings6.ValueTipSuffix()), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.Option1, ResourceStrings6.Option1Tip(), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.Option2, ResourceStrings6.Option2Tip(), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.Option3, ResourceStrings6.Option3Tip(), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.Option4, ResourceStrings6.Option4Tip(), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.Option5, ResourceStrings6.Option5Tip(), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.ClearButton, ResourceStrings6.ClearTip(), ToolTipHelper.BindingMode.Normal),
            new CommandDescriptor(Columns.OkButton, ResourceStrings6.OkTip(), ToolTipHelper.BindingMode.Normal)
        });

        /// <summary>
        /// The single batch read and written by every instance. It starts as a new PointImportBatch
        /// and is replaced whole by setDialogData, so all pages see the last one set.
        /// </summary>
        private static PointImportBatch m_funcDlgData = new PointImportBatch();

        public override String GetActiveFormName() { return m_formName; }
        public override String GetActiveFormCaption() { return m_formCaption; }

        /// <summary>
        /// Ignores index, puts the same looked-up string into the zone number field of both rows,
        /// and always reports success.
        /// </summary>
        public override Boolean InitColumns(Int32 index)
        {
            SetFieldValue(Columns.RangeFrom, FieldId.ZpmzNo, CacheDecoder.LookupString(1405737910));
            SetFieldValue(Columns.RangeTo, FieldId.ZpmzNo, CacheDecoder.LookupString(1405737910));
            return true;
        }

        public override BindingSet GetBindings() { return m_bindings; }

        public static PointImportBatch getDialogData()
        {
           return m_funcDlgData;
        }


        /// <summary>
        /// Stores the caller's reference, so the page's later reads and writes act on that same
        /// object.
        /// </summary>
        public static void setDialogData(PointImportBatch arg)
        {
           m_funcDlgData = arg;
        }


        /// <summary>
        /// Pushes the batch into the controls. The saved skip settings are first OR-ed into the
        /// batch flags, so an option turned off in an earlier session stays off even if the
        /// incoming batch lacks the flag. The batch must hold at least two points, because indexes
        /// 0 and 1 are read.
        /// </summary>
        public void ResetBase()
        {
            if (AppHost.GetUserSettings().GetImportSettings().SkipOption4)
            {
                PointImportBatch batch = getDialogData();
                batch.SetFlags(batch.GetFlags() | PointImportBatch.ImportFlags.SkipOption4);
            }
            if (AppHost.GetUserSettings().GetImportSettings().SkipOption5)
            {
                PointImportBatch batch = getDialogData();
                batch.SetFlags(batch.GetFlags() | PointImportBatch.ImportFlags.SkipOption5);
            }

            for (int i = 0; i < 2; i++)
            {
                // Row i is the group whose value is RangeFrom's plus i. RangeFrom and RangeTo are
                // built with 0 and 1, so i = 0 gives the From row with point 0 and i = 1 gives the
                // To row with point 1.
                ControlGroup row = (ControlGroup)(Columns.RangeFrom.GetValue() + i);
                SetPrefixAndNum(row, (IKeyedItem)getDialogData().GetPoints()[i].GetId());
                SetCadastreField(row, getDialogData().GetPoints()[i].GetCadastreNo());
                SetZpmzField(row, getDialogData().GetPoints()[i].GetZpmzNo());
                SetPrecField(row, getDialogData().GetPoints()[i].GetPrecision());
                SetPntGeometry(row, getDialogData().GetPoints()[i].GetGeometry());
            }
            // The point type is shown once, on the From row only.
            SetTypeField(Columns.RangeFrom, getDialogData().GetPointType());

            // Option1 and Option2 work as a pair and exactly one is checked. For example, flags
            // None leaves Option1 checked and Option2 unchecked.
            if ((getDialogData().GetFlags() & PointImportBatch.ImportFlags.Option2) != 0)
            {
                SetChecked(Columns.Option1, false);
                SetChecked(Columns.Option2, true);
            }
            else
            {
                SetChecked(Columns.Option1, true);
                SetChecked(Columns.Option2, false);
            }
            // Option3 is only ever turned on here. If the flag is clear, the box keeps whatever
            // state it already had.
            if ((getDialogData().GetFlags() & PointImportBatch.ImportFlags.Option3) != 0)
            {
                SetChecked(Columns.Option3, true);
            }
            // Options 4 and 5 are inverted against their flags: a box is checked when its Skip
            // flag is absent. Like Option3, they are never unchecked here.
            if ((getDialogData().GetFlags() & PointImportBatch.ImportFlags.SkipOption4) == 0)
            {
                SetChecked(Columns.Option4, true);
            }
            if ((getDialogData().GetFlags() & PointImportBatch.ImportFlags.SkipOption5) == 0)
            {
                SetChecked(Columns.Option5, true);
            }
        }

        /// <summary>
        /// Only clicks are handled. Each recognised source does its work and returns, and any other
        /// source does nothing.
        /// </summary>
        internal override void OnCommand(BuildNode args)
        {
            if (args.GetKey() != EventKind.Click)
            {
                return;
            }
            if (args.GetSource() == Columns.ClearButton)
            {
                ClearRange(Columns.RangeFrom, Columns.RangeTo);
                return;
            }
            if (args.GetSource() == Columns.PresetRange1)
            {
                // Each preset writes Y bounds, then X bounds, into the From and To rows. For
                // example, preset 1 sets Y from 427000 to 911000 and X from 928000 to 1236000.
                SetCoordinateField(Columns.RangeFrom, new GCoordinate(GCoordinate.CoordinateType.TypeY, 427000d));
                SetCoordinateField(Columns.RangeTo, new GCoordinate(GCoordinate.CoordinateType.TypeY, 911000d));
                SetCoordinateField(Columns.RangeFrom, new GCoordinate(GCoordinate.CoordinateType.TypeX, 928000d));
                SetCoordinateField(Columns.RangeTo, new GCoordinate(GCoordinate.CoordinateType.TypeX, 1236000d));
                return;
            }
            if (args.GetSource() == Columns.PresetRange2)
            {
                SetCoordinateField(Columns.RangeFrom, new GCoordinate(GCoordinate.CoordinateType.TypeY, -198000d));
                SetCoordinateField(Columns.RangeTo, new GCoordinate(GCoordinate.CoordinateType.TypeY, 151800d));
                SetCoordinateField(Columns.RangeFrom, new GCoordinate(GCoordinate.CoordinateType.TypeX, -342000d));
                SetCoordinateField(Columns.RangeTo, new GCoordinate(GCoordinate.CoordinateType.TypeX, -37000d));
                return;
            }
            // ClearButton goes through ClearRange, whereas this button resets the geometry of both
            // rows through ClearGeometry with undefined creation flags.
            if (args.GetSource() == Columns.PresetClear)
            {
                ClearGeometry(Columns.RangeFrom, GPntGeometry.CreationFlags.Undefined);
                ClearGeometry(Columns.RangeTo, GPntGeometry.CreationFlags.Undefined);
            }
        }

        /// <summary>
        /// Reads the controls back into the shared batch and returns false at the first field that
        /// fails to parse. Fields read before a failure are already written, so a false result can
        /// leave the batch partly updated. The point type, the flags and the saved settings change
        /// only after every row has parsed.
        /// </summary>
        internal override Boolean UpdateOptions(BuildNode args)
        {
            for (int i = 0; i < 2; i++)
            {
                ControlGroup row = (ControlGroup)(Columns.RangeFrom.GetValue() + i);

                PointId id;
                // Parse options differ by field: the identifier and the geometry accept empty
                // input, while precision, geometry and type are read with Silent.
                if (!TryGetPointId(row, out id, args, ValueFormatter.ParseOptions.AllowEmpty))
                {
                    return false;
                }
                getDialogData().GetPoints()[i].SetId(id);

                GCadastreNo cadastreNo;
                if (!TryReadCadastreNo(row, out cadastreNo, args))
                {
                    return false;
                }
                getDialogData().GetPoints()[i].SetCadastreNo(cadastreNo);

                GZoneNumber zoneNumber;
                if (!TryReadZpmzNo(row, out zoneNumber, args))
                {
                    return false;
                }
                getDialogData().GetPoints()[i].SetZpmzNo(zoneNumber);

                GPntPrec precision;
                if (!TryReadPrecision(row, out precision, args, ValueFormatter.ParseOptions.Silent))
                {
                    return false;
                }
                getDialogData().GetPoints()[i].SetPrecision(precision);

                // Geometry is read into the point's existing geometry object rather than assigned,
                // and null is passed in place of args.
                if (!ReadGeometry(row, getDialogData().GetPoints()[i].GetGeometry(), null, ValueFormatter.ParseOptions.AllowEmpty | ValueFormatter.ParseOptions.Silent))
                {
                    return false;
                }
                if (!ReadGeometry(row, getDialogData().GetPoints()[i].GetGeometry(), null, ValueFormatter.ParseOptions.AllowEmpty | ValueFormatter.ParseOptions.Silent))
                {
                    return false;
                }
            }

            // The type comes only from the From row, matching where ResetBase shows it.
            GPntType pointType;
            if (!TryReadType((ControlGroup)Columns.RangeFrom.GetValue(), out pointType, args, ValueFormatter.ParseOptions.Silent))
            {
                return false;
            }
            getDialogData().SetPointType(pointType);

            // Flags are rebuilt from None, so any flag not set below is dropped. Option1 is never
            // stored; an unchecked Option2 stands for it.
            getDialogData().SetFlags(PointImportBatch.ImportFlags.None);
            if (IsChecked(Columns.Option2))
            {
                PointImportBatch batch = getDialogData();
                batch.SetFlags(batch.GetFlags() | PointImportBatch.ImportFlags.Option2);
            }
            if (IsChecked(Columns.Option3))
            {
                PointImportBatch batch = getDialogData();
                batch.SetFlags(batch.GetFlags() | PointImportBatch.ImportFlags.Option3);
            }
            // An unchecked Option4 or Option5 saves its skip setting as true and adds the Skip
            // flag, while a checked one saves false. For example, Option4 unchecked and Option5
            // checked gives SkipOption4 true, SkipOption5 false, and only SkipOption4 among the
            // skip flags.
            if (IsChecked(Columns.Option4))
            {
                AppHost.GetUserSettings().GetImportSettings().SkipOption4 = false;
            }
            else
            {
                AppHost.GetUserSettings().GetImportSettings().SkipOption4 = true;
                PointImportBatch batch = getDialogData();
                batch.SetFlags(batch.GetFlags() | PointImportBatch.ImportFlags.SkipOption4);
            }
            if (IsChecked(Columns.Option5))
            {
                AppHost.GetUserSettings().GetImportSettings().SkipOption5 = false;
            }
            else
            {
                AppHost.GetUserSettings().GetImportSettings().SkipOption5 = true;
                PointImportBatch batch = getDialogData();
                batch.SetFlags(batch.GetFlags() | PointImportBatch.ImportFlags.SkipOption5);
            }
            // Passes the import settings object to the change tracker after every successful read,
            // whether or not the skip values changed.
            SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetImportSettings(), null);
            return true;
        }

        /// <summary>
        /// Always returns Accept, whatever args holds.
        /// </summary>
        internal override ResultCode GetResult(BuildNode args)
        {
            return ResultCode.Accept;
        }

        /// <summary>
        /// Layout keys for the page. Groups 0 and 1 are the two point rows, 2 holds the options, 3
        /// the presets, 10 to 16 the headers and 20 the button bar. Each binding pairs a group with
        /// a field, so Button1 to Button3 mean different controls in Options and in Presets.
        /// </summary>
        internal sealed class Columns : KeyHolderBase
        {
            public Columns()
            {
            }

            internal static readonly ControlGroup RangeFrom = new ControlGroup(0);
            internal static readonly ControlGroup RangeTo = new ControlGroup(1);
            internal static readonly ControlGroup Options = new ControlGroup(2);
            internal static readonly ControlGroup Presets = new ControlGroup(3);
            internal static readonly ControlGroup ButtonBar = new ControlGroup(20);
            internal static readonly ControlGroup HeaderGroup1 = new ControlGroup(10);
            internal static readonly ControlGroup HeaderGroup2 = new ControlGroup(11);
            internal static readonly ControlGroup HeaderGroup3 = new ControlGroup(12);
            internal static readonly ControlGroup HeaderGroup4 = new ControlGroup(13);
            internal static readonly ControlGroup HeaderGroup5 = new ControlGroup(14);
            internal static readonly ControlGroup HeaderGroup6 = new ControlGroup(15);
            internal static readonly ControlGroup HeaderGroup7 = new ControlGroup(16);
            internal static readonly ControlBinding Header1 = new ControlBinding(HeaderGroup1, FieldId.Block1);
            internal static readonly ControlBinding Header2 = new ControlBinding(HeaderGroup2, FieldId.Block1);
            internal static readonly ControlBinding Header3 = new ControlBinding(HeaderGroup3, FieldId.Block1);
            internal static readonly ControlBinding Header4 = new ControlBinding(HeaderGroup4, FieldId.Block1);
            internal static readonly ControlBinding Header5 = new ControlBinding(HeaderGroup5, FieldId.Block1);
            internal static readonly ControlBinding Header6 = new ControlBinding(HeaderGroup6, FieldId.Block1);
            internal static readonly ControlBinding Header7 = new ControlBinding(HeaderGroup7, FieldId.Block1);
            internal static readonly ControlBinding PresetRange1 = new ControlBinding(Presets, FieldId.Button1);
            internal static readonly ControlBinding PresetRange2 = new ControlBinding(Presets, FieldId.Button2);
            internal static readonly ControlBinding PresetClear = new ControlBinding(Presets, FieldId.Button3);
            internal static readonly ControlBinding Option1 = new ControlBinding(Options, FieldId.Button1);
            internal static readonly ControlBinding Option2 = new ControlBinding(Options, FieldId.Button2);
            internal static readonly ControlBinding Option3 = new ControlBinding(Options, FieldId.Button3);
            internal static readonly ControlBinding Option4 = new ControlBinding(Options, FieldId.Button4);
            internal static readonly ControlBinding Option5 = new ControlBinding(Options, FieldId.Button5);
            internal static readonly ControlBinding ClearButton = new ControlBinding(ButtonBar, FieldId.BtnClearDialog);
            internal static readonly ControlBinding OkButton = new ControlBinding(ButtonBar, FieldId.BtnOk);
        }
     }
}
