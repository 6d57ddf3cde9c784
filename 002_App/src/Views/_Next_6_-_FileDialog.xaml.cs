/*
 * A button-style badge that collects messages and turns them into tooltip text and an info dialog.
 * InitializeComponent must run before WireClick, so that Connect has already assigned OpenButton.
 * WireClick then keeps that button as _tooltipElement and subscribes the click handler. AddMessage
 * and ClearMessages keep the button's tooltip and visibility in step with the message list. A
 * click shows the same text through AppHost as an info message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using Microsoft.Win32;

namespace Views
{
	public sealed class MessageBadge : App.Views.ViewBase, IComponentConnector
	{
        private bool _contentLoaded;
        /// <summary>
        /// This stays null until WireClick runs. Until then, AddMessage and ClearMessages only
        /// change the list.
        /// </summary>
        private System.Windows.Controls.Primitives.ButtonBase _tooltipElement;

        internal System.Windows.Controls.Button OpenButton;
        private List<string> _messages = new List<string>();

		public MessageBadge()
		{
			InitializeComponent();
			WireClick();
		}
		
		/// <summary>
		/// With no messages the result is empty. One message gives a prefix joined to that message.
		/// Two or more give a header, then one block per message, numbered from 1: for example,
		/// messages "a" and "b" yield the header, then block 1 with "a", then block 2 with "b".
		/// </summary>
		public string BuildToolTipText()
		{
			if (_messages.Count <= 0)
			{
				return string.Empty;
			}
			
			string result = string.Empty;
			if (_messages.Count == 1)
			{
				result = UiStrings2.LocalizedText26() + StringLookup.lih(-1417702446) + _messages[0];
			}
			else
			{	
				StringBuilder tipText = new StringBuilder();
				tipText.Append(UiStrings2.LocalizedText27());
				tipText.Append(StringLookup.lih(-1417701043));
				for (int i = 0; i < _messages.Count; i++)
				{
					tipText.Append(StringLookup.lih(-1417701043));
					tipText.Append((i + 1).ToString());
					tipText.Append(StringLookup.lih(-1417872269));
					tipText.Append(_messages[i]);
					tipText.Append(StringLookup.lih(-1417701043));
				}
				result = tipText.ToString();
			}
			return result;
		}

		public void WireClick()
		{
			// OpenButton must already be set by Connect, otherwise the subscription on the next
			// line throws on null.
			_tooltipElement = OpenButton;
			_tooltipElement.Click += HandleOpenClick;
		}

		public void HandleOpenClick(object sender, RoutedEventArgs e)
		{
			string message = BuildToolTipText();
			// The click is marked handled even when there is nothing to show, so it does not
			// bubble further.
			e.Handled = true;
			// An empty or whitespace-only text shows no dialog, which covers the case of an empty
			// message list.
			if (!string.IsNullOrWhiteSpace(message))
			{
				AppHost.ShowErrorMessage(LogLevel3.Info, message, null, null, MessageOptions.None);
			}
		}
		
		public void ClearMessages()
		{
			_messages.Clear();
			if (_tooltipElement != null)
			{
				_tooltipElement.ToolTip = null;
				_tooltipElement.Visibility = Visibility.Collapsed;
			}
		}

		public void AddMessage(string message)
		{
            _messages.Add(message);
			if (_tooltipElement != null)
			{
				// The whole tooltip is rebuilt from the full list on each add, so the numbering
				// matches the list order.
				_tooltipElement.ToolTip = BuildToolTipText();
				_tooltipElement.Visibility = Visibility.Visible;
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
		public void InitializeComponent()
		{
			bool _contentLoaded = this._contentLoaded;
			if (_contentLoaded)
			{
				return;
			}
			this._contentLoaded = true;
			System.Uri resourceLocator = new System.Uri(StringLookup.lih(-1417872280), System.UriKind.Relative);
			System.Windows.Application.LoadComponent(this, resourceLocator);
		}

		[global::System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0")]
		internal System.Delegate CreateHandler(Type delegateType, string handler)
		{
			return System.Delegate.CreateDelegate(delegateType, this, handler);
		}

		[global::System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "6.0.10.0"), global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		void IComponentConnector.Connect(int connectionId, object target)
		{
			if (connectionId == 1)
			{
				this.OpenButton = (System.Windows.Controls.Button)target;
				return;
			}
			// Any id other than 1 only marks the content as loaded.
			this._contentLoaded = true;
		}
	}
}
