using System;
using System.Collections.Generic;
using System.Windows;
using Zalsatra.Core.Data.DataSource;

namespace App.Views {

public sealed class ListSelectionPage : DialogPage, System.Windows.Markup.IComponentConnector {
    private readonly String descriptionstring;
    private GDataSource.DataContentsTypes DataSourceType;
    private Boolean _contentLoaded;
    private readonly String helpstring = CacheDecoder.LookupString(1405725441);
    ///<SummaryMetadata>Конструктор класса</SummaryMetadata>
    public ListSelectionPage() {
      InitializeComponent();
      return; }
    ///<SummaryMetadata>Конструктор класса</SummaryMetadata>
    public ListSelectionPage(GDataSource.DataContentsTypes tbse) : this() {
      SetDataSource(tbse);
      if ((tbse & GDataSource.DataContentsTypes.ListClass)==0) {
        Logger.Log(String.Format(CacheDecoder.LookupString(1405725545),tbse)); }
      else  {
        ReloadDataStack(); }; }

    public override String GetPageName() => helpstring;
    public override String GetDescription() => descriptionstring;
    public override Boolean OnActivated(Int32 viewposition) {
      if (GetDataSource() == default(GDataSource.DataContentsTypes)) {
        SetDataSource(GDataSource.DataContentsTypes.Coords); }
      ReloadDataStack();
      return true; }

    private GDataSource.DataContentsTypes GetDataSource() {
      return DataSourceType;
    }

    private void SetDataSource(GDataSource.DataContentsTypes dataSource) {
      DataSourceType = dataSource;
    }

    private Boolean StackCoordsData() {
      return (GetDataSource() == GDataSource.DataContentsTypes.Coords);
    }

    private void ReloadDataStack() {
      ClearItems(SelectionIds.ItemList);
      List<ListItem> StackList;
      String ClosestStackName;
      if (StackCoordsData()) {
        StackList = LabelStorage.ListStoredItems(RecordFormatter.FormatHost.Coordinates);
      ClosestStackName = AppHost.GetUserSettings().GetStackSettings().CoordsStackName;
      }
      else  {
        StackList = LabelStorage.ListStoredItems(RecordFormatter.FormatHost.Datasets);
      ClosestStackName = AppHost.GetUserSettings().GetStackSettings().DataStackName; }
      if (StackList != null) {
        for (Int32 counter = 0; counter < StackList.Count; counter++) {
          String StackName = StackList[counter].GetName();
          AddItem(SelectionIds.ItemList, StackName);
          if (StackName == ClosestStackName) {
            SelectItem(SelectionIds.ItemList, counter); }; }; }
      FocusElement(SelectionIds.ItemList, false);
       }

    internal override void OnMessage(BuildNode message) {
      if (message.GetKey() == EventKind.DataSourceOpened) {
        RaiseEvent(EventKind.Reload); }
      if (message.GetKey() == EventKind.ButtonClick && message.GetSource() == SelectionIds.EditButton) {
        ConnectedView StackDataO = new ConnectedView();
        if (StackCoordsData()) {
          StackDataO.SelectPage(ConnectedView.ControlIds.PageGroup400Tab4); }
        else  {
          StackDataO.SelectPage(ConnectedView.ControlIds.PageGroup500Tab5); };

        StackDataO.ShowDialog();
        ReloadDataStack(); } }

    internal override Boolean Validate(BuildNode message) {
      String StackItem = GetSelectedItem(SelectionIds.ItemList) as String;

      if (!String.IsNullOrWhiteSpace(StackItem)) {
        if (StackCoordsData()) {
          AppHost.GetUserSettings().GetStackSettings().CoordsStackName = StackItem; }
        else  {
          AppHost.GetUserSettings().GetStackSettings().DataStackName = StackItem; };

        return true; }
      return false; }

    internal override ResultCode Apply(BuildNode message) {
      return ResultCode.Accept; }

    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
    public void InitializeComponent() {
      if (_contentLoaded) { return; }
      _contentLoaded = true;
      System.Uri resourceLocater = new System.Uri(CacheDecoder.LookupString(1405725505), System.UriKind.Relative);
      Application.LoadComponent(this, resourceLocater);
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
    internal System.Delegate CreateHandler(Type delegateType, string handler) {
      return System.Delegate.CreateDelegate(delegateType, this, handler);
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    void System.Windows.Markup.IComponentConnector.Connect(Int32 connectionId, object target) {
      this._contentLoaded = true;
    }

    private static class SelectionIds {
      private static readonly ControlGroup Group = new ControlGroup(0);
      internal static readonly ControlBinding ItemList = new ControlBinding(Group, ControlNames.Control1);
      public static readonly ControlBinding EditButton = new ControlBinding(Group, ControlNames.Button2);
    }
  }
}
