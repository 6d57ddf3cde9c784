/*
 * Window that shows a caller-supplied string in InputBox and closes itself when OnCloseClick runs.
 */
using System;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows;

namespace App.Views {
  /// <summary>
  /// Interaction logic for TextPromptWindow.xaml
  /// </summary>
  public sealed partial class TextPromptWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
    public TextPromptWindow() {
      InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor first, so InitializeComponent has created InputBox
    /// before SetText writes to it.
    /// </summary>
    public TextPromptWindow(string text) : this() {
      SetText(text);
    }

    public void SetText(string text) {
      InputBox.Text = text;
    }

    private void OnCloseClick(System.Object sender, RoutedEventArgs e) {
      Close();
    }
  }
}
