/*
 * Hosts a tabbed editor for a single point, moving data between the point object and two field
 * groups: the main coordinates group and the projection group. SetCurrentPoint stores the point
 * and dispatches an Update event, and HandleEvent then fills every field from the point and its
 * data source. ApplyChanges writes the fields back onto the same point, stopping at the first
 * field that fails to parse. The coordinates and projection radio buttons decide which fields are
 * editable and which geometry ApplyChanges rebuilds. Copy, swap and clear buttons work only on
 * field text, and mark fields modified where ApplyChanges must pick them up.
 */
using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    ///   <para>UI_CoreEdit.xaml</para>
    /// </summary>
    public sealed partial class UI_CoreEdit : TabWindowBase
    {
        /// <summary>
        /// Static, so one remembered focus target is shared by every instance of this view.
        /// LoadState writes it and the Update branch of HandleEvent reads it back.
        /// </summary>
        private static ControlBinding lastFocusedControl;
        /// <summary>
        /// The point being edited. It is read through GetCurrentPoint and must be changed through
        /// SetCurrentPoint so the fields get refreshed.
        /// </summary>
        private GPoint currentPoint;
        private readonly string title = "ctrlCoreEdit£qnsk0t7★j";
        private readonly string viewKey = "WPF_UI_CoreEdit£2mdxnt7r★p*htb";

        /// <summary>
        /// One descriptor per control, pairing its binding with a resource label. DateObservedKey
        /// alone uses ToolTip mode and the rest use Content. GetColumnDefinitions returns this
        /// shared set to the base class.
        /// </summary>
        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(ControlKeys.LockedCheck, ResourceStrings6.LockedLabel(), ToolTipHelper.BindingMode.Content),
            new CommandDescriptor(ControlKeys.HighlightedCheck, ResourceStrings6.HighlightedLabel(), ToolTipHelper.BindingMode.Content),
            new CommandDescriptor(ControlKeys.AuxiliaryCheck, ResourceStrings6.AuxiliaryLabel(), ToolTipHelper.BindingMode.Content),
            new CommandDescriptor(ControlKeys.DeactivatedCheck, ResourceStrings6.DeactivatedLabel(), ToolTipHelper.BindingMode.Content),
            new CommandDescriptor(ControlKeys.SwapButton, ResourceStrings6.SwapLabel(), ToolTipHelper.BindingMode.Content),
            new CommandDescriptor(ControlKeys.CopyButton, ResourceStrings6.CopyLabel(), ToolTipHelper.BindingMode.Content),
            new CommandDescriptor(ControlKeys.ClearButton, ResourceStrings6.ClearLabel(), ToolTipHelper.BindingMode.Content),
            new CommandDescriptor(ControlKeys.CoordinatesRadio, ResourceStrings6.CoordinatesLabel(), ToolTipHelper.BindingMode.Content),
            new CommandDescriptor(ControlKeys.ProjectionRadio, ResourceStrings6.ProjectionLabel(), ToolTipHelper.BindingMode.Content),
            new CommandDescriptor(ControlKeys.OpenDetailsButton, ResourceStrings6.OpenDetailsLabel(), ToolTipHelper.BindingMode.Content),
            new CommandDescriptor(ControlKeys.DateObservedKey, ResourceStrings6.DateObservedLabel(), ToolTipHelper.BindingMode.ToolTip),
            new CommandDescriptor(ControlKeys.ExtendedInfoCombo, ResourceStrings6.ExtendedInfoLabel(), ToolTipHelper.BindingMode.Content),
            new CommandDescriptor(ControlKeys.ExtendedInfoValue, ResourceStrings6.ExtendedInfoValueLabel(), ToolTipHelper.BindingMode.Content)
        });

        public UI_CoreEdit()
        {
            // InitializeComponent must run before any SetChecked or AddComboItem call, because
            // those work on the loaded controls.
            InitializeComponent();

            // The coordinates radio is checked before UpdateControlStates so that its first pass
            // has a radio state to read. Null is passed because UpdateControlStates never reads
            // its argument.
            SetChecked(ControlKeys.CoordinatesRadio, true);

            UpdateControlStates(null);

            // Running index of each added combo item. It keeps combo positions in the same order
            // as GetEntries(), which RefreshPointSummary depends on when it maps the selected
            // index back to a level.
            int ExInfoNameIndex = 0;
            foreach (PointIndex item in MapTiles.GetLevels().GetEntries())
            {
                // Each label is the fixed prefix followed by the entry width, so a width of 1000
                // gives "[Type f :1000".
                AddComboItem(ControlKeys.ExtendedInfoCombo, "[Type f :" + item.GetWidth().ToString());

                // Preselects the entry whose width is 1000. If several match, the last one wins;
                // if none match, the constructor leaves the combo with no selection.
                if (item.GetWidth() == 1000)
                {
                    SetSelectedIndex(ControlKeys.ExtendedInfoCombo, ExInfoNameIndex);
                }

                ExInfoNameIndex++;
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetTitle() => title;

        public override bool TryHandleCommand(int aL)
        {
            // Works as a fixed entry point: it loads the "MainData" source, looks up one
            // hard-coded point id, shows it and opens the source in the document manager. It
            // returns true whatever the lookup gives.
            AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Normal);
            GDataSource DS = AppHelpers.CreateSourceFromKey("MainData");

            var Pnt = new GPntId(new GNumPrefix(62514104213L), new GNum(401));

            // The point is set before DocumentManager.Open, so the Update dispatched by
            // SetCurrentPoint fills the fields before the document is opened.
            SetCurrentPoint(DS.FindPoint(Pnt, DrawFlags.None));

            DocumentManager.Open(DS, null);

            FirstExpander.IsExpanded = true;

            return true;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override string GetViewKey() => viewKey;

        [System.Runtime.CompilerServices.SpecialName]
        public override BindingSet GetColumnDefinitions()
        {
            return bindings;
        }

        public GPoint GetCurrentPoint()
        {
            return currentPoint;
        }

        public void SetCurrentPoint(GPoint value)
        {
            // The field is assigned before the dispatch because the Update handler reads the point
            // back through GetCurrentPoint.
            currentPoint = value;
            // The EventKind is cast to a BuildNode and dispatched. HandleEvent's Update branch
            // then repopulates all fields, radios, check boxes and focus.
            Dispatch((BuildNode)EventKind.Update);
        }

        /// <summary>
        /// Disables or enables the extended information controls.
        /// </summary>
        /// <param name="AEnable">If false, the controls are disabled. If not, they are enabled.</param>
        public void SetInfoEnabled(bool AEnable)
        {
            // SetReadOnly takes a "read-only" flag, so the enable request is inverted once here
            // and the same value is applied to the three info fields.
            bool Disable = !AEnable;

            SetReadOnly(new ControlBinding(ControlKeys.InfoGroup, FieldId.Info1), Disable);
            SetReadOnly(new ControlBinding(ControlKeys.InfoGroup, FieldId.Info2), Disable);
            SetReadOnly(new ControlBinding(ControlKeys.InfoGroup, FieldId.Info3), Disable);
        }

        private void MarkCoordinatesModified(ControlGroup AGroup)
        {
            // Only X, Y and Z are flagged. ApplyChanges writes secondary coordinates only for
            // modified projection fields, while precision is read on every save anyway.
            SetFieldModified(AGroup, FieldId.X, true);
            SetFieldModified(AGroup, FieldId.Y, true);
            SetFieldModified(AGroup, FieldId.Z, true);
        }

        private void CopyCoordinates()
        {
            // X, Y, Z and precision text are copied as raw strings from the coordinates group to
            // the projection group, with no parsing. Parsing happens later in ApplyChanges.
            string TextBoxValue = GetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.X));
            SetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.X), TextBoxValue);
            TextBoxValue = GetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Y));
            SetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.Y), TextBoxValue);
            TextBoxValue = GetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Z));
            SetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.Z), TextBoxValue);

            string TextBoxPrec = GetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Prec));
            SetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.Prec), TextBoxPrec);

            // Without this, ApplyChanges would skip the copied projection X/Y/Z, because it only
            // reads projection coordinates whose field is flagged modified.
            MarkCoordinatesModified(ControlKeys.ProjectionGroup);
        }

        /// <summary>
        /// Swaps the values between the coordinates group and the projection group.
        /// </summary>
        private void SwapCoordinates()
        {
            // Both sides of each pair are read before either is written, so neither value is lost.
            // For example, coordinates X "10" and projection X "20" become "20" and "10".
            string TextBoxValueMin = GetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.X));
            string TextBoxValueMax = GetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.X));
            SetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.X), TextBoxValueMax);
            SetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.X), TextBoxValueMin);

            TextBoxValueMin = GetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Y));
            TextBoxValueMax = GetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.Y));
            SetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Y), TextBoxValueMax);
            SetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.Y), TextBoxValueMin);

            TextBoxValueMin = GetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Z));
            TextBoxValueMax = GetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.Z));
            SetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Z), TextBoxValueMax);
            SetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.Z), TextBoxValueMin);

            string TextBoxPrecMin = GetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Prec));
            string TextBoxPrecMax = GetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.Prec));
            SetText(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Prec), TextBoxPrecMax);
            SetText(new ControlBinding(ControlKeys.ProjectionGroup, FieldId.Prec), TextBoxPrecMin);

            // Both groups are flagged. The coordinates flags matter in ApplyChanges when the point
            // has no info in coordinates mode, and the projection flags matter on every save.
            MarkCoordinatesModified(ControlKeys.CoordinatesGroup);
            MarkCoordinatesModified(ControlKeys.ProjectionGroup);
        }

        private void ClearProjection()
        {
            // Clears the projection group through the base ClearGroup and sets no modified flags
            // itself.
            ClearGroup(ControlKeys.ProjectionGroup);
        }

        internal override bool LoadState(BuildNode ARecMsg)
        {
            // Records whichever control has focus so the next Update can put focus back there. The
            // stored value is overwritten on each call, including with null.
            lastFocusedControl = GetFocusedBinding();
            return true;
        }

        public void UpdateControlStates(BuildNode ARecMsg)
        {
            // The radio decides which trio is editable. When coordinates is checked, X/Y/Z become
            // read-only and latitude/longitude/Height2 stay editable; when it is unchecked, the
            // read-only flags swap. The message argument is not used.
            bool UseCoordinates = IsChecked(ControlKeys.CoordinatesRadio);
            SetReadOnly(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.X), UseCoordinates);
            SetReadOnly(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Y), UseCoordinates);
            SetReadOnly(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Z), UseCoordinates);
            SetReadOnly(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Latitude), !UseCoordinates);
            SetReadOnly(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Longitude), !UseCoordinates);
            SetReadOnly(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Height2), !UseCoordinates);
        }

        public void RefreshPointSummary()
        {
            // Does nothing when there is no point. The range check also covers -1, which is the
            // index when nothing is selected.
            if (GetCurrentPoint() != null)
            {
                int SelectedIndex = GetSelectedIndex(ControlKeys.ExtendedInfoCombo);
                if (SelectedIndex >= 0 && SelectedIndex < MapTiles.GetLevels().GetEntries().Count)
                {
                    // The combo index is used directly as an index into the level list. This works
                    // because the constructor added one item per entry in the same order.
                    PointIndex Level = MapTiles.GetLevels().GetEntries()[SelectedIndex];
                    BoundingFilter Label = MapTiles.CreateTileLabel(GetCurrentPoint(), Level.GetLevel(), LoadFlags.None);
                    // When no label is produced, the value field keeps whatever text it showed
                    // before.
                    if (Label != null)
                    {
                        SetFieldValue(ControlKeys.ExtendedInfoValue, Label.GetLabel());
                    }
                }
            }
        }

        internal override void HandleEvent(BuildNode ARecMsg)
        {
            // Three independent checks follow: Update, a combo selection change, and a click. Only
            // the click branch returns early, once per matched source.
            if (ARecMsg.GetKey() == EventKind.Update)
            {
                if (GetCurrentPoint() != null)
                {
                    GPoint M;
                    // The point's Geometry() result is used as the data source only when it is a
                    // GDataSource. Otherwise the handler logs and returns before filling fields or
                    // restoring focus.
                    var DS = (object)GetCurrentPoint().Geometry() as GDataSource;

                    if (DS == null)
                    {
                        Logger.Log("The data source identification for the core edit tab is Null");
                        return;
                    }

                    if (DS.IsPending())
                    {
                        // When the source is pending, the secondary settings are replaced with a
                        // Clone() of themselves, and the source precision is then applied through
                        // the getter.
                        SetSecondarySettings(GetSecondarySettings().Clone());
                        GetSecondarySettings().ApplyPrecision(DS.GetPrecision());
                    }

                    GPntGeometry Primary, Geographic;

                    var DateObserved = new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.DateObserved);
                    // Read-only is cleared first so a hint set for a previous point does not stay
                    // on. The string overload is then used only when the source has no
                    // date-observed definition.
                    SetReadOnly(DateObserved, false);
                    if (DS != null && !DS.HasDefinition(ItemKind.DateObserved))
                    {
                        SetReadOnly(DateObserved, Strings.UnsupportedFieldHint());
                    }

                    var Note = new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Note);
                    // Uses the same reset-then-hint pattern as the date field, driven by whether
                    // the source defines notes.
                    SetReadOnly(Note, false);
                    if (DS != null && !DS.HasDefinition(ItemKind.Note))
                    {
                        SetReadOnly(Note, Strings.UnsupportedFieldHint());
                    }

                    M = GetCurrentPoint().GetTypedItem();
                    Primary = M.GetPrimaryGeometry();
                    Geographic = M.GetGeographicGeometry();

                    // Points with info open in projection mode and others in coordinates mode.
                    // This choice decides which way a missing geometry is derived.
                    if (GetCurrentPoint().HasInfo())
                    {
                        SetChecked(ControlKeys.ProjectionRadio, true);
                        if (!Primary.IsFixed() && Geographic.IsFixed() && AppHost.GetOriginPoint() != null)
                        {
                            AppHost.GetOriginPoint().TryGetGeometryAlt(Geographic, out Primary);
                        }
                    }
                    else
                    {
                        SetChecked(ControlKeys.CoordinatesRadio, true);
                        if (Primary.IsFixed() && !Geographic.IsFixed() && AppHost.GetOriginPoint() != null)
                        {
                            AppHost.GetOriginPoint().TryGetGeometry(Primary, out Geographic);
                        }
                    }

                    // Both geometries are written into the coordinates group, geographic first and
                    // then primary. The secondary geometry, precision, cadastre and zone numbers
                    // go to the projection group.
                    SetPointDetails(ControlKeys.CoordinatesGroup, M);
                    SetPntGeometry(ControlKeys.CoordinatesGroup, Geographic);
                    SetPntGeometry(ControlKeys.CoordinatesGroup, Primary);
                    SetOriginField(ControlKeys.CoordinatesGroup, Primary.GetOrigin());
                    SetPntGeometry(ControlKeys.ProjectionGroup, M.GetSecondaryGeometry());
                    SetPrecField(ControlKeys.ProjectionGroup, M.GetSecondaryGeometry().GetPrecision());
                    SetCadastreField(ControlKeys.ProjectionGroup, M.GetCadastreNo());
                    SetZpmzField(ControlKeys.ProjectionGroup, M.GetZpmzNo());

                    // Runs after the point is loaded so the combo summary matches the new point.
                    RefreshPointSummary();

                    SetChecked(ControlKeys.HighlightedCheck, M.HasAttribute(DataObjectAttributes.Highlighted));
                    SetChecked(ControlKeys.LockedCheck, M.HasAttribute(DataObjectAttributes.Locked));
                    SetChecked(ControlKeys.AuxiliaryCheck, M.HasAttribute(DataObjectAttributes.Auxiliary));
                    SetChecked(ControlKeys.DeactivatedCheck, M.HasAttribute(DataObjectAttributes.Deactivated));

                    if (DS != null)
                    {
                        // Each extended slot i uses two fields: the caption at field 65+i and the
                        // value at 60+i. For example, slot 0 uses fields 65 and 60. ApplyChanges
                        // reads values back from the same 60+i fields.
                        for (int i = 0; i < GPoint.ExtendedInfoCount; i++)
                        {
                            string ExInfoCaption = DS.GetGeometryNames().GetItems()[i].GetLabel();

                            // A blank caption leaves the caption field as it was. The value field,
                            // by contrast, is always written.
                            if (!(string.IsNullOrWhiteSpace(ExInfoCaption)))
                            {
                                SetFieldValue(new ControlBinding(ControlKeys.InfoGroup, (FieldId)(65 + i)), ExInfoCaption + CacheDecoder.LookupString(1405701916));
                            }

                            var sVal = string.Empty;
                            if (M.HasIndex(i))
                            {
                                // The geometry name entry is used as the format string, and the
                                // slot value is inserted into it. A slot without an index is shown
                                // as an empty string.
                                sVal = string.Format(DS.GetGeometryNames().GetItems()[i].GetName(), M.GetExtendedInfo(i).GetValue());
                            }

                            SetFieldValue(new ControlBinding(ControlKeys.InfoGroup, (FieldId)(60 + i)), sVal);
                        }
                    }

                    UpdateControlStates(ARecMsg);
                }

                if (lastFocusedControl != null)
                {
                    FocusElement(lastFocusedControl, true);
                }
                else
                {
                    FocusElement(new ControlBinding(ControlKeys.CoordinatesGroup, FieldId.Prefix), true);
                }
            }

            // Only a selection change from the extended-info combo triggers a refresh. Selection
            // events from other sources fall through.
            if (ARecMsg.GetKey() == EventKind.SelectionChanged && ARecMsg.GetSource() == ControlKeys.ExtendedInfoCombo)
            {
                RefreshPointSummary();
            }

            if (ARecMsg.GetKey() == EventKind.Click)
            {
                if (ARecMsg.GetSource() == ControlKeys.CoordinatesRadio)
                {
                    // Both radios lead to the same state update, because UpdateControlStates reads
                    // which radio is checked rather than which one was clicked.
                    UpdateControlStates(ARecMsg);
                    return;
                }

                if (ARecMsg.GetSource() == ControlKeys.ProjectionRadio)
                {
                    UpdateControlStates(ARecMsg);
                    return;
                }

                if (ARecMsg.GetSource() == ControlKeys.CopyButton)
                {
                    CopyCoordinates();
                    return;
                }

                if (ARecMsg.GetSource() == ControlKeys.SwapButton)
                {
                    SwapCoordinates();
                    return;
                }

                if (ARecMsg.GetSource() == ControlKeys.ClearButton)
                {
                    ClearProjection();
                    return;
                }

                if (ARecMsg.GetSource() == ControlKeys.OpenDetailsButton)
                {
                    // Opens a modal details dialog on a fixed page. Control returns here after it
                    // closes.
                    var DetailsView = new ConnectedView();
                    DetailsView.SelectPage(ConnectedView.ControlIds.PageGroup400Tab4);
                    DetailsView.ShowDialog();
                }
            }
        }

        internal override bool ApplyChanges(BuildNode ARecMsg)
        {
            var Ce = GetCurrentPoint();
            GCoordinate Coordinate;

            if (!TryGetFullPointId(ControlKeys.CoordinatesGroup, out GPntId LP, ARecMsg, ValueFormatter.ParseOptions.Complete))
            {
                return false;
            }

            Ce.SetPntId(LP);

            if (!ReadControlFlags(ControlKeys.CoordinatesGroup, Ce, ARecMsg, ValueFormatter.ParseOptions.Required))
            {
                return false;
            }

            if (!ReadPointAttributes(ControlKeys.CoordinatesGroup, Ce, ARecMsg, ValueFormatter.ParseOptions.None))
            {
                return false;
            }

            // Projection precision is read as Required on every save, whether or not the field was
            // modified.
            if (!TryReadPrecision(ControlKeys.ProjectionGroup, out GPntPrec oCPrec, ARecMsg, ValueFormatter.ParseOptions.Required))
            {
                return false;
            }

            Ce.GetSecondaryGeometry().SetPrecision(oCPrec);

            if (!TryReadZpmzNo(ControlKeys.ProjectionGroup, out GZoneNumber oZoneNumber, ARecMsg))
            {
                return false;
            }

            Ce.SetZoneNumber(oZoneNumber);

            if (!TryReadCadastreNo(ControlKeys.ProjectionGroup, out GCadastreNo OCadastralTerritory, ARecMsg))
            {
                return false;
            }

            Ce.SetCadastreNo(OCadastralTerritory);

            // All four attribute check boxes are written on every save, so clearing a box removes
            // the attribute.
            Ce.SetAttribute(DataObjectAttributes.Highlighted, IsChecked(ControlKeys.HighlightedCheck));
            Ce.SetAttribute(DataObjectAttributes.Locked, IsChecked(ControlKeys.LockedCheck));
            Ce.SetAttribute(DataObjectAttributes.Auxiliary, IsChecked(ControlKeys.AuxiliaryCheck));
            Ce.SetAttribute(DataObjectAttributes.Deactivated, IsChecked(ControlKeys.DeactivatedCheck));

            // Captured before any geometry is cleared, so both branches decide using the point's
            // state at the time of saving.
            bool HasInfo = Ce.HasInfo();

            // In coordinates mode the geographic geometry is cleared and the primary geometry
            // rebuilt. In projection mode the primary geometry is cleared and the geographic
            // geometry rebuilt.
            if (IsChecked(ControlKeys.CoordinatesRadio))
            {
                Ce.GetGeographicGeometry().Clear();
                Ce.SetGeographicPosition(false);

                // In coordinates mode each axis is written when the point has info or the field
                // was modified. For example, with no info and only Y edited, X and Z keep their
                // old primary values.
                if (HasInfo || IsFieldModified(ControlKeys.CoordinatesGroup, FieldId.X))
                {
                    // An empty field clears that coordinate instead of failing.
                    if (IsFieldEmpty(ControlKeys.CoordinatesGroup, FieldId.X))
                    {
                        Ce.GetPrimaryGeometry().ClearCoordinateA();
                    }
                    else
                    {
                        // A parse failure is detected after the fact: the parsed value is stored,
                        // read back, and the save fails if it has no value.
                        Ce.GetPrimaryGeometry().SetCoordinateA(ParseCoordinate(ControlKeys.CoordinatesGroup, FieldId.X, null, ValueFormatter.ParseOptions.Complete));
                        Coordinate = Ce.GetPrimaryGeometry().GetCoordinateA();
                        if (!Coordinate.HasValue()) return false;
                    }
                }

                if (HasInfo || IsFieldModified(ControlKeys.CoordinatesGroup, FieldId.Y))
                {
                    if (IsFieldEmpty(ControlKeys.CoordinatesGroup, FieldId.Y))
                    {
                        Ce.GetPrimaryGeometry().ClearCoordinateB();
                    }
                    else
                    {
                        Ce.GetPrimaryGeometry().SetCoordinateB(ParseCoordinate(ControlKeys.CoordinatesGroup, FieldId.Y, null, ValueFormatter.ParseOptions.Complete));
                        Coordinate = Ce.GetPrimaryGeometry().GetCoordinateB();
                        if (!Coordinate.HasValue()) return false;
                    }
                }

                if (HasInfo || IsFieldModified(ControlKeys.CoordinatesGroup, FieldId.Z))
                {
                    if (IsFieldEmpty(ControlKeys.CoordinatesGroup, FieldId.Z))
                    {
                        Ce.GetPrimaryGeometry().ClearCoordinateC();
                    }
                    else
                    {
                        Ce.GetPrimaryGeometry().SetCoordinateC(ParseCoordinate(ControlKeys.CoordinatesGroup, FieldId.Z, null, ValueFormatter.ParseOptions.Complete));
                        Coordinate = Ce.GetPrimaryGeometry().GetCoordinateC();
                        if (!Coordinate.HasValue()) return false;
                    }
                }
            }
            else if (IsChecked(ControlKeys.ProjectionRadio))
            {
                Ce.GetPrimaryGeometry().Clear();
                Ce.SetGeographicPosition(true);

                // Uses the inverse condition from coordinates mode: a point without info rewrites
                // all three geographic fields, and one with info rewrites only the modified ones.
                if (!HasInfo || IsFieldModified(ControlKeys.CoordinatesGroup, FieldId.Latitude))
                {
                    if (IsFieldEmpty(ControlKeys.CoordinatesGroup, FieldId.Latitude))
                    {
                        // An empty field here calls a reset on the point rather than clearing a
                        // coordinate. The same applies to longitude and Height2 below.
                        Ce.ResetGeographicPrecision();
                    }
                    else
                    {
                        Ce.GetGeographicGeometry().SetCoordinateD(ParseCoordinate(ControlKeys.CoordinatesGroup, FieldId.Latitude, null, ValueFormatter.ParseOptions.Complete));
                        Coordinate = Ce.GetGeographicGeometry().GetCoordinateD();
                        if (!Coordinate.HasValue()) return false;
                    }
                }

                if (!HasInfo || IsFieldModified(ControlKeys.CoordinatesGroup, FieldId.Longitude))
                {
                    if (IsFieldEmpty(ControlKeys.CoordinatesGroup, FieldId.Longitude))
                    {
                        Ce.ResetGeographicOrigin();
                    }
                    else
                    {
                        Ce.GetGeographicGeometry().SetCoordinateE(ParseCoordinate(ControlKeys.CoordinatesGroup, FieldId.Longitude, null, ValueFormatter.ParseOptions.Complete));
                        Coordinate = Ce.GetGeographicGeometry().GetCoordinateE();
                        if (!Coordinate.HasValue()) return false;
                    }
                }

                if (!HasInfo || IsFieldModified(ControlKeys.CoordinatesGroup, FieldId.Height2))
                {
                    if (IsFieldEmpty(ControlKeys.CoordinatesGroup, FieldId.Height2))
                    {
                        Ce.ResetGeographicCoordinate();
                    }
                    else
                    {
                        Ce.GetGeographicGeometry().SetCoordinateF(ParseCoordinate(ControlKeys.CoordinatesGroup, FieldId.Height2, null, ValueFormatter.ParseOptions.Complete));
                        Coordinate = Ce.GetGeographicGeometry().GetCoordinateF();
                        if (!Coordinate.HasValue()) return false;
                    }
                }
            }

            // Projection coordinates are written only when their field was modified, whichever
            // radio is checked. This is why copy and swap set the modified flags.
            if (IsFieldModified(ControlKeys.ProjectionGroup, FieldId.X))
            {
                if (IsFieldEmpty(ControlKeys.ProjectionGroup, FieldId.X))
                {
                    Ce.GetSecondaryGeometry().ClearCoordinateA();
                }
                else
                {
                    Ce.GetSecondaryGeometry().SetCoordinateA(ParseCoordinate(ControlKeys.ProjectionGroup, FieldId.X, null, ValueFormatter.ParseOptions.Complete));
                    Coordinate = Ce.GetSecondaryGeometry().GetCoordinateA();
                    if (!Coordinate.HasValue()) return false;
                }
            }

            if (IsFieldModified(ControlKeys.ProjectionGroup, FieldId.Y))
            {
                if (IsFieldEmpty(ControlKeys.ProjectionGroup, FieldId.Y))
                {
                    Ce.GetSecondaryGeometry().ClearCoordinateB();
                }
                else
                {
                    Ce.GetSecondaryGeometry().SetCoordinateB(ParseCoordinate(ControlKeys.ProjectionGroup, FieldId.Y, null, ValueFormatter.ParseOptions.Complete));
                    Coordinate = Ce.GetSecondaryGeometry().GetCoordinateB();
                    if (!Coordinate.HasValue()) return false;
                }
            }

            if (IsFieldModified(ControlKeys.ProjectionGroup, FieldId.Z))
            {
                if (IsFieldEmpty(ControlKeys.ProjectionGroup, FieldId.Z))
                {
                    Ce.GetSecondaryGeometry().ClearCoordinateC();
                }
                else
                {
                    Ce.GetSecondaryGeometry().SetCoordinateC(ParseCoordinate(ControlKeys.ProjectionGroup, FieldId.Z, null, ValueFormatter.ParseOptions.Complete));
                    Coordinate = Ce.GetSecondaryGeometry().GetCoordinateC();
                    if (!Coordinate.HasValue()) return false;
                }
            }

            for (int i = 0; i < GPoint.ExtendedInfoCount; i++)
            {
                // A value that is empty, fails to parse, or is not ready clears the slot with a
                // default entry rather than failing the save. Only parsed numbers are stored, as
                // doubles.
                if (ReadNumber(ControlKeys.InfoGroup, (FieldId)(60 + i), out GNumericItem oNumeric, ValueFormatter.ParseOptions.AllowEmpty) && oNumeric.IsReady())
                {
                    Ce.SetExtendedInfoAt(i, new GPntExtendedInfo(new double?((double)oNumeric)));
                }
                else
                {
                    Ce.SetExtendedInfoAt(i, default(GPntExtendedInfo));
                }
            }

            return true;
        }

        /// <summary>
        /// Accept is returned for every message, whatever ApplyChanges did.
        /// </summary>
        internal override ResultCode GetDialogResult(BuildNode ARecMsg) => ResultCode.Accept;

        /// <summary>
        /// Groups are numbered 0 to 5, and each binding pairs a group with a field id. The same
        /// field id, such as Button1, names different controls in different groups, so both parts
        /// are needed to identify a control.
        /// </summary>
        internal sealed class ControlKeys : KeyHolderBase
        {
            internal static readonly ControlGroup CoordinatesGroup = new ControlGroup(0);
            internal static readonly ControlGroup ProjectionGroup = new ControlGroup(1);
            internal static readonly ControlGroup LockGroup = new ControlGroup(2);
            internal static readonly ControlGroup ToggleGroup = new ControlGroup(3);
            internal static readonly ControlGroup InfoGroup = new ControlGroup(4);
            internal static readonly ControlGroup ActionGroup = new ControlGroup(5);
            internal static readonly ControlBinding LockedCheck = new ControlBinding(ActionGroup, FieldId.Button1);
            internal static readonly ControlBinding HighlightedCheck = new ControlBinding(ActionGroup, FieldId.Button2);
            internal static readonly ControlBinding AuxiliaryCheck = new ControlBinding(ActionGroup, FieldId.Button3);
            internal static readonly ControlBinding DeactivatedCheck = new ControlBinding(ActionGroup, FieldId.Button4);
            internal static readonly ControlBinding SwapButton = new ControlBinding(ProjectionGroup, FieldId.Button1);
            internal static readonly ControlBinding CopyButton = new ControlBinding(ProjectionGroup, FieldId.Button2);
            internal static readonly ControlBinding ClearButton = new ControlBinding(ProjectionGroup, FieldId.Button3);
            /// <summary>
            /// The two radios live in different groups: coordinates in CoordinatesGroup and
            /// projection in ToggleGroup.
            /// </summary>
            internal static readonly ControlBinding CoordinatesRadio = new ControlBinding(CoordinatesGroup, FieldId.Button1);
            internal static readonly ControlBinding ProjectionRadio = new ControlBinding(ToggleGroup, FieldId.Button1);
            internal static readonly ControlBinding OpenDetailsButton = new ControlBinding(LockGroup, FieldId.Button1);
            /// <summary>
            /// This is the same group and field pair that HandleEvent builds inline for the
            /// date-observed read-only hint.
            /// </summary>
            internal static readonly ControlBinding DateObservedKey = new ControlBinding(CoordinatesGroup, FieldId.DateObserved);
            /// <summary>
            /// The combo and its value display sit in ActionGroup next to the attribute check
            /// boxes, on fields of their own.
            /// </summary>
            internal static readonly ControlBinding ExtendedInfoCombo = new ControlBinding(ActionGroup, FieldId.Control1);
            internal static readonly ControlBinding ExtendedInfoValue = new ControlBinding(ActionGroup, FieldId.Control2);
        }
    }
}
