/*
 * Document viewer whose print command sends the DataSourceView in the Document field to
 * PrintService's print dialog.
 */
using System.Windows.Controls;

namespace App.Views
{
    public sealed class PrintableViewer : DocumentViewer
    {
        public new global::DataSourceView Document;
        public PrintableViewer()
        {
        }

        protected override void OnPrintCommand()
        {
            PrintService.ShowPrintDialog(Document, null, null);
        }
    }
}
