/*
 * Runs a dialog that edits one polar measurement held in m_MeasuredItem and stores clones of it
 * into a data source. The constructor restores the last focus, shows the total-station layout and
 * applies the saved column display flags. Static tables describing the field bindings and the ten
 * display columns are built once in the static constructor. UpdateControlStates turns the
 * measurement's attributes into checkbox states, and ValidateAndSave reads the controls back into
 * the same object. CommitPoint inserts a clone at Storage's index, then advances the index and the
 * point id and keeps the dialog open; the shared column flags are saved to user settings on
 * Closed.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Fields = App.Views.BindingScope;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for PolarMeasurementDialog.xaml
    /// </summary>
    public sealed partial class PolarMeasurementDialog : DialogBase
    {
      /// <summary>
      /// Descriptors pairing each binding with a Catalog entry and a ToolTipHelper binding mode.
      /// They are built once in the static constructor and returned by GetFieldMaps.
      /// </summary>
      private static readonly BindingSet FieldBindings;
      /// <summary>
      /// The ten field columns whose visibility follows the display flags. It is static, so every
      /// instance shares one holder: the constructor loads it from user settings and RefreshFields
      /// saves it back on Closed.
      /// </summary>
      private static readonly ItemArrayHolder DisplayColumns;
      /// <summary>
      /// Static so focus carries over between instances: CaptureSelection stores the focused
      /// binding and the next constructor restores it. It stays null until the first capture.
      /// </summary>
      private static ControlBinding lastFocused;

      /// <summary>
      /// Fixed strings returned unchanged by GetTitle and GetIdentifier.
      /// </summary>
      private readonly string SrcApp1  = "20DD8D83-9D79-4354-BAD9-0F2DA04FD8D1";
      private readonly string SrcApp2  = "2D8E8486-8E09-4EB8-B959-8A1D844C57A2";
      /// <summary>
      /// The one measurement the dialog edits. It starts as an empty GMeasData and can be replaced
      /// through SetMeasurement. ValidateAndSave fills it and CommitPoint clones it.
      /// </summary>
      private GMeasData m_MeasuredItem = new GMeasData();
      private DisplayMode m_DisplayMode;

      /// <summary>
      /// Set by ValidateAndSave once both offset reads succeed. It is assigned before
      /// ApplyPrismOffset runs, so it keeps its value even when applying it fails.
      /// </summary>
      public PolarPoint PrismOffset;
      /// <summary>
      /// Must be assigned before CommitPoint runs with a data source present, because StIndex reads
      /// its storage index and CommitPoint writes the next one back.
      /// </summary>
      public CollectionDocument Storage;

      public PolarMeasurementDialog() : base()
      {
        InitializeComponent();
        ResizeMode = ResizeMode.NoResize;

        RegisterSource(ControlNames.HotspotKey, GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);

        // Restores focus to the binding captured by an earlier instance's CaptureSelection.
        if (lastFocused != null) FocusElement(lastFocused, true);

        // Starts in total-station layout. Any mode other than Geodimeter shows the point fields
        // and hides the two value controls.
        SetDisplayMode(DisplayMode.TotalStation);

        // A stored value of None is replaced by Default, so the columns start from the default set
        // instead of from no flags.
        if (AppHost.GetUserSettings().GetPolarSettings().DisplayFlags == ParameterFlags.None)
        {
          AppHost.GetUserSettings().GetPolarSettings().DisplayFlags = ParameterFlags.Default;
        }

        // Flags go into the shared DisplayColumns first, then PublishFlags and WriteFlags apply
        // them to this dialog. RefreshFields does the reverse on Closed.
        ParameterUtils.ApplyDisplayFlags(DisplayColumns, AppHost.GetUserSettings().GetPolarSettings().DisplayFlags);
        ParameterUtils.PublishFlags(this, DisplayColumns);
        ParameterUtils.WriteFlags(this, DisplayColumns, null);

        // Every preview key press goes through HandleKeyDown along with the shared DisplayColumns
        // holder.
        this.PreviewKeyDown += (l, m) => HandleKeyDown(l, m, DisplayColumns);
      }

      /// <summary>
      /// Runs once, before the class is first used, so both tables exist before any instance
      /// constructor reads DisplayColumns.
      /// </summary>
      static PolarMeasurementDialog()
      {
        // DateObserved is the only descriptor using the Alternate binding mode. The hotspot slot
        // is appended after the list with its own Catalog text.
        FieldBindings = new BindingSet(new CommandDescriptor[]
                                       {
                                         new CommandDescriptor(ControlNames.DistBinding, Catalog.Distance(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.OffsetPerpBinding, Catalog.OffsetPerpendicular(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.OffsetRadBinding, Catalog.OffsetRadial(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.DateObservedBinding, Catalog.DateObserved(), ToolTipHelper.BindingMode.Alternate),
                                         new CommandDescriptor(ControlNames.HorizontalDistanceBinding, Catalog.HorizontalDistance(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.DistanceScaleBinding, Catalog.DistanceScale(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.StationBinding, Catalog.Station(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.OrientationBinding, Catalog.Orientation(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.DetailPointBinding, Catalog.DetailPoint(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.AuxiliaryCheckBinding, Catalog.Auxiliary(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.IndexCorrectedBinding, Catalog.IndexCorrected(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.RefractionCorrectedBinding, Catalog.RefractionCorrected(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.ExtraOption1Binding, Catalog.ExtraOption1(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.ExtraOption2Binding, Catalog.ExtraOption2(), ToolTipHelper.BindingMode.Normal),
                                         new CommandDescriptor(ControlNames.OkButtonBinding, Catalog.Confirm(), ToolTipHelper.BindingMode.Normal)
                                       }).Append(ControlNames.HotspotKey, Catalog.Hotspot());

        // All ten columns sit in the FieldsKey slot, which matches the fields UpdateVisibility
        // toggles in that slot.
        ItemArrayHolder columns = new ItemArrayHolder();
        columns.SetItems(new ColumnDefinition3[]
                         {
                           new ColumnDefinition3(ControlNames.PrefixBinding, ControlNames.FieldsKey, ColumnDefinition3.ColumnKind.Field),
                           new ColumnDefinition3(ControlNames.NumBinding, ControlNames.FieldsKey, ColumnDefinition3.ColumnKind.Field),
                           new ColumnDefinition3(ControlNames.CodeBinding, ControlNames.FieldsKey, ColumnDefinition3.ColumnKind.Field),
                           new ColumnDefinition3(ControlNames.HzAngleBinding, ControlNames.FieldsKey, ColumnDefinition3.ColumnKind.Field),
                           new ColumnDefinition3(ControlNames.DistBinding, ControlNames.FieldsKey, ColumnDefinition3.ColumnKind.Field),
                           new ColumnDefinition3(ControlNames.ZAngleBinding, ControlNames.FieldsKey, ColumnDefinition3.ColumnKind.Field),
                           new ColumnDefinition3(ControlNames.HeightDifferenceBinding, ControlNames.FieldsKey, ColumnDefinition3.ColumnKind.Field),
                           new ColumnDefinition3(ControlNames.SignalHeightBinding, ControlNames.FieldsKey, ColumnDefinition3.ColumnKind.Field),
                           new ColumnDefinition3(ControlNames.OffsetPerpBinding, ControlNames.FieldsKey, ColumnDefinition3.ColumnKind.Field),
                           new ColumnDefinition3(ControlNames.OffsetRadBinding, ControlNames.FieldsKey, ColumnDefinition3.ColumnKind.Field)
                         });
        DisplayColumns = columns;
      }

      public override string GetTitle()
      {
        return SrcApp1;
      }

      public override string GetIdentifier()
      {
        return SrcApp2;
      }

      /// <summary>
      /// Gives the dialog its starting values: data source 0 becomes the default polar source, and
      /// the point slot gets a fixed point id, code and precision. It returns true in every case.
      /// </summary>
      public override bool ApplyPointDefaults(int key)
      {
        // MDataSource reads slot 0, so this choice decides where CommitPoint inserts and whether
        // RefreshFields disables OK.
        GetDataSources().SetSource(0, AppHelpers.FindDefaultSource(GDataSource.DataContentsTypes.Polar));
        SetPrefixAndNum(ControlNames.PointKey, new GPntId(new GNumPrefix(68076100148L), new GNum(125)));
        SetCodeField(ControlNames.PointKey, new GPntCode("I09"));
        SetPrecField(ControlNames.PointKey, new GPntPrec(3));
        return true;
      }

      public override BindingSet GetFieldMaps()
      {
        return FieldBindings;
      }

      /// <summary>
      /// Stores the mode and reapplies visibility at once, so the layout always matches the last
      /// mode set.
      /// </summary>
      public void SetDisplayMode(DisplayMode mode)
      {
        m_DisplayMode = mode;
        UpdateVisibility(mode);
      }

      public GMeasData GetMeasurement()
      {
        return m_MeasuredItem;
      }

      /// <summary>
      /// Replaces the edited object and derives the checkbox states again from its attributes.
      /// ValidateAndSave and CommitPoint then work on this instance.
      /// </summary>
      public void SetMeasurement(GMeasData measuredItem)
      {
        this.m_MeasuredItem = measuredItem;
        UpdateControlStates((CommandArgs)CommandId.None);
      }

      /// <summary>
      /// First data-source slot. It may be null, and RefreshFields and CommitPoint both check for
      /// that.
      /// </summary>
      private GDataSource MDataSource
      {
        get { return GetDataSources()[0]; }
      }
      /// <summary>
      /// Reads through Storage, so Storage must be assigned before this property is used.
      /// </summary>
      private StorageIndex StIndex
      {
        get { return Storage.GetStorageIndex(); }
      }

      /// <summary>
      /// Geodimeter hides the hotspot and the FieldsKey columns and shows Control1 in the distance
      /// and angle value slots; every other mode does the reverse. For example, TotalStation gives
      /// find = Visible and ov = Collapsed.
      /// </summary>
      public void UpdateVisibility(DisplayMode mode)
      {
        Visibility find; Visibility ov;

        if (mode == DisplayMode.Geodimeter) { find = Visibility.Collapsed; ov = Visibility.Visible; }
        else { find = Visibility.Visible; ov = Visibility.Collapsed; }

        SetVisibility(ControlNames.HotspotKey, Fields.Hotspot, find);
        SetVisibility(ControlNames.FieldsKey, Fields.Prefix, find);
        SetVisibility(ControlNames.FieldsKey, Fields.Num, find);
        SetVisibility(ControlNames.FieldsKey, Fields.Code, find);

        SetVisibility(ControlNames.FieldsKey, Fields.HzAngle, find);

        SetVisibility(ControlNames.FieldsKey, Fields.Dist, find);

        SetVisibility(ControlNames.FieldsKey, Fields.ZAngle, find);

        SetVisibility(ControlNames.FieldsKey, Fields.Prefix, find);
        SetVisibility(ControlNames.FieldsKey, Fields.HeightDifference, find);
        SetVisibility(ControlNames.FieldsKey, Fields.SignalHeight, find);

        SetVisibility(ControlNames.FieldsKey, Fields.OffsetPerp, find);
        SetVisibility(ControlNames.FieldsKey, Fields.OffsetRad, find);

        // Both value slots use the Control1 field; only the slot tells them apart.
        SetVisibility(ControlNames.DistanceValueKey, Fields.Control1, ov);
        SetVisibility(ControlNames.AngleValueKey, Fields.Control1, ov);
      }

      internal override void UpdateControlStates(CommandArgs args)
      {
        // The checkbox states are the inverse of stored attributes. HorizontalDistance is checked
        // when the distance is not marked slope, and DistanceScale is checked when ScaleNotCorrected
        // is absent. ValidateAndSave writes them back with the same inversion.
        SetChecked(ControlNames.HorizontalDistanceBinding, !m_MeasuredItem.IsSlopeDistance());
        SetChecked(ControlNames.DistanceScaleBinding, !m_MeasuredItem.HasAttribute(DataObjectAttributes.ScaleNotCorrected));

        // The point type is chosen by precedence. Station wins over Orientation, and when neither
        // attribute is present the detail-point box is checked.
        if (m_MeasuredItem.HasAttribute(DataObjectAttributes.Station))
        {
          SetChecked(ControlNames.StationBinding, true);
        }
        else if (m_MeasuredItem.HasAttribute(DataObjectAttributes.Orientation))
        {
          SetChecked(ControlNames.OrientationBinding, true);
        }
        else
        {
          SetChecked(ControlNames.DetailPointBinding, true);
        }

        // The three correction checkboxes mirror their attributes directly, with no inversion.
        SetChecked(ControlNames.AuxiliaryCheckBinding, m_MeasuredItem.HasAttribute(DataObjectAttributes.Auxiliary));
        SetChecked(ControlNames.IndexCorrectedBinding, m_MeasuredItem.HasAttribute(DataObjectAttributes.IndexCorrected));
        SetChecked(ControlNames.RefractionCorrectedBinding, m_MeasuredItem.HasAttribute(DataObjectAttributes.RefractionCorrected));
      }

      /// <summary>
      /// Records the focused binding in the static lastFocused for the next instance's constructor,
      /// and always returns true.
      /// </summary>
      public override bool CaptureSelection(CommandArgs args)
      {
        lastFocused = GetFocusedBinding();
        return true;
      }

      /// <summary>
      /// Handles two events. Loaded resets the date, note and OK controls, and Closed saves the
      /// column flags.
      /// </summary>
      internal override void RefreshFields(CommandArgs args)
      {
        if (args.GetKey() == CommandId.Loaded)
        {
          GDataSource Ds = MDataSource;

          ClearField(ControlNames.DateObservedBinding);

          // If the source has no DateObserved definition, the field shows the default entry text.
          // With a null source the field stays cleared.
          if (Ds != null && !Ds.HasDefinition(ItemKind.DateObserved))
          {
            SetText(ControlNames.DateObservedBinding, Strings.DefaultEntry());
          }

          ClearField(ControlNames.NoteBinding);

          if (Ds != null && !Ds.HasDefinition(ItemKind.Note))
          {
            SetText(ControlNames.NoteBinding, Strings.DefaultEntry());
          }

          ClearField(ControlNames.OkButtonBinding);

          // With no source there is nowhere for CommitPoint to insert, so OK is disabled and shows
          // a hint.
          if (MDataSource == null)
          {
            SetEnabled(ControlNames.OkButtonBinding, false, Strings.NoDataSourceHint());
          }
        }

        // Reads the current column state from the dialog into DisplayColumns, then stores the
        // flags in user settings so the next constructor starts from them.
        if (args.GetKey() == CommandId.Closed)
        {
          ParameterUtils.WriteFlags(this, DisplayColumns, null);
          AppHost.GetUserSettings().GetPolarSettings().DisplayFlags = ParameterUtils.GetDisplayFlags(DisplayColumns);
        }
      }

      /// <summary>
      /// Reads the controls into the measurement in a fixed order and returns false at the first
      /// step that fails. Values read before the failure stay in the measurement, and the
      /// attributes below are left unchanged.
      /// </summary>
      internal override bool ValidateAndSave(CommandArgs args)
      {
        if (!ReadMeasurement(GetMeasurement(), ControlNames.PointKey, ComponentBase.ValidationOption.None, ValueFormatter.ParseOptions.PointIdentity, null)) return false;

        if (!ValidateMeasurement(ControlNames.PointKey, GetMeasurement(), args, ValueFormatter.ParseOptions.None)) return false;

        // Both offsets are optional inputs. The radial value goes first into PolarPoint and the
        // perpendicular value second.
        if (!TryReadDistance(ControlNames.PointKey, Fields.OffsetRad, out GDistance pof1, args, ValueFormatter.ParseOptions.Optional)) return false;
        if (!TryReadDistance(ControlNames.PointKey, Fields.OffsetPerp, out GDistance pof2, args, ValueFormatter.ParseOptions.Optional)) return false;
        PrismOffset = new PolarPoint(pof1, pof2, null);
        if (!PointLookup.ApplyPrismOffset(PrismOffset, GetMeasurement(), null, null)) return false;

        // Clearing the point-type bits first means only the checked type ends up set. With
        // DetailPoint checked, neither Station nor Orientation remains.
        GetMeasurement().ClearAttribute(DataObjectAttributes.Combined_PointType);

        if (IsChecked(ControlNames.StationBinding)) GetMeasurement().SetAttribute(DataObjectAttributes.Station, true);
        if (IsChecked(ControlNames.OrientationBinding)) GetMeasurement().SetAttribute(DataObjectAttributes.Orientation, true);

        // Rebuilds the distance with the same value but a new attribute: checked gives None and
        // unchecked gives Slope. For example, checked stores None, so IsSlopeDistance is false and
        // UpdateControlStates checks the box again.
        if (IsChecked(ControlNames.HorizontalDistanceBinding)) GetMeasurement().SetDist(new GDistance(GetMeasurement().GetDistance(), GDistance.DistAttributes.None));
        else GetMeasurement().SetDist(new GDistance(GetMeasurement().GetDistance(), GDistance.DistAttributes.Slope));

        // The inverse of UpdateControlStates: a checked scale box clears ScaleNotCorrected, and an
        // unchecked box sets it.
        if (IsChecked(ControlNames.DistanceScaleBinding)) GetMeasurement().ClearAttribute(DataObjectAttributes.ScaleNotCorrected);
        else GetMeasurement().SetAttribute(DataObjectAttributes.ScaleNotCorrected, true);
        if (IsChecked(ControlNames.AuxiliaryCheckBinding)) GetMeasurement().SetAttribute(DataObjectAttributes.Auxiliary, true);
        else GetMeasurement().ClearAttribute(DataObjectAttributes.Auxiliary);
        if (IsChecked(ControlNames.IndexCorrectedBinding)) GetMeasurement().SetAttribute(DataObjectAttributes.IndexCorrected, true);
        else GetMeasurement().ClearAttribute(DataObjectAttributes.IndexCorrected);
        if (IsChecked(ControlNames.RefractionCorrectedBinding)) GetMeasurement().SetAttribute(DataObjectAttributes.RefractionCorrected, true);
        else GetMeasurement().ClearAttribute(DataObjectAttributes.RefractionCorrected);

        return true;
      }

      /// <summary>
      /// Stores the current point and prepares the next one. It always returns KeepOpen, so the
      /// dialog stays open for more points.
      /// </summary>
      internal override ResultCode CommitPoint(CommandArgs args)
      {
        if (MDataSource != null)
        {
          // Stores GetMeasurement().Clone() instead of the instance itself, and the instance's
          // point id is then advanced below.
          StorageIndex si = MDataSource.InsertObject(GetMeasurement().Clone(), null, StIndex, GDataSource.SourceKind.PointId);

          // On an invalid index nothing advances, so the same point id is offered again. On
          // success the storage index moves to si.Next() and the fields show GetPointId().Next().
          if (si.IsValid())
          {
            si = si.Next();
            Storage.SetStorageIndex2(si);
            GetMeasurement().SetPointId(GetMeasurement().GetPointId().Next());
            SetPrefixAndNum(ControlNames.PointKey, GetMeasurement().GetPointId());
          }
        }

        return ResultCode.KeepOpen;
      }

      /// <summary>
      /// Notifies the settings change tracker that the polar settings object has changed. Nothing
      /// else happens in this method.
      /// </summary>
      public override void ShowHelpTopic(CommandArgs args)
      {
        SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetPolarSettings(), null);
      }

      /// <summary>
      /// Slot and binding identifiers. Each ControlBinding pairs a ColumnSlot with a BindingScope
      /// field. Several slots reuse Control1 to Control3, so only the slot separates, for example,
      /// HorizontalDistanceBinding from StationBinding.
      /// </summary>
      internal sealed class ControlNames : ControlBindingBase
      {
        public ControlNames()
        {
        }

        internal static ColumnSlot HotspotKey = new ColumnSlot(6);
        internal static ColumnSlot PointKey = new ColumnSlot(0);
        internal static ColumnSlot DistanceModeKey = new ColumnSlot(1);
        internal static ColumnSlot PointTypeKey = new ColumnSlot(2);
        internal static ColumnSlot CorrectionModeKey = new ColumnSlot(3);
        internal static ColumnSlot ExtraKey = new ColumnSlot(4);
        /// <summary>
        /// FieldsKey is the slot that holds the ten display columns and the field visibility
        /// toggled by UpdateVisibility.
        /// </summary>
        internal static ColumnSlot FieldsKey = new ColumnSlot(10);
        internal static ColumnSlot DistanceValueKey = new ColumnSlot(11);
        internal static ColumnSlot AngleValueKey = new ColumnSlot(12);

        /// <summary>
        /// Every point-value field is bound in PointKey, the slot that ValidateAndSave reads and
        /// CommitPoint renumbers.
        /// </summary>
        internal static readonly ControlBinding PrefixBinding = new ControlBinding(PointKey, Fields.Prefix);
        internal static readonly ControlBinding NumBinding = new ControlBinding(PointKey, Fields.Num);
        internal static readonly ControlBinding CodeBinding = new ControlBinding(PointKey, Fields.Code);
        internal static readonly ControlBinding HzAngleBinding = new ControlBinding(PointKey, Fields.HzAngle);
        internal static readonly ControlBinding DistBinding = new ControlBinding(PointKey, Fields.Dist);
        internal static readonly ControlBinding ZAngleBinding = new ControlBinding(PointKey, Fields.ZAngle);
        internal static readonly ControlBinding HeightDifferenceBinding = new ControlBinding(PointKey, Fields.HeightDifference);
        internal static readonly ControlBinding SignalHeightBinding = new ControlBinding(PointKey, Fields.SignalHeight);
        internal static readonly ControlBinding OffsetPerpBinding = new ControlBinding(PointKey, Fields.OffsetPerp);
        internal static readonly ControlBinding OffsetRadBinding = new ControlBinding(PointKey, Fields.OffsetRad);
        internal static readonly ControlBinding NoteBinding = new ControlBinding(PointKey, Fields.Note);
        internal static readonly ControlBinding DateObservedBinding = new ControlBinding(PointKey, Fields.DateObserved);
        internal static readonly ControlBinding HorizontalDistanceBinding = new ControlBinding(DistanceModeKey, Fields.Control1);
        internal static readonly ControlBinding DistanceScaleBinding = new ControlBinding(DistanceModeKey, Fields.Control2);
        internal static readonly ControlBinding StationBinding = new ControlBinding(PointTypeKey, Fields.Control1);
        internal static readonly ControlBinding OrientationBinding = new ControlBinding(PointTypeKey, Fields.Control2);
        internal static readonly ControlBinding DetailPointBinding = new ControlBinding(PointTypeKey, Fields.Control3);
        internal static readonly ControlBinding AuxiliaryCheckBinding = new ControlBinding(CorrectionModeKey, Fields.Control1);
        internal static readonly ControlBinding IndexCorrectedBinding = new ControlBinding(CorrectionModeKey, Fields.Control2);
        internal static readonly ControlBinding RefractionCorrectedBinding = new ControlBinding(CorrectionModeKey, Fields.Control3);
        internal static readonly ControlBinding ExtraOption1Binding = new ControlBinding(ExtraKey, Fields.Control1);
        internal static readonly ControlBinding ExtraOption2Binding = new ControlBinding(ExtraKey, Fields.Control2);
        /// <summary>
        /// The OK button belongs to no slot, so its binding uses ColumnSlot.GetNone().
        /// </summary>
        internal static readonly ControlBinding OkButtonBinding = new ControlBinding(ColumnSlot.GetNone(), Fields.BtnOk);
      }
    }
}
