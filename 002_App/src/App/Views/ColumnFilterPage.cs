using System.Linq;
using System.Windows;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views {

public sealed partial class ColumnFilterPage : PageBase {
    private readonly ItemCollectionView lheaders;
    private readonly ItemCollectionView datumList;
    private readonly ItemCollectionView groupList;
    private readonly ItemCollectionView lhheights;
    private readonly ItemCollectionView lhcolors;
    private readonly string helpstring = CacheDecoder.LookupString(1405752963);
    private readonly string descriptionstring = CacheDecoder.LookupString(1405753067);
    private FilterLayerWork _laywork = new FilterLayerWork();
    ///<SummaryMetadata>Конструктор класса</SummaryMetadata>
    public ColumnFilterPage() {
      InitializeComponent();
      SetModel(_laywork);
      BindDataSource(ControlIds.RootGroup, GDataSource.DataContentsTypes.ListClass, ExportSourceInfo.BindingMode.Undefined);
      ItemCollectionView headers = new ItemCollectionView();
      headers.SetItems(_laywork.GetPickers().HeaderSettings());
      headers.SetDescriptor((ColumnDescriptor)LocalizedStrings5.HeaderColumns());
      lheaders = headers;
      lheaders.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
      lheaders.GetColumns().Add(new GridColumn(ColumnKind.Custom1, null, -1, GridColumn.BindingMode.Default));
      lheaders.GetColumns().Add(new GridColumn(ColumnKind.Custom2, null, -1, GridColumn.BindingMode.Default));
      lheaders.GetColumns().Add(new GridColumn(ColumnKind.Custom3, null, -1, GridColumn.BindingMode.Default));
      AttachView(ControlIds.ColumnGroupA, lheaders);
      ItemCollectionView HeadDatum = new ItemCollectionView();
      HeadDatum.SetItems(_laywork.GetPickers().DatumSettings());
      HeadDatum.SetDescriptor((ColumnDescriptor)LocalizedStrings5.DatumColumns());
      datumList = HeadDatum;
      datumList.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
      datumList.GetColumns().Add(new GridColumn(ColumnKind.Custom1, null, -1, GridColumn.BindingMode.Default));
      datumList.GetColumns().Add(new GridColumn(ColumnKind.Custom2, null, -1, GridColumn.BindingMode.Default));
      datumList.GetColumns().Add(new GridColumn(ColumnKind.Custom3, null, -1, GridColumn.BindingMode.Default));
      datumList.GetColumns().Add(new GridColumn(ColumnKind.Custom4, null, -1, GridColumn.BindingMode.Default));
      datumList.GetColumns().Add(new GridColumn(ColumnKind.Custom5, null, -1, GridColumn.BindingMode.Default));
      datumList.GetColumns().Add(new GridColumn(ColumnKind.Custom6, null, -1, GridColumn.BindingMode.Default));
      datumList.GetColumns().Add(new GridColumn(ColumnKind.Custom7, null, -1, GridColumn.BindingMode.Default));
      AttachView(ControlIds.ColumnGroupB, datumList);
      ItemCollectionView HeadDgdg = new ItemCollectionView();
      HeadDgdg.SetItems(_laywork.GetPickers().GroupSettings());
      HeadDgdg.SetDescriptor((ColumnDescriptor)LocalizedStrings5.GroupColumns());
      groupList = HeadDgdg;
      groupList.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
      groupList.GetColumns().Add(new GridColumn(ColumnKind.Custom1, null, -1, GridColumn.BindingMode.Default));
      groupList.GetColumns().Add(new GridColumn(ColumnKind.Custom2, null, -1, GridColumn.BindingMode.Default));
      AttachView(ControlIds.ColumnGroupC, groupList);
      ItemCollectionView HeadDate = new ItemCollectionView();
      HeadDate.SetItems(_laywork.GetPickers().PrecisionSettings());
      HeadDate.SetDescriptor((ColumnDescriptor)LocalizedStrings5.PrecisionColumns());
      lhheights = HeadDate;
      lhheights.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
      lhheights.GetColumns().Add(new GridColumn(ColumnKind.Custom1, null, -1, GridColumn.BindingMode.Default));
      lhheights.GetColumns().Add(new GridColumn(ColumnKind.Custom2, null, -1, GridColumn.BindingMode.Default));
      AttachView(ControlIds.ColumnGroupD, lhheights);
      ItemCollectionView HeadColor = new ItemCollectionView();
      HeadColor.SetItems(_laywork.GetPickers().TypeSettings());
      HeadColor.SetDescriptor((ColumnDescriptor)LocalizedStrings5.TypeColumns());
      lhcolors = HeadColor;
      lhcolors.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, null, -1, GridColumn.BindingMode.Default));
      lhcolors.GetColumns().Add(new GridColumn(ColumnKind.Custom1, null, -1, GridColumn.BindingMode.Default));
      lhcolors.GetColumns().Add(new GridColumn(ColumnKind.Custom2, null, -1, GridColumn.BindingMode.Default));
      AttachView(ControlIds.ColumnGroupE, lhcolors); }
    private static readonly BindingSet LayerParams = new BindingSet(new CommandDescriptor[] {
        new CommandDescriptor(ControlIds.ContentBinding, ResourceStrings6.ContentTitle(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlIds.DetailBinding, ResourceStrings6.DetailTitle(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlIds.OrderBinding, ResourceStrings6.OrderTitle(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlIds.SummaryBinding, ResourceStrings6.SummaryTitle(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlIds.NoteBinding, ResourceStrings6.NoteTitle(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(ControlIds.ProcessBinding, ResourceStrings6.ProcessTitle(), ToolTipHelper.BindingMode.Default)})
        .AddGroup(ControlIds.RootGroup, ResourceStrings6.RootTitle());
    public override string GetPageName() => helpstring;
    public override string GetDescription() => descriptionstring;
    public override bool OnActivated(int viewposition) {
      AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.High);
      GetSources().SetAt(0, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405751550)));
      return true; }
    public override void OnDeactivated() {
      AppHelpers.RemoveSource(GetSources()[0]); }
    public override BindingSet GetColumns() => LayerParams;
    internal override void OnInitialize(BuildNode message) { }
    private void SelectMatching() {
      GDataSourceCursor datasource;
      IFullPointRecord item2;
      bool ItemIsVisible;
      GDataSource source = GetSources()[0];
      if (source == null) {
        return; }
      source.SelectAll(GDataObject.ElementSelectionStates.None);
      datasource = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
      while (datasource.SkipForward()) {
        IPointData item1 = null;
        item2 = null;
        IKeyedItem item3 = datasource.GetPointKey();
        ItemIsVisible = false;

        foreach (PointRecord5 PPItem in
          lheaders.GetItems().GetEntries().Where(l => l.AllVisible)) {
          if ((int)item3.GetCadastreNo() == (int)(PPItem as CadastreRecord).CadastreNo()) {
            ItemIsVisible = true; }; }

        foreach (PointRecord5 PPItem in
          datumList.GetItems().GetEntries().Where(l => l.AllVisible)) {
          if (GNumPrefix.AreEqual(item3.GetNumPrefix(), (PPItem as NumberRecord).GetPrefix())) {
            ItemIsVisible = true; }; }

        foreach (PointRecord5 PPItem in
          groupList.GetItems().GetEntries().Where(l => l.AllVisible)) {
          if (item1 == null) {
            item1 = datasource.GetItem(); }
          if (CodeTableRegistry.GetCodeTable().HasExactPart(item1.GetCode(), (PPItem as SortableCode).GetCode().GetCode())) {
            ItemIsVisible = true; }; }

        foreach (PointRecord5 PPItem in
          lhheights.GetItems().GetEntries().Where(l => l.AllVisible)) {
          if (item2 == null) {
            item2 = datasource.GetFullRecord(); }
          if (item2.GetPrecisionAlt() == (PPItem as SortKey).GetPrecision()) {
            ItemIsVisible = true; }; }

        foreach (PointRecord5 PPItem in
          lhcolors.GetItems().GetEntries().Where(l => l.AllVisible)) {
          if (item2 == null) {
            item2 = datasource.GetFullRecord(); }
          if (item2.GetType() == (PPItem as IndexedPntType).GetPntType()) {
            ItemIsVisible = true; }; }

        if (ItemIsVisible) {
          datasource.Select(GDataObject.ElementSelectionStates.Selected, ObjectFlags.Modified); }; }
      source.NotifyContentsChanged();
    }

    internal override void OnMessage(BuildNode message) {
      if (message.GetKey() == EventKind.DataSourceChanged) {
        RaiseEvent(EventKind.Update); }
      if (message.GetKey() == EventKind.ButtonClick && message.GetSource() == ControlIds.ProcessButtonBinding) {
        SelectMatching(); } }
    public void RegisterEvents() {
      EnableControl(ControlIds.ProcessBinding);
      EnableControl(ControlIds.ProcessButtonBinding);
      if (GetGroupSource(ControlIds.RootGroup) == null) {
        DisableControl(ControlIds.ProcessBinding, Strings.NoDataSourceText());
        DisableControl(ControlIds.ProcessButtonBinding, Strings.NoDataSourceText()); } }
    internal override bool Validate(BuildNode message) {
      return true; }
    internal override ResultCode Apply(BuildNode message) {
      _laywork = new FilterLayerWork();
      _laywork.LoadFrom(GetSources()[0]);
      RefreshLists(message);
      RegisterEvents();
      return ResultCode.KeepOpen; }
    internal override void RefreshLists(BuildNode message) {
      lheaders.SetItems(_laywork.GetPickers().HeaderSettings());
      datumList.SetItems(_laywork.GetPickers().DatumSettings());
      groupList.SetItems(_laywork.GetPickers().GroupSettings());
      lhheights.SetItems(_laywork.GetPickers().PrecisionSettings());
      lhcolors.SetItems(_laywork.GetPickers().TypeSettings());
      lheaders.SetFlagsAndIndex(-3);
      datumList.SetFlagsAndIndex(-3);
      groupList.SetFlagsAndIndex(-3);
      lhheights.SetFlagsAndIndex(-3);
      lhcolors.SetFlagsAndIndex(-3); }
    internal sealed class ControlIds : KeyHolderBase {
      public ControlIds() { }
      internal static readonly ControlGroup RootGroup = new ControlGroup(0);
      internal static readonly ControlGroup ColumnGroupA = new ControlGroup(1);
      internal static readonly ControlGroup ColumnGroupB = new ControlGroup(2);
      internal static readonly ControlGroup ColumnGroupC = new ControlGroup(3);
      internal static readonly ControlGroup ColumnGroupD = new ControlGroup(4);
      internal static readonly ControlGroup ColumnGroupE = new ControlGroup(5);
      internal static readonly ControlGroup ButtonGroup = new ControlGroup(10);
      internal static readonly ControlBinding ContentBinding = new ControlBinding(ColumnGroupA, ControlNames.Control1);
      internal static readonly ControlBinding DetailBinding = new ControlBinding(ColumnGroupB, ControlNames.Control1);
      internal static readonly ControlBinding OrderBinding = new ControlBinding(ColumnGroupC, ControlNames.Control1);
      internal static readonly ControlBinding SummaryBinding = new ControlBinding(ColumnGroupD, ControlNames.Control1);
      internal static readonly ControlBinding NoteBinding = new ControlBinding(ColumnGroupE, ControlNames.Control1);
      internal static readonly ControlBinding ProcessButtonBinding = new ControlBinding(ButtonGroup, ControlNames.Button1);
      internal static readonly ControlBinding ProcessBinding = new ControlBinding(RootGroup, ControlNames.BtnProcess);
    }
  }
}
