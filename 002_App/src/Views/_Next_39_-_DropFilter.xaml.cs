/*
 * A view with two text boxes. InitializeComponent loads its compiled markup once, and the WPF
 * loader then calls Connect with ids 1 and 2 to fill KeyBox and ValueBox. The constructor runs
 * InitializeComponent before the base class's InitializeWindow, so both boxes are set by the time
 * the window setup runs. Focus requests always go to the value box.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Views
{
	public sealed class DualTextEntry : App.Views.ViewBase, IComponentConnector
    {
        internal System.Windows.Controls.TextBox KeyBox;
        
        internal System.Windows.Controls.TextBox ValueBox;
        /// <summary>
        /// This flag is set before the markup loads, so a second call to InitializeComponent
        /// returns early and does not load the markup again.
        /// </summary>
        private bool _contentLoaded;

		public DualTextEntry()
		{
			InitializeComponent();
			InitializeWindow();
		}

		public override bool TryFocusEditor(bool assign = true)
		{
			// The assign argument is not used. The result is whatever Focus returns for ValueBox.
			return this.ValueBox.Focus();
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
			System.Uri resourceLocator = new System.Uri(StringLookup.lih(-1417872342), System.UriKind.Relative);
			global::System.Windows.Application.LoadComponent(this, resourceLocator);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		internal global::System.Delegate CreateHandler(global::System.Type delegateType, string handler)
		{
			// Binds the method named by handler on this instance to the given delegate type.
			return global::System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			switch (connectionId)
			{
			case 1:
				this.KeyBox = (global::System.Windows.Controls.TextBox)target;
				return;
			case 2:
				this.ValueBox = (global::System.Windows.Controls.TextBox)target;
				return;
			default:
				// An id other than 1 or 2 assigns no field and only marks the content as loaded.
				this._contentLoaded = true;
				return;
			}
		}
	}
}
