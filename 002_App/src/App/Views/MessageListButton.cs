/*
 * Collects message strings and shows a button only while at least one message exists. The button's
 * tooltip and its click both use the text from BuildMessage; a click shows that text in a warning
 * dialog. The button field is only set by WireClick, which the constructor calls; until then,
 * AddMessage and ClearMessages change the list but not the button.
 */
namespace App.Views {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Media.Animation;
	
	
	/// <summary>
	/// MessageListButton
	/// </summary>
	public sealed partial class MessageListButton : ViewBase {
		
		private System.Windows.Controls.Primitives.ButtonBase button;
		
		private System.Collections.Generic.List<string> messages = new System.Collections.Generic.List<string>();
		
		public MessageListButton() {
			this.InitializeComponent();
			this.WireClick();
		}
		
		/// <summary>
		/// Returns an empty string when there are no messages. One message gives a single header,
		/// separator and message. Two or more give a different header followed by numbered entries,
		/// for example 1 and 2 for two messages.
		/// </summary>
		public string BuildMessage() {
			if ((this.messages.Count <= 0)) {
				return string.Empty;
			}
			else {
				string r = string.Empty;
				if ((this.messages.Count == 1)) {
					r = (LocalizedStrings3.GetText26() + (ResourceLookup.LookupString(1405700356) 
								+ this.messages[0]));
				}
				else {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.Append(LocalizedStrings3.GetText27());
					sb.Append(ResourceLookup.LookupString(1405699715));
					for (int i = 0; (i < this.messages.Count); i = (i + 1)) {
						sb.Append(ResourceLookup.LookupString(1405699715));
						sb.Append((i + 1).ToString());
						sb.Append(ResourceLookup.LookupString(1405759410));
						sb.Append(this.messages[i]);
						sb.Append(ResourceLookup.LookupString(1405699715));
					}
					r = sb.ToString();
				}
				return r;
			}
		}
		
		public void WireClick() {
			this.button = this.MessageButton;
			// The click is marked handled in every case, and the dialog is skipped when the built
			// text is empty or whitespace.
			this.button.Click += new System.Windows.RoutedEventHandler(delegate(object sender, RoutedEventArgs e) {
                string r = this.BuildMessage();
                e.Handled = true;
                if ((string.IsNullOrWhiteSpace(r) == false)) {
                    AppHost.ShowErrorMessage(LogLevel3.Warning, r, null, null, MessageOptions.None);
                }
            });
		}
		
		/// <summary>
		/// Clearing also removes the tooltip and collapses the button, so it stays hidden until the
		/// next AddMessage.
		/// </summary>
		public void ClearMessages() {
			this.messages.Clear();
			if ((this.button != null)) {
				this.button.ToolTip = null;
				this.button.Visibility = System.Windows.Visibility.Collapsed;
			}
		}
		
		public void AddMessage(string message) {
			this.messages.Add(message);
			if ((this.button != null)) {
				this.button.ToolTip = this.BuildMessage();
				this.button.Visibility = System.Windows.Visibility.Visible;
			}
		}
	}
}
