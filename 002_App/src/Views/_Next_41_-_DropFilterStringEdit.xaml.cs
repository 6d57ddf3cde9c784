/*
 * A view backed by markup that has no named elements to connect. InitializeComponent loads its
 * compiled markup at most once, guarded by _contentLoaded. Connect assigns no fields for any id
 * and only sets that flag.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Views
{
	public sealed class SimpleView : ComponentBase, IComponentConnector
	{
        /// <summary>
        /// This flag is set before LoadComponent runs, so repeated InitializeComponent calls do
        /// nothing after the first.
        /// </summary>
        private bool _contentLoaded;
		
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
			System.Uri resourceLocator = new System.Uri(StringLookup.lih(-1417875133), System.UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocator);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		internal global::System.Delegate CreateHandler(global::System.Type delegateType, string handler)
		{
			// Resolves a handler by method name on this instance, so the name must match an
			// instance method whose signature fits delegateType.
			return global::System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "6.0.10.0"), global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		void global::System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
		{
			// Every connection id ends here, because there are no fields to assign.
			this._contentLoaded = true;
		}
	}
}
