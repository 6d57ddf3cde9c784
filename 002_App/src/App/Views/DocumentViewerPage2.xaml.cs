/*
 * Page that wraps a viewer control declared in its markup. It passes text, document and a boolean
 * flag straight through to that viewer. It also tells its base class that it accepts any build
 * context and presents it as a document.
 */
using Microsoft.Win32;
using System.IO.Compression;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for DocumentViewerPage2.xaml
    /// </summary>
    public sealed partial class DocumentViewerPage2 : DocumentPageBase
    {
        public DocumentViewerPage2()
        {
            this.InitializeComponent();
        }

        //
        // Public methods
        //

        public string GetText()
        {
            // The text value is the viewer's job name, so GetText and SetText read and write the
            // same state.
            return this.viewer.GetJobName();
        }

        public void SetText(string value)
        {
            this.viewer.SetJobName(value);
        }

        public IDocumentPaginatorSource GetDocument()
        {
            return viewer.Document;
        }

        public void SetDocument(IDocumentPaginatorSource value)
        {
            viewer.Document = value;
        }

        public bool IsFitToWidth()
        {
            // Reads the viewer's print-enabled state, which SetFitToWidth writes.
            return this.viewer.IsPrintEnabled();
        }

        public void SetFitToWidth(bool value)
        {
            this.viewer.SetPrintEnabled(value);
        }

        //
        // Internal methods
        //

        internal override void OnContextChanged(BuildNode context)
        {
        }
        internal override bool CanHandleContext(BuildNode context)
        {
            // Returns true for every context, including null, without inspecting it.
            return true;
        }
        internal override ResultCode GetPresentationMode(BuildNode context)
        {
            return ResultCode.Document;
        }
    }
}
