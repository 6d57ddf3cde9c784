/*
 * Drives a point selection dialog page: it shows two data-source groups, three filter fields, two
 * reference-point rows with attributes, geometry and extra numbers, and two rows of option
 * buttons, and it runs a shared PointRangeSelector in the mode chosen by the clicked button. The
 * constructor and the static table bind the controls and their tooltips, SetupFields fills in the
 * default sources and labels, and HandleCommand either refreshes which buttons are enabled or
 * sends a click to its handler. Most handlers load the selector from the controls through
 * ReadPointData, then set a mode and call Execute. Because the single _pt instance is kept between
 * calls, action buttons 1 to 3 and Finish act on whatever earlier calls left in it.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using AttachMode = ToolTipHelper.BindingMode;
using ControlKey = App.Views.BindingScope;
using DataMode = ExportSourceInfo.BindingMode;
using MeasureFlags = ValueFormatter.ParseOptions;
using PointAction = SelectionMode;
using PointFlag = SelectionOptions;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for the point selection page
    /// </summary>
    public sealed partial class ProjectWindow : DialogBase
    {
        /// <summary>
        /// Both strings are looked up once, when the page is constructed, and are returned
        /// unchanged by PageTitle and HelpTopic.
        /// </summary>
        private readonly string _pageTitle = ResourceLookup.LookupString(1405735136);
        private readonly string _helpTopic = ResourceLookup.LookupString(1405735155);
        /// <summary>
        /// This is the one selector that every handler configures and executes. Its sources,
        /// filters, points and flags stay set between button clicks, so each handler changes only
        /// the parts it sets itself.
        /// </summary>
        private readonly PointRangeSelector _pt = new();

        public ProjectWindow()
        {
            InitializeComponent();

            // Source groups use slots 0 and 1, the same numbers used as indices into
            // GetDataSources elsewhere on this page.
            RegisterSource(ControlIds.CoordsGroup, GDataSource.DataContentsTypes.Coords, DataMode.Default);
            RegisterSource(ControlIds.PolarGroup, GDataSource.DataContentsTypes.ListClass, DataMode.Default);
            // Both tab groups are attached as linked hotspots. ReadPointData later reads their
            // geometry per reference point by slot number.
            this.AttachHotspot(new ColumnLink(ControlIds.CoordsTab, BindingMode.Linked));
            this.AttachHotspot(new ColumnLink(ControlIds.PolarTab, BindingMode.Linked));
        }

        /// <summary>
        /// The table is static and is built once, during type initialization, so the Catalog texts
        /// are evaluated at that time and shared by every instance. Each entry pairs one control
        /// binding with its tooltip or label text. For the alt and action buttons 4 to 8, the label
        /// is the button text joined to a common suffix. The tab entries bind the X, Y and Z keys
        /// of both tabs separately, and the two WithTitle calls add captions for the two source
        /// groups.
        /// </summary>
        private static readonly BindingSet s_tblCtrls = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(ControlIds.CoordsButton1, Catalog.CoordsButton1Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.CoordsButton2, Catalog.CoordsButton2Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.AltButton1, string.Concat(Catalog.AltButton1Text(), Catalog.ButtonSuffix()), AttachMode.Default),
            new CommandDescriptor(ControlIds.AltButton2, string.Concat(Catalog.AltButton2Text(), Catalog.ButtonSuffix()), AttachMode.Default),
            new CommandDescriptor(ControlIds.AltButton3, string.Concat(Catalog.AltButton3Text(), Catalog.ButtonSuffix()), AttachMode.Default),
            new CommandDescriptor(ControlIds.FirstRowPrefix, Catalog.FirstPrefixTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.SecondRowPrefix, Catalog.SecondPrefixTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.EditGroupEdit1, Catalog.EditValueTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.FirstRowNum, Catalog.FirstNumberTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.SecondRowNum, Catalog.SecondNumberTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.EditGroupEdit2, Catalog.EditValueTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.FirstRowCode, Catalog.FirstCodeTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.SecondRowCode, Catalog.SecondCodeTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.EditGroupEdit3, Catalog.EditValueTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.FirstRowType, Catalog.FirstTypeTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.SecondRowType, Catalog.SecondTypeTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.FirstRowPrec, Catalog.FirstPrecisionTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.SecondRowPrec, Catalog.SecondPrecisionTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.FirstRowOrigin, Catalog.FirstOriginTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.SecondRowOrigin, Catalog.SecondOriginTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.ThirdRowEdit1, Catalog.RowValue1Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.ThirdRowEdit2, Catalog.RowValue2Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.FourthRowEdit1, Catalog.RowValue1Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.FourthRowEdit2, Catalog.RowValue2Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.FifthRowEdit1, Catalog.RowValue1Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.FifthRowEdit2, Catalog.RowValue2Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.SixthRowEdit1, Catalog.RowValue1Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.SixthRowEdit2, Catalog.RowValue2Tip(), AttachMode.Default),
            new CommandDescriptor(new ControlBinding(ControlIds.CoordsTab, ControlKey.X), Catalog.CoordsTabTip(), AttachMode.Default),
            new CommandDescriptor(new ControlBinding(ControlIds.PolarTab, ControlKey.X), Catalog.PolarTabTip(), AttachMode.Default),
            new CommandDescriptor(new ControlBinding(ControlIds.CoordsTab, ControlKey.Y), Catalog.CoordsTabTip(), AttachMode.Default),
            new CommandDescriptor(new ControlBinding(ControlIds.PolarTab, ControlKey.Y), Catalog.PolarTabTip(), AttachMode.Default),
            new CommandDescriptor(new ControlBinding(ControlIds.CoordsTab, ControlKey.Z), Catalog.CoordsTabTip(), AttachMode.Default),
            new CommandDescriptor(new ControlBinding(ControlIds.PolarTab, ControlKey.Z), Catalog.PolarTabTip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowCButton1, Catalog.ActionButton1Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowCButton2, Catalog.ActionButton2Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowCButton3, Catalog.ActionButton3Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowCButton4, string.Concat(Catalog.ActionButton4Text(), Catalog.ButtonSuffix()), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowCButton5, string.Concat(Catalog.ActionButton5Text(), Catalog.ButtonSuffix()), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowCButton6, string.Concat(Catalog.ActionButton6Text(), Catalog.ButtonSuffix()), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowCButton7, string.Concat(Catalog.ActionButton7Text(), Catalog.ButtonSuffix()), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowCButton8, string.Concat(Catalog.ActionButton8Text(), Catalog.ButtonSuffix()), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowAButton1, Catalog.OptionA1Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowAButton2, Catalog.OptionA2Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowAButton3, Catalog.OptionA3Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowBButton1, Catalog.OptionB1Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowBButton2, Catalog.OptionB2Tip(), AttachMode.Default),
            new CommandDescriptor(ControlIds.ButtonRowCOk, Catalog.OkButtonTip(), AttachMode.Default)
        }).WithTitle(ControlIds.CoordsGroup, Catalog.CoordsGroupTitle())
          .WithTitle(ControlIds.PolarGroup, Catalog.PolarGroupTitle());

        public override string PageTitle => _pageTitle;

        public override string HelpTopic => _helpTopic;

        /// <summary>
        /// Initializes all controls
        /// </summary>
        public override bool SetupFields(int i_lCommand)
        {
            // Reference point stuff
            GetDataSources().SetDataSource(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Coords));
            // Source index 0 receives the default coordinate source and index 1 the default polar
            // source. Both are overwritten each time SetupFields runs, and the method returns true
            // on every path.
            GetDataSources().SetDataSource(1, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Polar));
            // Shows the hotspot of the polar source group.
            SetVisibility(ControlIds.PolarHotspot, System.Windows.Visibility.Visible);
            // Sets the Num-key text of the first and second reference rows from resource strings.
            SetText(new ControlBinding(ControlIds.FirstRowGroup, ControlKey.Num), ResourceLookup.LookupString(1405735132));
            SetText(new ControlBinding(ControlIds.SecondRowGroup, ControlKey.Num), ResourceLookup.LookupString(1405735126));

            return true;
        }

        /// <summary>
        /// Returns the shared static table, so every instance exposes the same control definitions.
        /// </summary>
        public override BindingSet FieldDefinitions => s_tblCtrls;

        /// <summary>
        /// Sets the default state of the option buttons
        /// </summary>
        /// <param name="i_pArgs">the command arguments</param>
        internal override void ApplyDefaultVisibility(CommandArgs i_pArgs)
        {
            // Only the first button of row A and the first of row B are enabled here. The other
            // option buttons are not touched by this method.
            EnableControl(ControlIds.ButtonRowAButton1);
            EnableControl(ControlIds.ButtonRowBButton1);
        }

        /// <summary>
        /// Updates the button states and dispatches button clicks.
        /// </summary>
        /// <param name="i_pTab">the command arguments</param>
        internal override void HandleCommand(CommandArgs i_pTab)
        {
            // A Refresh command recomputes button state from scratch: it enables everything first
            // and then disables what cannot work. Because of this order, a group whose source is
            // restored is re-enabled on the next refresh.
            if (i_pTab.GetKey() == CommandId.Refresh)
            {
                // Every button that the two checks below may disable is enabled first, so no
                // button stays disabled from an earlier refresh.
                EnableControl(ControlIds.CoordsButton1);                // Buttons
                EnableControl(ControlIds.CoordsButton2);
                EnableControl(ControlIds.ButtonRowCOk);
                EnableControl(ControlIds.ButtonRowCButton1);
                EnableControl(ControlIds.ButtonRowCButton2);
                EnableControl(ControlIds.ButtonRowCButton3);
                EnableControl(ControlIds.ButtonRowCButton4);
                EnableControl(ControlIds.ButtonRowCButton5);
                EnableControl(ControlIds.ButtonRowCButton6);
                EnableControl(ControlIds.ButtonRowCButton7);
                EnableControl(ControlIds.ButtonRowCButton8);
                EnableControl(ControlIds.AltButton1);
                EnableControl(ControlIds.AltButton2);
                EnableControl(ControlIds.AltButton3);

                // With no coordinate source, every action, alt and coordinate button and OK is
                // disabled with the no-source message.
                if (GetGroupSource(ControlIds.CoordsGroup) == null)
                {
                    DisableControl(ControlIds.CoordsButton1, Strings.NoSourceSelected());
                    DisableControl(ControlIds.CoordsButton2, Strings.NoSourceSelected());
                    DisableControl(ControlIds.ButtonRowCOk, Strings.NoSourceSelected());
                    DisableControl(ControlIds.ButtonRowCButton1, Strings.NoSourceSelected());
                    DisableControl(ControlIds.ButtonRowCButton2, Strings.NoSourceSelected());
                    DisableControl(ControlIds.ButtonRowCButton3, Strings.NoSourceSelected());
                    DisableControl(ControlIds.ButtonRowCButton4, Strings.NoSourceSelected());
                    DisableControl(ControlIds.ButtonRowCButton5, Strings.NoSourceSelected());
                    DisableControl(ControlIds.ButtonRowCButton6, Strings.NoSourceSelected());
                    DisableControl(ControlIds.ButtonRowCButton7, Strings.NoSourceSelected());
                    DisableControl(ControlIds.ButtonRowCButton8, Strings.NoSourceSelected());
                    DisableControl(ControlIds.AltButton1, Strings.NoSourceSelected());
                    DisableControl(ControlIds.AltButton2, Strings.NoSourceSelected());
                    DisableControl(ControlIds.AltButton3, Strings.NoSourceSelected());
                }

                // The alt buttons also depend on the polar group. If both groups lack a source,
                // they receive two disable calls, and the no-list message is the later one.
                if (GetGroupSource(ControlIds.PolarGroup) == null)
                {
                    DisableControl(ControlIds.AltButton1, Strings.NoListSelected());
                    DisableControl(ControlIds.AltButton2, Strings.NoListSelected());
                    DisableControl(ControlIds.AltButton3, Strings.NoListSelected());
                }
            }
            // This is a separate if rather than an else, so both checks run for every command. A
            // command key cannot match both values.
            if (i_pTab.GetKey() == CommandId.Click)
            {
                // Only the first matching source is dispatched. Clicks from any control not
                // listed, such as the option buttons, fall through and do nothing here.
                if (i_pTab.GetSource() == ControlIds.ButtonRowCButton1) OnActionButton1Clicked();
                else if (i_pTab.GetSource() == ControlIds.ButtonRowCButton2) OnActionButton2Clicked();
                else if (i_pTab.GetSource() == ControlIds.ButtonRowCButton3) OnActionButton3Clicked();
                else if (i_pTab.GetSource() == ControlIds.ButtonRowCButton4) OnActionButton4Clicked(i_pTab);
                else if (i_pTab.GetSource() == ControlIds.ButtonRowCButton5) OnActionButton5Clicked(i_pTab);
                else if (i_pTab.GetSource() == ControlIds.ButtonRowCButton6) OnActionButton6Clicked(i_pTab);
                else if (i_pTab.GetSource() == ControlIds.ButtonRowCButton7) OnActionButton7Clicked(i_pTab);
                else if (i_pTab.GetSource() == ControlIds.ButtonRowCButton8) OnActionButton8Clicked(i_pTab);
                else if (i_pTab.GetSource() == ControlIds.AltButton1) OnAltButton1Clicked(i_pTab);
                else if (i_pTab.GetSource() == ControlIds.AltButton2) OnAltButton2Clicked(i_pTab);
                else if (i_pTab.GetSource() == ControlIds.AltButton3) OnAltButton3Clicked(i_pTab);
                else if (i_pTab.GetSource() == ControlIds.CoordsButton1) ClearSelection();
                else if (i_pTab.GetSource() == ControlIds.CoordsButton2) ApplyDisplayFlags();
            }
        }

        /// <summary>
        /// Reads the data sources, the filter values and both reference points from the controls
        /// </summary>
        /// <param name="i_pArgs">the command arguments</param>
        internal override bool ReadPointData(CommandArgs i_pArgs)
        {
            // The filters and sources are written into _pt before the points are read. If a later
            // read fails, these earlier settings have already been replaced.
            _pt.SetPrimarySource(GetDataSources()[0]);
            _pt.SetSecondarySource(GetDataSources()[1]);
            // The three filter fields of the edit group are read as text with default parsing and
            // a null final argument, and they are passed on without checks.
            _pt.SetNumericValue(GetText(ControlIds.EditGroup, ControlKey.Edit1, MeasureFlags.Default, null));
            _pt.SetDateValue(GetText(ControlIds.EditGroup, ControlKey.Edit2, MeasureFlags.Default, null));
            _pt.SetTag(GetText(ControlIds.EditGroup, ControlKey.Edit3, MeasureFlags.Default, null));

            // Runs once for each of the two reference points, 0 and 1. Any failed read returns
            // false at once, leaving the points already replaced in _pt and skipping the selection
            // options.
            for (int ctrl = 0; ctrl <= 1; ctrl++)   // controls
            {
                // The row slot is derived by offset from FirstRowGroup, slot 10. Point 0 reads
                // slot 10 (FirstRowGroup) and point 1 reads slot 11 (SecondRowGroup).
                ColumnSlot l_row = new ColumnSlot(ControlIds.FirstRowGroup.GetValue() + ctrl);
                // A new GPoint replaces the slot on each read, so no id, attribute or extra value
                // from a previous read carries over.
                _pt.GetPoints()[ctrl] = new GPoint(GDataObject.CreationOptions.None);

                // The point id and attributes are read with the Strict flag added. The geometry
                // below uses only Default.
                if (!TryGetPointId(l_row, out PointId l_pid, i_pArgs, MeasureFlags.Default | MeasureFlags.Strict))
                    return false;
                _pt.GetPoints()[ctrl].SetPntId(l_pid);

                if (!ReadPointAttributes(l_row, _pt.GetPoints()[ctrl], i_pArgs, MeasureFlags.Default | MeasureFlags.Strict))
                    return false;

                // Geometry uses the same offset scheme from CoordsTab, slot 17: point 0 reads slot
                // 17 (CoordsTab) and point 1 reads slot 18 (PolarTab). It fills the primary
                // geometry of the new point in place.
                if (!ReadGeometry(new ColumnSlot(ControlIds.CoordsTab.GetValue() + ctrl), _pt.GetPoints()[ctrl].GetPrimaryGeometry(), null, MeasureFlags.Default))
                    return false;

                // Extra values use the same offset from ThirdRowGroup, slot 12, so point 0 uses
                // slot 12 and point 1 uses slot 13.
                ColumnSlot l_extra = new ColumnSlot(ControlIds.ThirdRowGroup.GetValue() + ctrl);
                // GPoint.ExtendedInfoCount sets how many extended-info entries are filled for each
                // point. A failed number read aborts the whole method.
                for (int i = 0; i < GPoint.ExtendedInfoCount; i++)
                {
                    if (!ReadNumber(l_extra, ControlKey.Edit1, out GNumericItem l_value, MeasureFlags.Default))
                        return false;

                    // An empty field leaves that extended-info entry as the new GPoint created it.
                    // Only non-empty values are cast to double and stored.
                    if (!l_value.IsEmpty())
                        _pt.GetPoints()[ctrl].SetExtendedInfoAt(i, (double)l_value);
                }
            }

            // The option flags are stored only after both points have been read without error.
            _pt.SetSelectionOptions(RadioButtonsSelection());
            return true;
        }

        /// <summary>
        /// radio pane chosen
        /// </summary>
        private PointFlag RadioButtonsSelection()
        {
            // The flags are built by OR-ing exactly one value from row A and one from row B.
            PointFlag l_flags = PointFlag.None;
            {
                // Row A always yields exactly one mode flag. Button2 wins over Button3, and if
                // neither is checked the result is MatchAll, so the state of Button1 itself is never
                // read.
                if (IsChecked(ControlIds.ButtonRowAButton2)) l_flags |= PointFlag.MatchAny;
                else if (IsChecked(ControlIds.ButtonRowAButton3)) l_flags |= PointFlag.Invert;
                else l_flags |= PointFlag.MatchAll;

                // Row B yields exactly one of two flags, and only Button1 is read. For example,
                // with A2 checked and B1 unchecked, the result is MatchAny | AddToSelection.
                if (IsChecked(ControlIds.ButtonRowBButton1)) l_flags |= PointFlag.NewSelection;
                else l_flags |= PointFlag.AddToSelection;
            }
            return l_flags;
        }

        /// <summary>
        /// Clears all input groups
        /// </summary>
        public override void ResetFields(CommandArgs i_pArgs)
        {
            // Clears every input group that ReadPointData reads. The source groups, the button
            // rows and the alt group are not cleared.
            ClearGroup(ControlIds.FirstRowGroup);
            ClearGroup(ControlIds.SecondRowGroup);
            ClearGroup(ControlIds.CoordsTab);
            ClearGroup(ControlIds.PolarTab);
            ClearGroup(ControlIds.EditGroup);
            ClearGroup(ControlIds.ThirdRowGroup);
            ClearGroup(ControlIds.FourthRowGroup);
            ClearGroup(ControlIds.FifthRowGroup);
            ClearGroup(ControlIds.SixthRowGroup);
        }

        internal override ResultCode Finish(CommandArgs i_pArgs)
        {
            // Finish reads nothing from the controls. It executes Custom mode on whatever _pt
            // holds and returns Close whatever Execute does.
            _pt.SetSelectionMode(PointAction.Custom);
            _pt.Execute();
            return ResultCode.Close;
        }

        /// <summary>
        /// Action buttons 1 to 3 do not call ReadPointData. They refresh only the primary source,
        /// so the secondary source, filters, points and flags stay as earlier calls left them.
        /// </summary>
        private void OnActionButton1Clicked()
        {
            _pt.SetPrimarySource(GetDataSources()[0]);
            _pt.SetSelectionMode(PointAction.SelectionSelected);
            _pt.Execute();
        }

        /// <summary>
        /// Same pattern as action button 1, with the not-selected mode.
        /// </summary>
        private void OnActionButton2Clicked()
        {
            _pt.SetPrimarySource(GetDataSources()[0]);
            _pt.SetSelectionMode(PointAction.SelectionNotSelected);
            _pt.Execute();
        }

        /// <summary>
        /// Same pattern as action button 1, with the toggled mode.
        /// </summary>
        private void OnActionButton3Clicked()
        {
            _pt.SetPrimarySource(GetDataSources()[0]);
            _pt.SetSelectionMode(PointAction.SelectionToggled);
            _pt.Execute();
        }

        private void OnActionButton4Clicked(CommandArgs i_pArgs)
        {
            // Actions 4 to 8 and the alt actions first refresh the writer from the controls and
            // run only when that read succeeded.
            if (!ReadPointData(i_pArgs))
                return;
            // The mode is set only after a successful read. On failure, the mode left by the last
            // call stays in _pt and nothing is executed.
            _pt.SetSelectionMode(PointAction.AttrDeactivated);
            _pt.Execute();
        }

        private void OnActionButton5Clicked(CommandArgs i_pArgs)
        {
            if (!ReadPointData(i_pArgs))
                return;
            // Same read-then-execute pattern, with the highlighted attribute mode.
            _pt.SetSelectionMode(PointAction.AttrHighlighted);
            _pt.Execute();
        }

        private void OnActionButton6Clicked(CommandArgs i_pArgs)
        {
            if (!ReadPointData(i_pArgs))
                return;
            // Same read-then-execute pattern, with the locked attribute mode.
            _pt.SetSelectionMode(PointAction.AttrLocked);
            _pt.Execute();
        }

        private void OnActionButton7Clicked(CommandArgs i_pArgs)
        {
            if (!ReadPointData(i_pArgs))
                return;
            // Same read-then-execute pattern, with the orientation attribute mode.
            _pt.SetSelectionMode(PointAction.AttrOrientation);
            _pt.Execute();
        }

        private void OnActionButton8Clicked(CommandArgs i_pArgs)
        {
            if (!ReadPointData(i_pArgs))
                return;
            // Same read-then-execute pattern, with the station attribute mode.
            _pt.SetSelectionMode(PointAction.AttrStation);
            _pt.Execute();
        }

        /// <summary>
        /// The alt handlers are public, unlike the action handlers, but follow the same sequence:
        /// read the controls, set a mode, then execute. HandleCommand only reaches them when the
        /// refresh left their buttons enabled, that is, with both sources present.
        /// </summary>
        public void OnAltButton1Clicked(CommandArgs i_pArgs)
        {
            if (!ReadPointData(i_pArgs))
                return;
            _pt.SetSelectionMode(PointAction.MatchFound);
            _pt.Execute();
        }

        public void OnAltButton2Clicked(CommandArgs i_pArgs)
        {
            if (!ReadPointData(i_pArgs))
                return;
            // Same read-then-execute pattern, with the missing-match mode.
            _pt.SetSelectionMode(PointAction.MatchMissing);
            _pt.Execute();
        }

        public void OnAltButton3Clicked(CommandArgs i_pArgs)
        {
            if (!ReadPointData(i_pArgs))
                return;
            // Same read-then-execute pattern, with the selected-match mode.
            _pt.SetSelectionMode(PointAction.MatchSelected);
            _pt.Execute();
        }

        /// <summary>
        /// Passes data source 0 to the selector's SelectDataSource. No mode is set and Execute is
        /// not called.
        /// </summary>
        public void ClearSelection()
        {
            _pt.SelectDataSource(GetDataSources()[0]);
        }

        /// <summary>
        /// Uses the current radio-button state directly, without ReadPointData, and passes it with
        /// data source 0 to SelectDataObjects.
        /// </summary>
        public void ApplyDisplayFlags()
        {
            PointFlag l_flags = RadioButtonsSelection();
            _pt.SelectDataObjects(GetDataSources()[0], l_flags);
        }

        /// <summary>
        /// Holds the static slot and binding definitions for every control on the page. A control
        /// is addressed as a pair of group slot and key, and several ControlBinding fields are
        /// built from the ColumnSlot fields declared before them.
        /// </summary>
        internal sealed class ControlIds : ControlBindingBase
        {
            public ControlIds()
            {
            }

            /// <summary>
            /// Slots 0 and 1 for the two source groups match the data-source indices 0 and 1 used
            /// throughout the page.
            /// </summary>
            internal static ColumnSlot CoordsGroup = new ColumnSlot(0);
            internal static ControlBinding CoordsButton1 = new ControlBinding(CoordsGroup, ControlKey.Button1);
            internal static ControlBinding CoordsButton2 = new ControlBinding(CoordsGroup, ControlKey.Button2);
            internal static ColumnSlot PolarGroup = new ColumnSlot(1);
            internal static ControlBinding PolarHotspot = new ControlBinding(PolarGroup, ControlKey.Hotspot);
            /// <summary>
            /// Rows 10 to 15 must stay consecutive. ReadPointData derives the second point's row
            /// and extra-value slots by adding 1 to slots 10 and 12.
            /// </summary>
            internal static ColumnSlot FirstRowGroup = new ColumnSlot(10);
            internal static ColumnSlot SecondRowGroup = new ColumnSlot(11);
            internal static ColumnSlot ThirdRowGroup = new ColumnSlot(12);
            internal static ColumnSlot FourthRowGroup = new ColumnSlot(13);
            internal static ColumnSlot FifthRowGroup = new ColumnSlot(14);
            internal static ColumnSlot SixthRowGroup = new ColumnSlot(15);
            internal static ColumnSlot EditGroup = new ColumnSlot(16);
            /// <summary>
            /// CoordsTab (17) and PolarTab (18) must stay adjacent. ReadPointData reads point 1's
            /// geometry from CoordsTab plus 1.
            /// </summary>
            internal static ColumnSlot CoordsTab = new ColumnSlot(17);
            internal static ColumnSlot PolarTab = new ColumnSlot(18);
            /// <summary>
            /// Option rows A and B and action row C sit at slots 5, 6 and 8. Their buttons are
            /// addressed only through the bindings below.
            /// </summary>
            internal static readonly ColumnSlot ButtonRowA = new ColumnSlot(5);
            internal static readonly ColumnSlot ButtonRowB = new ColumnSlot(6);
            internal static readonly ColumnSlot ButtonRowC = new ColumnSlot(8);
            internal static readonly ControlBinding FirstRowPrefix = new ControlBinding(FirstRowGroup, ControlKey.Prefix);
            internal static readonly ControlBinding SecondRowPrefix = new ControlBinding(SecondRowGroup, ControlKey.Prefix);
            internal static readonly ControlBinding EditGroupEdit1 = new ControlBinding(EditGroup, ControlKey.Edit1);
            internal static readonly ControlBinding FirstRowNum = new ControlBinding(FirstRowGroup, ControlKey.Num);
            internal static readonly ControlBinding SecondRowNum = new ControlBinding(SecondRowGroup, ControlKey.Num);
            internal static readonly ControlBinding EditGroupEdit2 = new ControlBinding(EditGroup, ControlKey.Edit2);
            internal static readonly ControlBinding FirstRowCode = new ControlBinding(FirstRowGroup, ControlKey.Code);
            internal static readonly ControlBinding SecondRowCode = new ControlBinding(SecondRowGroup, ControlKey.Code);
            internal static readonly ControlBinding EditGroupEdit3 = new ControlBinding(EditGroup, ControlKey.Edit3);
            internal static readonly ControlBinding FirstRowType = new ControlBinding(FirstRowGroup, ControlKey.Type);
            internal static readonly ControlBinding SecondRowType = new ControlBinding(SecondRowGroup, ControlKey.Type);
            internal static readonly ControlBinding FirstRowPrec = new ControlBinding(FirstRowGroup, ControlKey.Prec);
            internal static readonly ControlBinding SecondRowPrec = new ControlBinding(SecondRowGroup, ControlKey.Prec);
            internal static readonly ControlBinding FirstRowOrigin = new ControlBinding(FirstRowGroup, ControlKey.Origin);
            internal static readonly ControlBinding SecondRowOrigin = new ControlBinding(SecondRowGroup, ControlKey.Origin);
            internal static readonly ControlBinding ThirdRowEdit1 = new ControlBinding(ThirdRowGroup, ControlKey.Edit1);
            internal static readonly ControlBinding ThirdRowEdit2 = new ControlBinding(ThirdRowGroup, ControlKey.Edit2);
            internal static readonly ControlBinding FourthRowEdit1 = new ControlBinding(FourthRowGroup, ControlKey.Edit1);
            internal static readonly ControlBinding FourthRowEdit2 = new ControlBinding(FourthRowGroup, ControlKey.Edit2);
            internal static readonly ControlBinding FifthRowEdit1 = new ControlBinding(FifthRowGroup, ControlKey.Edit1);
            internal static readonly ControlBinding FifthRowEdit2 = new ControlBinding(FifthRowGroup, ControlKey.Edit2);
            internal static readonly ControlBinding SixthRowEdit1 = new ControlBinding(SixthRowGroup, ControlKey.Edit1);
            internal static readonly ControlBinding SixthRowEdit2 = new ControlBinding(SixthRowGroup, ControlKey.Edit2);
            internal static readonly ControlBinding ButtonRowAButton1 = new ControlBinding(ButtonRowA, ControlKey.Button1);
            internal static readonly ControlBinding ButtonRowAButton2 = new ControlBinding(ButtonRowA, ControlKey.Button2);
            internal static readonly ControlBinding ButtonRowAButton3 = new ControlBinding(ButtonRowA, ControlKey.Button3);
            internal static readonly ControlBinding ButtonRowBButton1 = new ControlBinding(ButtonRowB, ControlKey.Button1);
            internal static readonly ControlBinding ButtonRowBButton2 = new ControlBinding(ButtonRowB, ControlKey.Button2);
            internal static ControlBinding ButtonRowCButton1 = new ControlBinding(ButtonRowC, ControlKey.Button1);
            internal static ControlBinding ButtonRowCButton2 = new ControlBinding(ButtonRowC, ControlKey.Button2);
            internal static ControlBinding ButtonRowCButton3 = new ControlBinding(ButtonRowC, ControlKey.Button3);
            internal static ControlBinding ButtonRowCButton4 = new ControlBinding(ButtonRowC, ControlKey.Button4);
            internal static ControlBinding ButtonRowCButton5 = new ControlBinding(ButtonRowC, ControlKey.Button5);
            internal static ControlBinding ButtonRowCButton6 = new ControlBinding(ButtonRowC, ControlKey.Button6);
            internal static ControlBinding ButtonRowCButton7 = new ControlBinding(ButtonRowC, ControlKey.Button7);
            internal static ControlBinding ButtonRowCButton8 = new ControlBinding(ButtonRowC, ControlKey.Button8);
            internal static ControlBinding ButtonRowCOk = new ControlBinding(ButtonRowC, ControlKey.BtnOk);
            /// <summary>
            /// The alt buttons live in their own group, slot 21. The refresh logic gates them on
            /// both source groups.
            /// </summary>
            internal static ColumnSlot AltGroup = new ColumnSlot(21);
            internal static ControlBinding AltButton1 = new ControlBinding(AltGroup, ControlKey.Button1);
            internal static ControlBinding AltButton2 = new ControlBinding(AltGroup, ControlKey.Button2);
            internal static ControlBinding AltButton3 = new ControlBinding(AltGroup, ControlKey.Button3);
        }
    }
}
