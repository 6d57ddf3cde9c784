using ParseOptions = ValueFormatter.ParseOptions;
namespace App.Views
{
    public sealed class ResultPage : EditPageBase, System.Windows.Markup.IComponentConnector
    {
        #region "   Support Code"
            private readonly string _Info;
            private readonly ProjectContext FetchDataFrom;

            private bool _contentLoaded;
            private readonly string _DefaultWindowName = "Angle Information";

            public ResultPage()
                : base()
            {
                InitializeComponent();
            }

            public ResultPage(ProjectContext pd) : this()
            {
                FetchDataFrom = pd;

                if (string.IsNullOrEmpty(pd.Catalog.TolerationFormula))
                {
                    pd.Catalog.TolerationFormula = LevellingSettings.GetDefaultTolerationFormula();
                }

                this.SetMeasure(FieldKeys.Edit1Binding, pd.Catalog.HeightDecimalPlaces);
                this.SetText(FieldKeys.Edit2Binding, pd.Catalog.TolerationFormula);

                if (pd.Catalog.FontSize == 6)
                {
                    this.SetChecked(FieldKeys.Control1Binding, true);
                }
                else if (pd.Catalog.FontSize == 7)
                {
                    this.SetChecked(FieldKeys.Control2Binding, true);
                }
                else
                {
                    this.SetChecked(FieldKeys.Control3Binding, true);
                }
            }
            
            [System.Runtime.CompilerServices.SpecialName()]
            public override string GetDescription()
            {
                return _DefaultWindowName;
            }

            [System.Runtime.CompilerServices.SpecialName()]
            public override string GetInfo()
            {
                return _Info;
            }

            public override bool IsValidStep(int Index)
            {
                return true;
            }
            
            internal override bool ApplyChanges(BuildNode node) // Apply
            {
                if (FetchDataFrom == default)
                {
                    return false;
                }

                if (!this.GetValue(FieldKeys.Edit1Binding, out int NewUnitIndex, ParseOptions.Both))
                {
                    return false;
                }

                if (NewUnitIndex < 0 || NewUnitIndex > 6)
                {
                    AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedText.GetCaptionText(), "Invalid unit on AngleInformationContentPresenter.Apply_V3.", null, MessageOptions.None);
                    return false;
                }

                FetchDataFrom.Catalog.HeightDecimalPlaces = NewUnitIndex;
                FetchDataFrom.Catalog.TolerationFormula = this.GetText(FieldKeys.Edit2Binding, ParseOptions.Raw, null);

                if (this.IsChecked(FieldKeys.Control1Binding))
                {
                    FetchDataFrom.Catalog.FontSize = 6;
                }
                else if (this.IsChecked(FieldKeys.Control2Binding))
                {
                    FetchDataFrom.Catalog.FontSize = 7;
                }
                else
                {
                    FetchDataFrom.Catalog.FontSize = 8;
                }

                FetchDataFrom.SetReady(true);
                SettingsManager.GetChangeTracker().NotifyChanged(FetchDataFrom.Catalog, null);

                return true;
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
            public void InitializeComponent()
            {
                if (_contentLoaded)
                {
                    return;
                }
                _contentLoaded = true;
                System.Uri resourceLocater = new System.Uri("/Zalsatra;component/mvc/contentpresenter.xaml", System.UriKind.Relative);
                
                System.Windows.Application.LoadComponent(this, resourceLocater);
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
            {
                this._contentLoaded = true;
            }
            internal sealed class FieldKeys : KeyHolderBase
            {
                internal static readonly ControlGroup EditGroup = new ControlGroup(0);
                internal static readonly ControlGroup ControlGroup = new ControlGroup(1);

                public static ControlBinding Edit1Binding = new ControlBinding(EditGroup, ControlId.Edit1);
                public static ControlBinding Edit2Binding = new ControlBinding(EditGroup, ControlId.Edit2);

                public static ControlBinding Control1Binding = new ControlBinding(ControlGroup, ControlId.Control1);
                public static ControlBinding Control2Binding = new ControlBinding(ControlGroup, ControlId.Control2);
                public static ControlBinding Control3Binding = new ControlBinding(ControlGroup, ControlId.Control3);
            }
        #endregion
    }

    /// <summary>
    /// Interaction logic for ListViewDrop.xaml
    /// </summary>
    public sealed class ListViewDropMenu : ListPanel, System.Windows.Markup.IComponentConnector
    {
        #region "   Support Code"
            private bool _contentLoaded;
            public ListViewDropMenu() : base(ListViewMode.BaseListView)
            {
                this.InitializeComponent();
                this.Content = this.GetGrid().GetView();
            }

            public override void OnItemChecked(object sender, System.Windows.RoutedEventArgs e) // CheckBox Clicked
            {
                if (System.Windows.Window.GetWindow(this) is ComponentBase w)
                {
                    ControlBinding Data1 = new ControlBinding(DialogDataHelper.FindDialogGroup(this), DialogDataHelper.GetDialogDataType(this));
                    BuildNode i6 = new BuildNode(EventKind.ShowDialog, Data1);
                    i6.SetIndex(this.GetItemCount());
                    i6.SetSource(Data1);

                    #region "   Find Host"
                        if (!(sender is System.Windows.Controls.CheckBox whereFrom))
                        {
                            Logger.Log(ResourceStrings6.Serious_Error_Application_Corrupted());
                        }
                        else
                        {
                            System.Windows.Controls.ContentPresenter p = (System.Windows.Controls.ContentPresenter) whereFrom.TemplatedParent;

                            if (p == null)
                            {
                                Logger.Log(ResourceStrings6.Serious_Error_Application_Corrupted());
                            }
                            else
                            {
                                i6.SetValue(p.Content);
                            }
                        }
                    #endregion

                    w.Publish(i6);
                }
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
            public void InitializeComponent()
            {
                if (_contentLoaded)
                {
                    return;
                }
                _contentLoaded = true;
                System.Uri resourceLocater = new System.Uri("/Zalsatra;component/mvc/containers/listviewdrop.xaml", System.UriKind.Relative);
                
                System.Windows.Application.LoadComponent(this, resourceLocater);
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
            internal System.Delegate CreateHandler(System.Type delegateType, string handler)
            {
                return System.Delegate.CreateDelegate(delegateType, this, handler);
            }
            
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
            [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
            void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
            {
                this._contentLoaded = true;
            }
        #endregion
    }
}
