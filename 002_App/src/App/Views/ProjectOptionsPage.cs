using System;
using System.Windows;
using Zalsatra.Core.BaseTypes;

namespace App.Views {

public sealed class ProjectOptionsPage : DialogPage, System.Windows.Markup.IComponentConnector {
    private Boolean _contentLoaded;
    private readonly String xmlresourcename = CacheDecoder.LookupString(1405726240);
    private readonly double[] CustomCoefficent = new double[] { 2d, 2.5 };
    ///<SummaryMetadata>Конструктор класса</SummaryMetadata>
    public ProjectOptionsPage() {
      InitializeComponent();
      if (AppHost.GetUserSettings().GetProjectSettings().Projecting == TestMode.Auto) {
        SetChecked(OptionIds.AutoModeButton, true); }
      else if (AppHost.GetUserSettings().GetProjectSettings().Projecting == TestMode.Manual) {
        SetChecked(OptionIds.ManualModeButton, true); };
      SetChecked(OptionIds.ShowFlagButton, AppHost.GetUserSettings().GetProjectSettings().Normalization);
      SetMeasure(OptionIds.DistanceEdit, new GDistance(AppHost.GetUserSettings().GetProjectSettings().DistAngle));
      SetPrecField(OptionIds.OptionGroup, AppHost.GetUserSettings().GetProjectSettings().CustomScale);
      for (Int32 counter = 0; counter < CustomCoefficent.Length; counter++) {
        double coefficient = CustomCoefficent[counter];
        AddItem(OptionIds.FactorList, String.Format(CacheDecoder.LookupString(1405726217), coefficient));
        if (coefficient == AppHost.GetUserSettings().GetProjectSettings().EtapAdd) {
          SelectItem(OptionIds.FactorList, counter); }; }
       }
    private static readonly BindingSet LayerParams = new BindingSet(new CommandDescriptor[] {
        new CommandDescriptor(OptionIds.AutoModeButton, ResourceStrings6.ModeTitle(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(OptionIds.DistanceEdit, ResourceStrings6.ModeTitle(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(OptionIds.ManualModeButton, ResourceStrings6.ManualModeTitle(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(OptionIds.ShowFlagButton, ResourceStrings6.ShowFlagTitle(), ToolTipHelper.BindingMode.Default),
        new CommandDescriptor(OptionIds.FactorList, ResourceStrings6.FactorListTitle(), ToolTipHelper.BindingMode.Default)});

    public override String GetPageName() => xmlresourcename;
    public override BindingSet GetColumns() => LayerParams;
    internal override void OnMessage(BuildNode message) {
      message.GetKey(); }

    internal override Boolean Validate(BuildNode message) {
      if (IsChecked(OptionIds.AutoModeButton)) {
        AppHost.GetUserSettings().GetProjectSettings().Projecting = TestMode.Auto; }
      else if (IsChecked(OptionIds.ManualModeButton)) {
        AppHost.GetUserSettings().GetProjectSettings().Projecting = TestMode.Manual; }
      else  {
        AppHost.GetUserSettings().GetProjectSettings().Projecting = TestMode.None; }
      AppHost.GetUserSettings().GetProjectSettings().Normalization = IsChecked(OptionIds.ShowFlagButton);
      GDistance Distan = ReadDistance(OptionIds.OptionGroup, ControlNames.Dist, null, ValueFormatter.ParseOptions.AllowEmpty);
      if (Distan.IsReady()) { AppHost.GetUserSettings().GetProjectSettings().DistAngle = (double)Distan; }
      GPntPrec Data;
      if (TryReadPrecision(OptionIds.OptionGroup, out Data, message,
        ValueFormatter.ParseOptions.Default)) {
        AppHost.GetUserSettings().GetProjectSettings().CustomScale = Data; }
      else  {
        return false; }
      Int32 CustomScaleIndex = GetSelectedIndex(OptionIds.FactorList);
      if ((CustomScaleIndex >= 0) && (CustomScaleIndex < CustomCoefficent.Length)) {
        AppHost.GetUserSettings().GetProjectSettings().EtapAdd = CustomCoefficent[CustomScaleIndex]; };
      SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetProjectSettings(), null);
      return true; }

    internal override ResultCode Apply(BuildNode message) {
      return ResultCode.Accept; }

    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
    public void InitializeComponent() {
      if (_contentLoaded) { return; }
      _contentLoaded = true;
      System.Uri resourceLocater = new System.Uri(CacheDecoder.LookupString(1405726238), System.UriKind.Relative);
      Application.LoadComponent(this, resourceLocater); }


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

    internal sealed class OptionIds : KeyHolderBase {
      public OptionIds() { }
      internal static readonly ControlGroup OptionGroup = new ControlGroup(0);
      internal static ControlBinding AutoModeButton = new ControlBinding(OptionGroup, ControlNames.Button1);
      internal static ControlBinding DistanceEdit = new ControlBinding(OptionGroup, ControlNames.Dist);
      internal static ControlBinding ManualModeButton = new ControlBinding(OptionGroup, ControlNames.Button2);
      internal static ControlBinding ShowFlagButton = new ControlBinding(OptionGroup, ControlNames.Button5);
      internal static ControlBinding FactorList = new ControlBinding(OptionGroup, ControlNames.Edit1);
    }
  }
}
