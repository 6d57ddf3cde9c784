/*
 * A view with one text box that is given a looked-up style after loading. The constructor first
 * loads the compiled markup. During that load the WPF loader calls Connect with id 1 to assign
 * EntryBox. The constructor then asks StyleProvider for a style, searching from this view, and
 * applies it to the box.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.CodeDom.Compiler;

namespace Views
{
	public sealed class StyledEntryView : App.Views.ViewBase, IComponentConnector
    {
        internal System.Windows.Controls.TextBox EntryBox;
        private bool _contentLoaded;
		
		public StyledEntryView()
		{
			InitializeComponent();
            // This step must follow InitializeComponent, because EntryBox is only assigned during
            // that load and would still be null before it.
            EntryBox.Style = StyleProvider.FindStyle(this, StringLookup.lih(-1417871712));
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		public void InitializeComponent()
		{
			bool _contentLoaded = this._contentLoaded;
			if (_contentLoaded)
			{
				return;
			}
			this._contentLoaded = true;
			System.Uri resourceLocator = new System.Uri(StringLookup.lih(-1417878096), System.UriKind.Relative);
			global::System.Windows.Application.LoadComponent(this, resourceLocator);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		internal global::System.Delegate CreateHandler(global::System.Type delegateType, string handler)
		{
			return global::System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			// Only id 1 is a named element. Any other id falls through and sets the loaded flag.
			if (connectionId == 1)
			{
				this.EntryBox = (global::System.Windows.Controls.TextBox)target;
				return;
			}
			this._contentLoaded = true;
		}
	}
}
