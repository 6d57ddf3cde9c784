using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;

#pragma warning disable 1591

namespace App.Views {
    
    
    /// <summary>
    /// VolumeCalculatorPage
    /// </summary>
    public sealed partial class VolumeCalculatorPage : ViewBase2 {

        private readonly List<string> resourceNames = new List<string> {
            CacheDecoder.LookupString(1405734575),
            CacheDecoder.LookupString(1405734591)
        };

        private readonly DocumentModel document = new DocumentModel();

        private ItemCollectionView pointsView;

        private ItemCollectionView trianglesView;

        public VolumeCalculatorPage() {
            this.InitializeComponent();
            this.SetModel(this.document);
            this.SetDropMode(DragDropHelper.DropMode.Points);
            this.SetDocument(HostRouter.HostFlags.aec);
            this.pointsView = new ItemCollectionView();
            this.pointsView.SetItems(this.document.Points);
            this.pointsView.SetDescriptor(LocalizedStrings4.LocalizedText263());
            this.pointsView.SetAutoColumns(false);
            this.pointsView.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.xwt));
            this.AttachView(ControlKeys.PointPanel, this.pointsView);
            this.trianglesView = new ItemCollectionView();
            this.trianglesView.SetItems(this.document.Triangles);
            this.trianglesView.SetDescriptor(LocalizedStrings4.LocalizedText264());
            this.trianglesView.SetAutoColumns(false);
            this.trianglesView.GetColumns().Add(new GridColumn(ColumnKind.PntId, null, -1, GridColumn.BindingMode.xwt));
            this.trianglesView.GetColumns().Add(new GridColumn(ColumnKind.PntId2, null, -1, GridColumn.BindingMode.xwt));
            this.trianglesView.GetColumns().Add(new GridColumn(ColumnKind.PntId3, null, -1, GridColumn.BindingMode.xwt));
            this.AttachView(ControlKeys.ButtonPanel, this.trianglesView);
            this.AttachHotspot(new DragDropInfo(ControlKeys.PointPanel, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(ControlKeys.TrianglePoint1Panel, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(ControlKeys.TrianglePoint2Panel, BindingMode.Point));
            this.AttachHotspot(new DragDropInfo(ControlKeys.TrianglePoint3Panel, BindingMode.Point));
            this.SetMeasure(ControlKeys.DistanceEditBinding, (GNumericItem)AppHost.GetUserSettings().GetCalculationSettings().VolumeMaxTriangleHeightRatio, 1);
        }

        private static readonly BindingSet bindings = new BindingSet(new CommandDescriptor[] {
            new CommandDescriptor(ControlKeys.EditDistanceBinding, ResourceStrings6.wfc(), ToolTipHelper.BindingMode.akk),
            new CommandDescriptor(ControlKeys.ZValueBinding, ResourceStrings6.wfd(), ToolTipHelper.BindingMode.akk),
            new CommandDescriptor(ControlKeys.TriangleListBinding, ResourceStrings6.wfe(), ToolTipHelper.BindingMode.akk)
        });

        public override List<string> GetResourceNames() {
            return this.resourceNames;
        }

        public override IValidatable.PageKind GetDocumentType() {
            return IValidatable.PageKind.awe;
        }

        public override string GetDescriptionText() {
            return CacheDecoder.LookupString(1405734535);
        }

        public override bool ProcessStep(int l) {
            if (l == 0) {
                AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Normal);
                this.SetStorageKey(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405734545))));
            }
            if (l == 1) {
                this.SetMeasure(ControlKeys.DistanceEditBinding, new GDistance(10d));
                this.EraseTriangles();
            }
            this.pointsView.SetCurrentIndex(0);
            this.trianglesView.SetCurrentIndex(0);
            this.SetDefaultState(true);
            return true;
        }

        // The file the page's document is kept in (ProcessStep sets it).
        private GPathName storageKey;

        private void SetStorageKey(GPathName value) {
            this.storageKey = value;
        }

        public override string GetStorageKey() {
            return this.storageKey?.GetPath();
        }

        public override BindingSet GetBindings() {
            return bindings;
        }

        private bool AddPoint(Zalsatra.Core.BaseTypes.GPoint l) {
            if (!l.HasCoordinateC()) {
                AppHost.ShowErrorMessage(LogLevel3.Error, global::LocalizedStrings.ResourceString184(), null, null, MessageOptions.None);
                this.FocusElement(ControlKeys.PointPanel, BindingScope.Z, true);
                return false;
            }
            PointRecord5 l2 = new PointRecord5();
            l2.SetPoint(l);
            this.document.Points.InsertEntry(l2, -1);
            return true;
        }

        private bool PickPoint(BuildNode l) {
            Zalsatra.Core.BaseTypes.GPoint l2 = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
            if (!this.TryReadPoint(ControlKeys.PointPanel, l2, l, ValueFormatter.ParseOptions.curCROSS)) {
                return false;
            }
            this.AddPoint(l2);
            this.pointsView.SetFlagsAndIndex(-1);
            this.ApplyPointSelection(ControlKeys.PointPanel, l2.PntId());
            return true;
        }

        private bool AddTriangle(BuildNode l) {
            DocumentModel.TriangleRecord l2 = new DocumentModel.TriangleRecord();
            int i;
            for (i = 0; i < 3; i++) {
                Zalsatra.Core.BaseTypes.GPoint l3 = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
                if (!this.TryReadPoint(new ControlGroup(ControlKeys.TrianglePoint1Panel.GetValue() + i), l3, l, ValueFormatter.ParseOptions.curCROSS)) {
                    return false;
                }
                if (!l3.HasCoordinateC()) {
                    return false;
                }
                l2.Corners[i] = l3;
            }
            this.document.AddTriangle(l2);
            this.trianglesView.SetFlagsAndIndex(-2);
            this.UpdateCalculateState();
            return true;
        }

        private void RemoveSelectedTriangle() {
            int l = this.trianglesView.GetCurrentIndex();
            if (this.trianglesView.RemoveItemAt(l)) {
                this.SetDefaultState(false);
                this.trianglesView.SetFlagsAndIndex(-1);
            }
            this.UpdateCalculateState();
        }

        private void EraseTriangles() {
            if (!this.TryReadDistance(CommandId.ClearTriangles)) {
                return;
            }
            this.document.ClearTriangles();
            this.SetDefaultState(false);
            this.trianglesView.SetFlagsAndIndex(-1);
            this.UpdateCalculateState();
            UpdateView(CommandId.ClearTriangles);
        }

        public override void UpdateCalculateState() {
            ClearError(ControlKeys.CalculateButtonBinding);
            if (this.document.Triangles.GetCount() == 0) {
                SetError(ControlKeys.CalculateButtonBinding, global::LocalizedStrings.ResourceString059());
            }
        }

        internal override void HandleCommand(BuildNode l) {
            if (l.GetKey() == CommandId.FillControls) {
                this.SetFieldValue(ControlKeys.EditDistanceBinding, document.Input.GetDescription());
                this.SetMeasure(ControlKeys.ZValueBinding, document.Input.GetReferenceHeight());
            }
            if (l.GetKey() == CommandId.SelectionChanged) {
                if (l.GetSource() == ControlKeys.PointListBinding && l.GetIndex() >= 0 && l.GetIndex() < document.Points.GetCount()) {
                    SetPointRecord(ControlKeys.PointPanel, document.Points[l.GetIndex()].Point());
                }
                if (l.GetSource() == ControlKeys.TriangleListBinding && l.GetIndex() >= 0 && l.GetIndex() < document.Triangles.GetCount()) {
                    DocumentModel.TriangleRecord l2 = document.Triangles[l.GetIndex()] as DocumentModel.TriangleRecord;
                    SetPointRecord(ControlKeys.TrianglePoint1Panel, l2.Corners[0]);
                    SetPointRecord(ControlKeys.TrianglePoint2Panel, l2.Corners[1]);
                    SetPointRecord(ControlKeys.TrianglePoint3Panel, l2.Corners[2]);
                }
            }
            if (l.GetKey() == CommandId.AddPoint) {
                PickPoint(l);
                this.FocusElement(ControlKeys.PointPanel, BindingScope.Prefix, true);
            }
            if (l.GetKey() == CommandId.Click) {
                if (l.GetSource() == ControlKeys.AddPointButtonBinding) {
                    PostEvent(CommandId.AddPoint);
                }
                if (l.GetSource() == ControlKeys.RemovePointButtonBinding) {
                    int l2 = this.pointsView.GetCurrentIndex();
                    if (this.pointsView.RemoveItemAt(l2)) {
                        this.SetDefaultState(false);
                        this.pointsView.SetFlagsAndIndex(-1);
                    }
                }
                if (l.GetSource() == ControlKeys.AddTriangleButtonBinding) {
                    AddTriangle(l);
                }
                if (l.GetSource() == ControlKeys.RemoveTriangleButtonBinding) {
                    RemoveSelectedTriangle();
                }
                if (l.GetSource() == ControlKeys.PointButton1Binding) {
                    using (new ExecutionScope()) {
                        this.document.BuildTriangles();
                        this.trianglesView.SetFlagsAndIndex(-1);
                        this.UpdateCalculateState();
                    }
                }
                if (l.GetSource() == ControlKeys.EraseTrianglesButtonBinding) {
                    this.EraseTriangles();
                }
            }
        }

        internal override bool TryReadDistance(BuildNode l) {
            document.Input.SetDescription(GetText(ControlKeys.EditDistanceBinding, ValueFormatter.ParseOptions.curCROSS));
            GHeight reference;
            TryReadHeight(ControlKeys.ZValueBinding, out reference, l, ValueFormatter.ParseOptions.curCROSS);
            document.Input.SetReferenceHeight(reference);
            if (!document.Input.GetReferenceHeight().IsReady()) {
                return false;
            }
            {
                double l2;
                if (!this.TryGetDouble(ControlKeys.DistanceEditBinding, out l2, ValueFormatter.ParseOptions.curREAL)) {
                    return false;
                }
                AppHost.GetUserSettings().GetCalculationSettings().VolumeMaxTriangleHeightRatio = l2;
                return true;
            }
        }

        public override void RestartInput(BuildNode l) {
            this.pointsView.SetFlagsAndIndex(-1);
            this.trianglesView.SetFlagsAndIndex(-1);
            this.FocusGroup(ControlKeys.PointPanel);
            this.FocusElement(ControlKeys.EditDistanceBinding, false);
        }

        internal override void OnActivated(BuildNode l) {
            this.FocusGroup(ControlKeys.ResultPanel);
        }

        internal override bool OnLoadRequest(BuildNode l) {
            this.pointsView.SetFlagsAndIndex(-1);
            this.trianglesView.SetFlagsAndIndex(-1);
            return this.document.Reload(l);
        }

        internal override void RefreshResults(BuildNode l) {
            this.document.CalculateVolume();
            this.SetMeasure(ControlKeys.VolumeBinding, this.document.LastResult.GetVolume());
            this.SetMeasure(ControlKeys.AreaBinding, this.document.LastResult.GetArea());
        }

        internal override bool OnPointClicked(IPointData l, ControlGroup m, SessionState r) {
            Zalsatra.Core.BaseTypes.GPoint l2 = l as Zalsatra.Core.BaseTypes.GPoint;
            if (l2 == null) {
                return false;
            }
            if (m == ControlKeys.PointPanel) {
                if (AppHost.GetUserSettings().GetCalculationSettings().RoundInputData) {
                    AppHost.GetMeasurementConverter().ConvertPointAngles(l2, -1, -1);
                }
                if (!AddPoint(l2)) {
                    r.SetIsVisible(true);
                }
                if (r.GetFlags() != DragDropHelper.ModeFlags.None) {
                    this.pointsView.SetFlagsAndIndex(-1);
                    ApplyPointSelection(ControlKeys.PointPanel, l2.PntId());
                }
            }
            return false;
        }

        internal override bool TryOpenFile(GPathName l, BuildNode m = null) {
            return this.document.LoadFile(l);
        }
        internal override bool TrySaveFile(GPathName l, BuildNode m = null) {
            this.TryReadDistance(m);
            return this.document.SaveFile(l, ContentBox.akb);
        }

        public override void OnPointsImported(CommandArgs2 l) {
            document.MatchPoints(l);
            UpdateView(CommandId.ImportPoints);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
        internal System.Delegate CreateEventHandler(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        internal sealed class ControlKeys : KeyHolderBase {
            internal static readonly ControlGroup InputPanel = new ControlGroup(0);

            internal static readonly ControlGroup PointPanel = new ControlGroup(1);

            internal static readonly ControlGroup ButtonPanel = new ControlGroup(2);

            internal static readonly ControlGroup TrianglePoint1Panel = new ControlGroup(3);

            internal static readonly ControlGroup TrianglePoint2Panel = new ControlGroup(4);

            internal static readonly ControlGroup TrianglePoint3Panel = new ControlGroup(5);

            internal static readonly ControlGroup ResultPanel = new ControlGroup(6);

            internal static readonly ControlGroup CommandPanel = new ControlGroup(20);

            internal static readonly ControlBinding PointListBinding = new ControlBinding(PointPanel, BindingScope.PointList);

            internal static readonly ControlBinding AddPointButtonBinding = new ControlBinding(PointPanel, BindingScope.BtnAdd);

            internal static readonly ControlBinding RemovePointButtonBinding = new ControlBinding(PointPanel, BindingScope.BtnRemove);

            internal static readonly ControlBinding PointButton1Binding = new ControlBinding(PointPanel, BindingScope.Button1);

            internal static readonly ControlBinding TriangleListBinding = new ControlBinding(ButtonPanel, BindingScope.PointList);

            internal static readonly ControlBinding AddTriangleButtonBinding = new ControlBinding(ButtonPanel, BindingScope.BtnAdd);

            internal static readonly ControlBinding RemoveTriangleButtonBinding = new ControlBinding(ButtonPanel, BindingScope.BtnRemove);

            internal static readonly ControlBinding EraseTrianglesButtonBinding = new ControlBinding(ButtonPanel, BindingScope.BtnErase);

            internal static readonly ControlBinding DistanceEditBinding = new ControlBinding(ButtonPanel, BindingScope.Edit1);

            internal static readonly ControlBinding EditDistanceBinding = new ControlBinding(InputPanel, BindingScope.Edit1);

            internal static readonly ControlBinding ZValueBinding = new ControlBinding(InputPanel, BindingScope.Z);

            internal static readonly ControlBinding VolumeBinding = new ControlBinding(ResultPanel, BindingScope.Volume);

            internal static readonly ControlBinding AreaBinding = new ControlBinding(ResultPanel, BindingScope.Area);

            internal static readonly ControlBinding CalculateButtonBinding = new ControlBinding(CommandPanel, BindingScope.BtnCalculate);

            public ControlKeys() {
            }
        }
    }
}
#pragma warning restore 1591
