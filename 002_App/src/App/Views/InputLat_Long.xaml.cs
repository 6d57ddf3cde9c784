using System;
using System.Drawing;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using Application = System.Windows.Application;
using Point = System.Windows.Point;
using App.Views;
using Zalsatra.Core;

	namespace App.Views {

	public sealed partial class Codec28 : ViewBase2 {
		private readonly string captionText = CacheDecoder.LookupString(1405731169);
		private readonly string descriptionText = CacheDecoder.LookupString(1405731185);
		private readonly ProjectionTask task = new ProjectionTask();

	        public Codec28() {
	            InitializeComponent();

	            this.SetModel(task);

	            this.SetDocument(HostRouter.HostFlags.InputDialog);
	
				this.AttachHotspot(new DragDropInfo(Keys.Latitude, BindingMode.ReadOnly));
				this.AttachHotspot(new DragDropInfo(Keys.Longitude, BindingMode.ReadOnly));
			
				this.RegisterSource(Keys.FirstSource, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
				this.RegisterSource(Keys.SecondSource, Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
			}

	        private static readonly BindingSet bindings = new BindingSet(Array.Empty<CommandDescriptor>()).AddGroup(Keys.FirstSource, ResourceStrings6.vbj()).AddGroup(Keys.SecondSource, ResourceStrings6.vbk());
		    [System.Runtime.CompilerServices.SpecialName]
		    public override string GetCaptionText() { return captionText; }
		    [System.Runtime.CompilerServices.SpecialName]
		    public override string GetDescriptionText() { return descriptionText; }
        public override bool __naac4d8d659131de32eed2266(int l) {
			AppHelpers.SetLayerPriorityForViews(this, AppHelpers.LayerPriority.Advance);
			AppHelpers.TestPointById(this, 5001L, Keys.Latitude);
			AppHelpers.TestPointById(this, 5002L, Keys.Longitude);
			this.GetSources().SetSource(0, AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405731364)));
			this.GetSources().SetSource(1, AppHelpers.CreateSourceOfType(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords));
			return true;
		}
		public override void __nf806c9b34160fc0e24958815() {
			AppHelpers.RemoveSource(this.GetSources()[0]);
			AppHelpers.RemoveSource(this.GetSources()[1]);
			AppHelpers.InitializeCoordsSource();
		}
	    [System.Runtime.CompilerServices.SpecialName]
	    public override BindingSet GetHost() { return bindings; }
	    internal override bool ValidateInput(BuildNode l) {
			if (!this.TryReadPoint(Keys.Latitude, task.endpoints.startPoint, l, ValueFormatter.ParseOptions.Default)) return false;
			if (!this.TryReadPoint(Keys.Longitude, task.endpoints.endPoint, l, ValueFormatter.ParseOptions.Default)) return false;
			task.SetFirstSource(this.GetSources()[0]);
			task.SetSecondSource(this.GetSources()[1]);
			return task.GetFirstSource() != null && task.GetSecondSource() != null;
		}
		public override void RestartInput(BuildNode l) {
			this.ClearGroup(Keys.Latitude);
			this.ClearGroup(Keys.Longitude);
		}
		internal override bool CanHandle(BuildNode l) {
			return l.GetModifier() == Modifiers2.Alt && task.TryProcess(l);
		}

		[System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		[System.Diagnostics.DebuggerNonUserCode]
		internal System.Delegate CreateHandler(System.Type l, string m) {
	        return System.Delegate.CreateDelegate(l, this, m);
	    }

	    internal sealed class Keys : KeyHolderBase {
            internal static readonly ControlGroup Latitude = new ControlGroup(0);
            internal static readonly ControlGroup Longitude = new ControlGroup(1);
            internal static readonly ControlGroup FirstSource = new ControlGroup(4);
            internal static readonly ControlGroup SecondSource = new ControlGroup(5);
        }
	}
}
