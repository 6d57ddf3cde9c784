/*
 * Edits the attributes of points through a dialog in which each attribute row has a checkbox part
 * (Control1) that decides two things: whether the row's input parts are enabled and whether its
 * value is copied into a PointEditOperation. The constructor and OnInitialized bind the data
 * source, reset the checkboxes and fill in defaults. ProcessCommand handles Initialized, Clicked
 * and Refresh events: a click posts a Refresh and sends the four code and action buttons to the
 * ApplyChange methods, while Refresh re-syncs enabled parts from the checkboxes. Each ApplyChange
 * method calls CollectInput, which replaces the shared operation field with a fresh, filled
 * operation, and then runs it in one change mode. CompleteEdit runs whatever operation is
 * currently held in INSERT mode.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for PointEditDialog.xaml
    /// </summary>
    public sealed partial class PointEditDialog : PageBase
    {
        /// <summary>
        /// Prepares the controls and the source slot, then puts every checkbox into its starting
        /// state before the dialog is shown.
        /// </summary>
        public PointEditDialog()
        {
            // Creates the XAML controls, so it must run before any call below addresses a control.
            InitializeComponent();

            // Registers the coordinate source under CoordKey, the same group that BuildSchema
            // attaches the coordinate tooltip to.
            RegisterDataSource(FieldKeys.CoordKey, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);

            // With compact output on, the X and Y axis labels stay in their XAML state and are
            // never shown.
            if (!GetPrimarySettings().GetCompactOutput())
                SetLabels(
                    new ControlBinding(FieldKeys.PointXKey, ControlPart.LabelX),
                    new ControlBinding(FieldKeys.PointYKey, ControlPart.LabelY));

            // Slot 0 is filled here so the source list is usable at once; OnInitialized later puts
            // the message hub's current data source into the same slot.
            SetCurrentSource(GetSources()[0]);

            // Null is the third state of these choices, and CollectInput sets neither the Yes flag
            // nor the No flag for it, so every confirm choice starts out unchanged.
            SetCheckedNoNotify(FieldKeys.ConfirmChoice1, null);
            SetCheckedNoNotify(FieldKeys.ConfirmChoice2, null);
            SetCheckedNoNotify(FieldKeys.ConfirmChoice3, null);
            SetCheckedNoNotify(FieldKeys.ConfirmChoice4, null);

            // Walks the group indices from PointXKey (1) to ZpmzKey (14) and unchecks each row, so
            // these rows start excluded from CollectInput; NoteKey (15) and RangeKey (16) lie
            // outside this range and are not touched here.
            for (int l = FieldKeys.PointXKey.GetIndex(); l <= FieldKeys.ZpmzKey.GetIndex(); ++l)
            {
                SetCheckedNoNotify(new ControlBinding((ControlGroup)l, ControlPart.Control1), false);
            }

            // The cadastre and zone fields are pre-filled from the default number prefix of the point settings
            // only when such a code exists. Each field is pre-filled only if its own value is
            // present.
            if (AppHost.GetUserSettings().GetPointSettings().GetNumberPrefix().IsAssigned())
            {
                // The prefix is read from the settings again for each part; cadastre and zone are
                // handled separately, so a prefix that has only one of them fills only that field.
                GCadastreNo cap = AppHost.GetUserSettings().GetPointSettings().GetNumberPrefix().GetCadastreNo();
                if (cap.HasValue())
                    SetCadastreField(FieldKeys.CadastreKey, cap);

                GZoneNumber zpmz = AppHost.GetUserSettings().GetPointSettings().GetNumberPrefix().GetZoneNumber();
                if (zpmz.HasValue())
                    SetZpmzField(FieldKeys.ZpmzKey, zpmz);
            }
        }

        #region Overrides Fns

        /// <summary>
        /// Returns the key read into typeNameKey when the field was initialised.
        /// </summary>
        public override string GetTypeNameKey() => typeNameKey;

        /// <summary>
        /// Returns the key read into keyboardMessagesKey when the field was initialised.
        /// </summary>
        public override string GetFileFastKeybordMessages() => keyboardMessagesKey;

        #region Dialog Init

        /// <summary>
        /// Runs after the controls exist. It raises the view's layer priority, takes the current data
        /// source into the dialog's source slot and checks the precision row with a default value of 3.
        /// </summary>
        public override bool OnInitialized(int nCtrlIndex)
        {
            // Sets a high layer priority for this view through the shared helper before any data
            // is bound.
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.High);

            // Replaces the slot 0 source set in the constructor with the current one, so
            // UpdateEnabledState and CollectInput work on the data source that is active at
            // opening time.
            GetSources().SetSource(0, AppHost.GetMessageHub().GetCurrentDataSource());

            // Checking the precision row means precision is collected by default, unlike the rows
            // unchecked in the constructor.
            SetChecked(new ControlBinding(FieldKeys.PrecisionKey, ControlPart.Control1), true);

            // Writes precision 3 into the field, which CollectInput reads back with
            // TryReadPrecision if the row is still checked.
            SetPrecField(FieldKeys.PrecisionKey, new GPntPrec(3));

            // This posts Refresh so enable states match the checkboxes as soon as the dialog
            // opens.
            PostEvent((BuildNode)EventKind.Refresh);

            // Always reports success.
            return true;
        }
        /// <summary>
        /// Builds the descriptor set once and keeps it in the static bindings field, so every
        /// dialog instance after the first gets the same object back.
        /// </summary>
        public override BindingSet BuildSchema()
        {
            if (bindings == null)
            {
            // Collects the per-row descriptors: five parts for each coordinate and vertex row
            // (Edit and Control1 to Control4), so 7 rows give 35 entries.
            List<CommandDescriptor> hq = new List<CommandDescriptor>();

            // The three coordinate rows share one set of tip strings.
            foreach (ControlGroup h in new[] { FieldKeys.PointXKey, FieldKeys.PointYKey, FieldKeys.PointZKey })
            {
                hq.Add(new CommandDescriptor(new ControlBinding(h, ControlPart.Edit), ResourceStrings6.ChangePointPointUp(), ToolTipHelper.BindingMode.Default));
                hq.Add(new CommandDescriptor(new ControlBinding(h, ControlPart.Control1), ResourceStrings6.ChangePointPointDown(), ToolTipHelper.BindingMode.Default));
                hq.Add(new CommandDescriptor(new ControlBinding(h, ControlPart.Control2), ResourceStrings6.ChangePointSetCoord(), ToolTipHelper.BindingMode.Default));
                hq.Add(new CommandDescriptor(new ControlBinding(h, ControlPart.Control3), ResourceStrings6.ChangePointGoto(), ToolTipHelper.BindingMode.Default));
                hq.Add(new CommandDescriptor(new ControlBinding(h, ControlPart.Control4), ResourceStrings6.ChangePointPnt(), ToolTipHelper.BindingMode.Default));

            }
            // The vertex rows use their own strings for Edit and Control1, but share the
            // set-coordinate, goto and point strings with the coordinate rows.
            foreach (ControlGroup h in new[] { FieldKeys.VertexKey1, FieldKeys.VertexKey2, FieldKeys.VertexKey3, FieldKeys.VertexKey4 })
            {
                hq.Add(new CommandDescriptor(new ControlBinding(h, ControlPart.Edit), ResourceStrings6.ChangePoint2PointUp(), ToolTipHelper.BindingMode.Default));
                hq.Add(new CommandDescriptor(new ControlBinding(h, ControlPart.Control1), ResourceStrings6.ChangePoint2PointDown(), ToolTipHelper.BindingMode.Default));
                hq.Add(new CommandDescriptor(new ControlBinding(h, ControlPart.Control2), ResourceStrings6.ChangePointSetCoord(), ToolTipHelper.BindingMode.Default));
                hq.Add(new CommandDescriptor(new ControlBinding(h, ControlPart.Control3), ResourceStrings6.ChangePointGoto(), ToolTipHelper.BindingMode.Default));
                hq.Add(new CommandDescriptor(new ControlBinding(h, ControlPart.Control4), ResourceStrings6.ChangePointPnt(), ToolTipHelper.BindingMode.Default));
            }

                // Adds the fixed descriptors for the confirm choices, buttons and attribute rows
                // to the row list, and groups the whole set under CoordKey with the coordinate
                // tip.
                bindings = new BindingSet(hq,
                    new CommandDescriptor(FieldKeys.ConfirmChoice1, ResourceStrings6.ConfirmChoice1Tip(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(FieldKeys.ConfirmChoice2, ResourceStrings6.ConfirmChoice2Tip(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(FieldKeys.ConfirmChoice3, ResourceStrings6.ConfirmChoice3Tip(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(FieldKeys.ConfirmChoice4, ResourceStrings6.ConfirmChoice4Tip(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(FieldKeys.CodeButton1, ResourceStrings6.CodeButton1Tip(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(FieldKeys.CodeButton2, ResourceStrings6.CodeButton2Tip(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.CodeKey, ControlPart.Control1), ResourceStrings6.ChangeEditCoordKeyup(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.CodeKey, ControlPart.Code), ResourceStrings6.ChangeEditCoordClick(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.RangeKey, ControlPart.Control1), ResourceStrings6.ChangeExtraLoseFocus(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.RangeKey, ControlPart.Edit1), ResourceStrings6.ChangeExtraKeyDown(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.RangeKey, ControlPart.Edit2), ResourceStrings6.ChangeExtraKeyDownLastEdit(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.NoteKey, ControlPart.Control1), ResourceStrings6.ChangeNoteLosefocus(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.NoteKey, ControlPart.Note), ResourceStrings6.ChangeNoteKeyDown(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.TypeKey, ControlPart.Control1), ResourceStrings6.ChangeTypeLosefocus(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.TypeKey, ControlPart.Type), ResourceStrings6.ChangeTypeKeyDown(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.PrecisionKey, ControlPart.Control1), ResourceStrings6.PrecEditLoseFocus(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.PrecisionKey, ControlPart.Prec), ResourceStrings6.PrecEditKeyDown(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.OriginKey, ControlPart.Control1), ResourceStrings6.ChangeOriginLosefocus(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.OriginKey, ControlPart.Origin), ResourceStrings6.ChangeOriginKeydown(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.OriginKey, ControlPart.Origin), ResourceStrings6.ChangeOriginKeydown(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.HeightPrecisionKey, ControlPart.Control1), ResourceStrings6.Prec3EditLoseFocus(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.HeightPrecisionKey, ControlPart.Prec), ResourceStrings6.Prec3EditKeyDown(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.CadastreKey, ControlPart.Control1), ResourceStrings6.CadastreNoEditLosefocus(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.CadastreKey, ControlPart.CadastreNo), ResourceStrings6.CadastreNoEditkeyDown(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.ZpmzKey, ControlPart.Control1), ResourceStrings6.ZpmzEditLosefocus(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(new ControlBinding(FieldKeys.ZpmzKey, ControlPart.ZpmzNo), ResourceStrings6.ZpmzEditkeyDown(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(FieldKeys.ActionButton2, ResourceStrings6.ActionButton2Tip(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(FieldKeys.ActionButton3, ResourceStrings6.ActionButton3Tip(), ToolTipHelper.BindingMode.Default),
                    new CommandDescriptor(FieldKeys.OkButton, ResourceStrings6.OkButtonTip(), ToolTipHelper.BindingMode.Default)
                    ).WithGroup(FieldKeys.CoordKey, ResourceStrings6.CoordTip());
            }
            // Later calls skip the build above and return the cached set.
            return bindings;
        }

        /// <summary>
        /// The buttons that change data are enabled only when slot 0 holds a source that can be
        /// modified; otherwise each is disabled with the read-only hint.
        /// </summary>
        public override void UpdateEnabledState()
        {
            // An empty slot counts as not modifiable, and the IsDefined check stops CanModify from
            // being called on it.
            bool hq = GetSources().IsDefined(0) && GetSources()[0].CanModify();

            SetEnabled(FieldKeys.OkButton, hq, Strings.ReadOnlyHint());
            SetEnabled(FieldKeys.CodeButton1, hq, Strings.ReadOnlyHint());
            SetEnabled(FieldKeys.CodeButton2, hq, Strings.ReadOnlyHint());
            SetEnabled(FieldKeys.ActionButton2, hq, Strings.ReadOnlyHint());
            SetEnabled(FieldKeys.ActionButton3, hq, Strings.ReadOnlyHint());
        }

        #endregion

        #region Behaviour

        /// <summary>
        /// Handles one event and checks its kind three times in a row, so each branch below runs
        /// only for the event kind it tests.
        /// </summary>
        internal override void ProcessCommand(BuildNode hq)
        {
            // Wraps the command so that MatchesEventField can be passed to LINQ as a predicate
            // bound to this event's source.
            EventFilter ar = new EventFilter();
            ar.Command = hq;

            if (ar.Command.GetKey() == EventKind.Initialized)
            {
                // The hint is cleared first so that an earlier error does not remain when the
                // current source does have a note definition.
                ClearError(FieldKeys.NoteHint);
                if (GetSources()[0] != null && !GetSources()[0].HasDefinition(ItemKind.Note))
                    SetError(FieldKeys.NoteHint, Strings.NoteMissingHint());
            }


            if (ar.Command.GetKey() == EventKind.Clicked)
            {
                // Posting Refresh after every click lets the Refresh branch below re-sync which
                // parts are enabled, for example after a row's checkbox is toggled.
                PostEvent((BuildNode)EventKind.Refresh);

                // Finds the row whose group equals the group of the clicked control and focuses
                // its first input part; for example, clicking CodeButton1 (group CodeKey) focuses
                // the Code part, while the action buttons in ButtonGroupKey match no row and move
                // focus nowhere.
                FieldBinding rw = fieldBindings.Where<FieldBinding>(new Func<FieldBinding, bool>(ar.MatchesEventField)).FirstOrDefault();
                if (rw != null)
                    FocusElement(rw.FieldKey, rw.parts[0], true);

                // ActionButton2, ActionButton3, CodeButton1 and CodeButton2 map to change modes
                // P1, P2, P3 and P4 in that order; any other click only refreshes and focuses.
                if (ar.Command.GetSource() == FieldKeys.ActionButton2) ApplyChange1(ar.Command);
                else if (ar.Command.GetSource() == FieldKeys.ActionButton3) ApplyChange2(ar.Command);
                else if (ar.Command.GetSource() == FieldKeys.CodeButton1) ApplyChange3(ar.Command);
                else if (ar.Command.GetSource() == FieldKeys.CodeButton2) ApplyChange4(ar.Command);

            }
            
            // Re-syncs every row in fieldBindings from its checkbox, leaving the checkbox itself
            // enabled so the row can be switched back on.
            if (ar.Command.GetKey() == EventKind.Refresh)
            {
                foreach (FieldBinding ev in fieldBindings)
                {
                    // Rows whose first part is Any are skipped entirely.
                    if (ev.parts[0] != ControlPart.Any)
                    {
                        // Enabled follows the row checkbox alone: unchecked disables every listed
                        // part of the row.
                        bool ck = false;
                        if (IsChecked(ev.FieldKey, ControlPart.Control1))
                            ck = true;
                        foreach (ControlPart dt in ev.parts)
                            SetEnabled(ev.FieldKey, dt, ck);

                        // Groups 1 to 7 (the X, Y, Z and four vertex rows) also have their mode
                        // parts Control2 to Control8 switched together with the input.
                        if (ev.FieldKey >= FieldKeys.PointXKey && ev.FieldKey <= FieldKeys.VertexKey4)
                        {
                            for (ControlPart bq = ControlPart.Control2; bq <= ControlPart.Control8; ++bq)
                                SetEnabled(ev.FieldKey, bq, ck);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the checked mode part of a row to a code, testing Control2, Control3 and Control4
        /// in that order, so the first checked one wins and a row with none checked gives UNDEF.
        /// </summary>
        internal CategoryCode GetFieldState(ControlGroup mt)
        {
            if (IsChecked(mt, ControlPart.Control2)) return CategoryCode.GetPointDlgCoordBtnX;
            if (IsChecked(mt, ControlPart.Control3)) return CategoryCode.GetPointDlgCoordBtnY;
            if (IsChecked(mt, ControlPart.Control4)) return CategoryCode.GetPointDlgCoordBtnPNT;

            return CategoryCode.GetPointDlgCoordBtnUNDEF;
        }

        /// <summary>
        /// Works as the reverse of GetFieldState: X, Y or PNT checks the matching mode part and
        /// leaves the row checked, while any other code ends with Control1 set to false, so the row
        /// is unchecked.
        /// </summary>
        internal void SetFieldState(ControlGroup mt, CategoryCode qv)
        {
            bool ax = true;

            if (qv == CategoryCode.GetPointDlgCoordBtnX)
                SetChecked(mt, ControlPart.Control2, true);
            else if (qv == CategoryCode.GetPointDlgCoordBtnY)
                SetChecked(mt, ControlPart.Control3, true);
            else if (qv == CategoryCode.GetPointDlgCoordBtnPNT)
                SetChecked(mt, ControlPart.Control4, true);
            else
            {
                SetChecked(mt, ControlPart.Control1, true);
                ax = false;
            }

            SetChecked(mt, ControlPart.Control1, ax);
        }

        /// <summary>
        /// Replaces the operation field with a new operation on source slot 0 and fills its
        /// PointInfo from every checked row. It returns false at the first typed field that fails
        /// to parse, and any flags and values set before that point remain on the discarded
        /// attempt; otherwise it returns true.
        /// </summary>
        internal override bool CollectInput(BuildNode hq)
        {
            // The new operation is stored through this alias, so any operation that was collected
            // earlier is dropped.
            PointEditDialog zo = this;

            PointEditOperation vy = new PointEditOperation();
            vy.SetSource(GetSources()[0]);
            vy.SetOptions(BuilderOptions.BuilderOption.None);
            zo.operation = vy;

            // The state object belongs to the new operation, so every setter below changes the
            // data that Run will use.
            PointInfo bu = operation.GetState();
            // Adds the BATCH option to the None set above when only the selected points are to be
            // changed.
            if (IsSelectedOnly())
            {
                PointEditOperation mh = operation;
                mh.SetOptions(mh.GetOptions() | BuilderOptions.BuilderOption.BATCH);
            }

            // Each confirm choice is tri-state: true adds its Yes flag, false adds its No flag,
            // and null adds neither, leaving that attribute unmarked.
            bool? nullable = GetChecked(FieldKeys.ConfirmChoice1);
            bool flag = true;

            if (nullable.GetValueOrDefault() == flag && nullable.HasValue)
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Confirm1Yes);
            else
            {
                // Reads the same control again and now compares it with false; a null value fails
                // both tests because HasValue is false.
                nullable = GetChecked(FieldKeys.ConfirmChoice1);
                flag = false;

                if (nullable.GetValueOrDefault() == flag && nullable.HasValue)
                    bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Confirm1No);
            }

            // The second choice works like the first, with the Confirm2 flags.
            nullable = GetChecked(FieldKeys.ConfirmChoice2);
            flag = true;

            if (nullable.GetValueOrDefault() == flag && nullable.HasValue)
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Confirm2Yes);
            else
            {
                nullable = GetChecked(FieldKeys.ConfirmChoice2);
                flag = false;

                if (nullable.GetValueOrDefault() == flag && nullable.HasValue)
                    bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Confirm2No);
            }

            // The third choice works like the first, with the Confirm3 flags.
            nullable = GetChecked(FieldKeys.ConfirmChoice3);
            flag = true;

            if (nullable.GetValueOrDefault() == flag && nullable.HasValue)
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Confirm3Yes);
            else
            {
                nullable = GetChecked(FieldKeys.ConfirmChoice3);
                flag = false;

                if (nullable.GetValueOrDefault() == flag && nullable.HasValue)
                    bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Confirm3No);
            }

            // The fourth choice works like the first, with the Confirm4 flags.
            nullable = GetChecked(FieldKeys.ConfirmChoice4);
            flag = true;

            if (nullable.GetValueOrDefault() == flag && nullable.HasValue)
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Confirm4Yes);
            else
            {
                nullable = GetChecked(FieldKeys.ConfirmChoice4);
                flag = false;

                if (nullable.GetValueOrDefault() == flag && nullable.HasValue)
                    bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Confirm4No);
            }

            // A checked coordinate row copies its edit text and its mode code into the matching
            // point of the primary attributes; unlike the attribute rows below, these rows add no
            // SourceRef flag.
            if (IsChecked(FieldKeys.PointXKey, ControlPart.Control1))
            {
                bu.GetPrimaryAttributes().GetPoint1().SetLabel(GetText(FieldKeys.PointXKey, ControlPart.Edit));
                bu.GetPrimaryAttributes().GetPoint1().SetState(GetFieldState(FieldKeys.PointXKey));
            }
            if (IsChecked(FieldKeys.PointYKey, ControlPart.Control1))
            {
                bu.GetPrimaryAttributes().GetPoint2().SetLabel(GetText(FieldKeys.PointYKey, ControlPart.Edit));
                bu.GetPrimaryAttributes().GetPoint2().SetState(GetFieldState(FieldKeys.PointYKey));
            }
            if (IsChecked(FieldKeys.PointZKey, ControlPart.Control1))
            {
                bu.GetPrimaryAttributes().GetPoint3().SetLabel(GetText(FieldKeys.PointZKey, ControlPart.Edit));
                bu.GetPrimaryAttributes().GetPoint3().SetState(GetFieldState(FieldKeys.PointZKey));
            }

            // Vertex rows are reached as VertexKey1's index plus an offset. This needs
            // GPoint.ExtendedInfoCount contiguous groups starting at index 4, and FieldKeys defines four
            // of them (4 to 7). Each flag is cleared first, so an unchecked row is always marked
            // invalid and never keeps a stale value.
            for (int il = 0; il < GPoint.ExtendedInfoCount; ++il)
            {
                // Indexes the state's flag, label and coordinate arrays with the same offset il,
                // so all three stay aligned per vertex row.
                bu.GetValidFlags()[il] = false;
                if (IsChecked((ControlGroup)(il + FieldKeys.VertexKey1.GetIndex()), ControlPart.Control1))
                {
                    bu.GetValidFlags()[il] = true;
                    bu.GetLabels()[il] = GetText((ControlGroup)(FieldKeys.VertexKey1.GetIndex() + il), ControlPart.Edit);
                    bu.GetCoordinates()[il] = GetFieldState((ControlGroup)(FieldKeys.VertexKey1.GetIndex() + il));
                }
            }

            // The code text is read with the command passed in, and both the Code flag and the
            // value are set.
            if (IsChecked(FieldKeys.CodeKey, ControlPart.Control1))
            {
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Code);
                bu.SetPoint(new GPntCode(GetText(FieldKeys.CodeKey, ControlPart.Code, ValueFormatter.ParseOptions.Default, hq)));
            }

            // The range start text becomes the name and the range end text becomes the
            // description; neither is parsed, so empty text is passed on as it is.
            if (IsChecked(FieldKeys.RangeKey, ControlPart.Control1))
            {
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Extra);
                bu.SetName(GetText(FieldKeys.RangeStart));
                bu.SetDescription(GetText(FieldKeys.RangeEnd));
            }

            if (IsChecked(FieldKeys.NoteKey, ControlPart.Control1))
            {
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Note);
                bu.SetNotes(GetText(FieldKeys.NoteKey, ControlPart.Note, ValueFormatter.ParseOptions.Default, hq));
            }

            // A type that fails to parse ends collection with false; the Type flag has already
            // been added to the state by then.
            if (IsChecked(FieldKeys.TypeKey, ControlPart.Control1))
            {
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Type);
                GPntType ov;
                if (!TryReadType(FieldKeys.TypeKey, out ov, hq, ValueFormatter.ParseOptions.None)) return false;
                bu.SetPointType(ov);
            }

            // Precision is read with AllowEmpty, so an empty field does not fail here, unlike type
            // and origin, which use None.
            if (IsChecked(FieldKeys.PrecisionKey, ControlPart.Control1))
            {
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Precision);
                GPntPrec wu;
                if (!TryReadPrecision(FieldKeys.PrecisionKey, out wu, hq, ValueFormatter.ParseOptions.AllowEmpty)) return false;
                bu.SetPrecision(wu);
            }

            // Origin follows the same pattern as type, with no empty value allowed.
            if (IsChecked(FieldKeys.OriginKey, ControlPart.Control1))
            {
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Origin);
                GPntOrigin mh;
                if (!TryReadOrigin(FieldKeys.OriginKey, out mh, hq, ValueFormatter.ParseOptions.None)) return false;
                bu.SetOrigin(mh);
            }

            // Height precision uses the same reader and the same AllowEmpty option as precision,
            // but reads from its own row.
            if (IsChecked(FieldKeys.HeightPrecisionKey, ControlPart.Control1))
            {
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.HeightPrecision);
                GPntPrec ws;
                if (!TryReadPrecision(FieldKeys.HeightPrecisionKey, out ws, hq, ValueFormatter.ParseOptions.AllowEmpty)) return false;
                bu.SetHeightPrecision(ws);
            }

            // The zone number is read with no parse option passed; a failure stops collection.
            if (IsChecked(FieldKeys.ZpmzKey, ControlPart.Control1))
            {
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Zpmz);
                GZoneNumber sp;
                if (!TryReadZpmzNo(FieldKeys.ZpmzKey, out sp, hq)) return false;
                bu.SetZpmzNo(sp);
            }

            // Cadastre is the last row collected; reaching the return means every checked typed
            // field has parsed.
            if (IsChecked(FieldKeys.CadastreKey, ControlPart.Control1))
            {
                bu.SetSourceRef(bu.GetSourceRef() | AttributeFlags.Cadastre);
                GCadastreNo cpa;
                if (!TryReadCadastreNo(FieldKeys.CadastreKey, out cpa, hq)) return false;
                bu.SetCadastreNo(cpa);
            }

            // Signals that the operation is complete and can be run.
            return true;
        }

        /// <summary>
        /// Does not call CollectInput itself, so it runs whatever operation the last CollectInput
        /// left in the field (or the one created by the field initializer if none ran) in INSERT
        /// mode, and reports acceptance whatever Run does.
        /// </summary>
        internal override ResultCode CompleteEdit(BuildNode hq)
        {
            operation.SetMode(BuilderOptions.BuilderMode.INSERT);
            operation.Run();

            return ResultCode.BTN_ACCEPT;
        }


        /// <summary>
        /// Runs in CHANGE_P1 mode only after a successful collection, so a field that fails to
        /// parse leaves the data untouched.
        /// </summary>
        private void ApplyChange1(BuildNode hq)
        {
            if (CollectInput(hq))
            {
                operation.SetMode(BuilderOptions.BuilderMode.CHANGE_P1);
                operation.Run();
            }
        }

        /// <summary>
        /// Same as ApplyChange1 but in CHANGE_P2 mode; triggered by ActionButton3.
        /// </summary>
        private void ApplyChange2(BuildNode hq)
        {
            if (CollectInput(hq))
            {
                operation.SetMode(BuilderOptions.BuilderMode.CHANGE_P2);
                operation.Run();
            }
        }

        /// <summary>
        /// Same pattern in CHANGE_P3 mode; triggered by CodeButton1.
        /// </summary>
        private void ApplyChange3(BuildNode hq)
        {
            if (CollectInput(hq))
            {
                operation.SetMode(BuilderOptions.BuilderMode.CHANGE_P3);
                operation.Run();
            }
        }

        /// <summary>
        /// Same pattern in CHANGE_P4 mode; triggered by CodeButton2.
        /// </summary>
        private void ApplyChange4(BuildNode hq)
        {
            if (CollectInput(hq))
            {
                operation.SetMode(BuilderOptions.BuilderMode.CHANGE_P4);
                operation.Run();
            }
        }


        #endregion

        #region Current point

        /// <summary>
        /// The point shown for editing (GridViewer hands it in before ShowDialog and reads it
        /// back after OK). The dialog keeps that same object; the sources do not say more.
        /// </summary>
        internal void SetCurrentPoint(GPoint point)
        {
            // Stores the reference as given.
            currentPoint = point;
        }

        /// <summary>The point edited by the dialog (the one handed to SetCurrentPoint).</summary>
        internal GPoint GetCurrentPoint() => currentPoint;

        /// <summary>
        /// Whether the info part is enabled (GridViewer passes whether the source is loaded). The
        /// flag is kept; the dialog names no info part, so nothing else follows from it.
        /// </summary>
        internal void SetInfoEnabled(bool enabled)
        {
            // Stores the flag; IsInfoEnabled returns it unchanged.
            infoEnabled = enabled;
        }

        /// <summary>
        /// Returns the value last passed to SetInfoEnabled, or false if it was never called.
        /// </summary>
        internal bool IsInfoEnabled() => infoEnabled;

        /// <summary>
        /// Shows the axis labels of the X and Y rows (the constructor calls it only when compact
        /// output is off).
        /// </summary>
        private void SetLabels(params ControlBinding[] labels)
        {
            // Each given binding is made visible; an empty call shows nothing.
            foreach (ControlBinding label in labels)
                ShowField(label, true);
        }

        /// <summary>
        /// Null until SetCurrentPoint is called.
        /// </summary>
        private GPoint currentPoint;
        /// <summary>
        /// False until SetInfoEnabled is called.
        /// </summary>
        private bool infoEnabled;

        #endregion
        #endregion

        #region ML Fields

        /// <summary>
        /// Static, so every instance shares the one set built by the first BuildSchema call.
        /// </summary>
        private static BindingSet bindings;

        /// <summary>
        /// The two keys are looked up once per instance when the dialog is created and returned by
        /// the override methods above.
        /// </summary>
        private readonly string typeNameKey = CacheDecoder.LookupString(1405750792);
        private readonly string keyboardMessagesKey = CacheDecoder.LookupString(1405750806);

        /// <summary>
        /// Holds the current command so the field match can run as an instance method inside the
        /// Where call.
        /// </summary>
        private sealed class EventFilter
        {
            public BuildNode Command;

            /// <summary>
            /// Compares the row's group with the key of the command's source, so any part of a
            /// group matches that group's row.
            /// </summary>
            internal bool MatchesEventField(FieldBinding l)
            {
                return l.FieldKey == this.Command.GetSource().Key();
            }
        }
        /// <summary>
        /// Group indices are what the loops rely on: rows 1 to 14 are reset in the constructor, 1
        /// to 7 get mode parts in Refresh, and vertex rows are found as 4 plus an offset. A change
        /// to these numbers changes which rows those loops reach.
        /// </summary>
        internal sealed class FieldKeys : KeyHolderBase
        {
            internal static ControlGroup CoordKey = new ControlGroup(0);
            internal static ControlGroup PointXKey = new ControlGroup(1);
            internal static ControlGroup PointYKey = new ControlGroup(2);
            internal static ControlGroup PointZKey = new ControlGroup(3);
            internal static ControlGroup VertexKey1 = new ControlGroup(4);
            internal static ControlGroup VertexKey2 = new ControlGroup(5);
            internal static ControlGroup VertexKey3 = new ControlGroup(6);
            internal static ControlGroup VertexKey4 = new ControlGroup(7);
            internal static ControlGroup CodeKey = new ControlGroup(8);

            /// <summary>
            /// Declared before TypeKey but numbered 16, which places it after the notes group and
            /// outside both index loops.
            /// </summary>
            internal static ControlGroup RangeKey = new ControlGroup(16);

            internal static ControlGroup TypeKey = new ControlGroup(9);
            internal static ControlGroup PrecisionKey = new ControlGroup(10);
            internal static ControlGroup OriginKey = new ControlGroup(11);
            internal static ControlGroup HeightPrecisionKey = new ControlGroup(12);

            internal static ControlGroup CadastreKey = new ControlGroup(13);
            internal static ControlGroup ZpmzKey = new ControlGroup(14);

            internal static ControlGroup NoteKey = new ControlGroup(15);

            internal static ControlGroup ButtonGroupKey = new ControlGroup(20);
            internal static ControlGroup ConfirmGroupKey = new ControlGroup(21);

            /// <summary>
            /// The four confirm choices are parts of one group, group 21, which has no row in
            /// fieldBindings, so clicking them moves focus nowhere.
            /// </summary>
            public static ControlBinding ConfirmChoice1 = new ControlBinding(ConfirmGroupKey, ControlPart.Control1);
            public static ControlBinding ConfirmChoice2 = new ControlBinding(ConfirmGroupKey, ControlPart.Control2);
            public static ControlBinding ConfirmChoice3 = new ControlBinding(ConfirmGroupKey, ControlPart.Control3);
            public static ControlBinding ConfirmChoice4 = new ControlBinding(ConfirmGroupKey, ControlPart.Control4);

            /// <summary>
            /// These buttons belong to the CodeKey group, so a click on them matches the Code row
            /// and focuses its Code part.
            /// </summary>
            public static ControlBinding CodeButton1 = new ControlBinding(CodeKey, ControlPart.Button1);
            public static ControlBinding CodeButton2 = new ControlBinding(CodeKey, ControlPart.Button2);

            /// <summary>
            /// Both action buttons sit in group 20, which has no row in fieldBindings.
            /// </summary>
            public static ControlBinding ActionButton2 = new ControlBinding(ButtonGroupKey, ControlPart.Button2);
            public static ControlBinding ActionButton3 = new ControlBinding(ButtonGroupKey, ControlPart.Button3);

            /// <summary>
            /// Range start and end are the Edit1 and Edit2 parts that the range row enables
            /// together.
            /// </summary>
            public static ControlBinding RangeStart = new ControlBinding(RangeKey, ControlPart.Edit1);
            public static ControlBinding RangeEnd = new ControlBinding(RangeKey, ControlPart.Edit2);

            /// <summary>
            /// The note hint is the same Note part the note row edits, so the missing-note error is
            /// shown on that input.
            /// </summary>
            public static ControlBinding NoteHint = new ControlBinding(NoteKey, ControlPart.Note);

            /// <summary>
            /// OK is bound to the none group rather than to any attribute row.
            /// </summary>
            public static ControlBinding OkButton = new ControlBinding(ControlGroup.GetNone(), ControlPart.BtnOk);
        }

        /// <summary>
        /// Pairs a row group with the input parts that Refresh enables from its checkbox; the first
        /// part is the one focused on a click.
        /// </summary>
        private sealed class FieldBinding
        {
            /// <summary>
            /// The row's group, compared with click sources in MatchesEventField and used as the
            /// row for Refresh.
            /// </summary>
            public readonly ControlGroup FieldKey;
            /// <summary>
            /// Ordered: index 0 is the part that receives focus.
            /// </summary>
            public readonly ControlPart[] parts;

            public FieldBinding(ControlGroup l, params ControlPart[] m)
            {
                this.FieldKey = l;
                this.parts = m;
            }
        }

        /// <summary>
        /// Replaced by every CollectInput call; until the first one, it holds an operation with no
        /// source set.
        /// </summary>
        private PointEditOperation operation = new PointEditOperation();

        /// <summary>
        /// Lists the fourteen rows that Refresh manages and that clicks can focus; the range row is
        /// the only one with two parts, and the action and confirm groups are absent.
        /// </summary>
        private readonly PointEditDialog.FieldBinding[] fieldBindings = new PointEditDialog.FieldBinding[]{
            new PointEditDialog.FieldBinding(FieldKeys.PointXKey, new[]{ControlPart.Edit}), new PointEditDialog.FieldBinding(FieldKeys.PointYKey, new[]{ControlPart.Edit}), new PointEditDialog.FieldBinding(FieldKeys.PointZKey, new[]{ControlPart.Edit}),
            new PointEditDialog.FieldBinding(FieldKeys.CodeKey, new[]{ControlPart.Code}),
            new PointEditDialog.FieldBinding(FieldKeys.RangeKey, new[]{ControlPart.Edit1, ControlPart.Edit2}),
            new PointEditDialog.FieldBinding(FieldKeys.NoteKey, new[]{ControlPart.Note}),
            new PointEditDialog.FieldBinding(FieldKeys.TypeKey, new[]{ControlPart.Type}), new PointEditDialog.FieldBinding(FieldKeys.PrecisionKey, new[]{ControlPart.Prec}),
            new PointEditDialog.FieldBinding(FieldKeys.OriginKey, new[]{ControlPart.Origin}),
            new PointEditDialog.FieldBinding(FieldKeys.HeightPrecisionKey, new[]{ControlPart.Prec}),
            new PointEditDialog.FieldBinding(FieldKeys.CadastreKey, new[]{ControlPart.CadastreNo}),
            new PointEditDialog.FieldBinding(FieldKeys.ZpmzKey, new[]{ControlPart.ZpmzNo}),
            new PointEditDialog.FieldBinding(FieldKeys.VertexKey1, new[]{ControlPart.Edit}), new PointEditDialog.FieldBinding(FieldKeys.VertexKey2, new[]{ControlPart.Edit}),
            new PointEditDialog.FieldBinding(FieldKeys.VertexKey3, new[]{ControlPart.Edit}), new PointEditDialog.FieldBinding(FieldKeys.VertexKey4, new[]{ControlPart.Edit})};

        #endregion
    }
}
