/*
 * A DocumentViewer whose print command goes through a standard print dialog and uses a settable
 * job title. Its language is set from a looked-up string in the constructor.
 */
using System.Windows.Controls;
using System.Windows.Markup;

namespace Views;

internal sealed class PrintableDocumentViewer2 : DocumentViewer
{
  private string printTitle;
  private bool showPrintDialog = true;

  public PrintableDocumentViewer2()
  {
    Language = XmlLanguage.GetLanguage(StringLookup.Get(-1417895718));
  }

  public string GetPrintTitle()
  {
    return printTitle;
  }

  public void SetPrintTitle(string title)
  {
    printTitle = title;
  }

  public bool GetShowPrintDialog()
  {
    return showPrintDialog;
  }

  public void SetShowPrintDialog(bool show)
  {
    showPrintDialog = show;
  }

  protected override void OnPrintCommand()
  {
    // When the flag is false, the print command does nothing. Otherwise printing happens only if
    // the user confirms the dialog, which sends the document's paginator and the current title.
    if (GetShowPrintDialog())
    {
      PrintDialog dialog = new PrintDialog();
      if (dialog.ShowDialog() == true)
      {
        dialog.PrintDocument(Document.DocumentPaginator, GetPrintTitle());
      }
    }
  }
}
