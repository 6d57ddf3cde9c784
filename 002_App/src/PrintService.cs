/*
 * Prints and previews the current data source view by rendering it into an in-memory XPS package.
 * BuildXpsPackage lays the pages out for the printer chosen in the user's report settings,
 * registers the package in PackageStore under a free pack URI and writes it through a paginator
 * picked by the data source's content type. It returns a session holding the stream, package and
 * fixed document sequence. ShowPrintDialog prints a supplied document directly or builds a package
 * with the dialog's ticket, and PrintWithPreview builds one for a modal preview; both dispose the
 * session afterwards.
 */
using System;
using System.IO.Packaging;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

using App.Views;
using Zalsatra.Core.Data.DataSource;

public static class PrintService
{
    /// <summary>
    /// The printer chosen with Select printer or in the print settings (ReportSettings.PrinterName,
    /// the print options' printer: a print queue's full name) among the local and connected
    /// printers; null when none was chosen or it is no longer
    /// installed, and the default printer is used.
    /// </summary>
    private static System.Printing.PrintQueue GetChosenPrinter()
    {
        string name = AppHost.GetUserSettings().GetReportSettings().PrinterName;
        if (string.IsNullOrEmpty(name))
            return null;
        System.Printing.LocalPrintServer server = new System.Printing.LocalPrintServer();
        // Searches local and connected queues, and the name must equal FullName exactly, since
        // string == is ordinal and case-sensitive.
        foreach (System.Printing.PrintQueue queue in server.GetPrintQueues(new[] { System.Printing.EnumeratedPrintQueueTypes.Local, System.Printing.EnumeratedPrintQueueTypes.Connections }))
        {
            if (queue.FullName == name)
                return queue;
        }
        return null;
    }

    public static XpsPackageSession BuildXpsPackage(DataSourceView view, TableLayout data, System.Printing.PrintTicket ticket)
    {
        try
        {
            // These settings go only to the paginators; when no chosen printer is found, they keep
            // the default printer.
            System.Drawing.Printing.PrinterSettings ps = new System.Drawing.Printing.PrinterSettings();
            // The pages are laid out for the printer chosen with Select printer.
            System.Printing.PrintQueue printer = GetChosenPrinter();
            if (printer != null)
                ps.PrinterName = printer.FullName;

            // Without a layout, a print-mode layout of the view is built.
            if (data == null)
                data = new TableLayout(view, TableLayout.LayoutMode.Print);

            using (ProgressDialog progress = new ProgressDialog(MessageResources2.GetPrintingTitle(), view.GetDataSource().GetPath()))
            {
                progress.SetIndeterminate(true);
                progress.SetStatusKind(StatusTypes.StatusKind.Generic);
                // The layout reports progress through this dialog, which closes when the using
                // block ends, including on the early returns below.
                data.SetOwner(progress);
                XpsPackageSession package = new XpsPackageSession();
                package.stream = new System.IO.MemoryStream();
                package.package = Package.Open(package.stream, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);

                string uriString = null;

                for (int i = 0; i < 10; i++)
                {
                    uriString = string.Format("pack://{0}.xps", i);
                    package.packageUri = new Uri(uriString);
                    try
                    {
                        PackageStore.AddPackage(package.packageUri, package.package);
                    }
                    catch
                    {
                        uriString = null;
                    }
                    if (uriString != null)
                        break;
                }

                if (uriString == null)
                {
                    Logger.Log("Could not access the printer.");
                    return null;
                }

                package.xpsDocument = new XpsDocument(package.package, CompressionOption.NotCompressed, uriString);

                XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(package.xpsDocument);

                // List-class content goes to PagePaginator and report content to ReportPaginator.
                // Any other content type is logged, and the package is closed, unregistered and
                // its stream disposed before null is returned.
                if (view.GetDataSource().HasContents(GDataSource.DataContentsTypes.ListClass))
                {
                    writer.Write(new PagePaginator(view as DataSourceViewModel, ps, data, ticket), ticket);
                }
                else if (view.GetDataSource().HasContentsFlag(GDataSource.DataContentsTypes.Report))
                {
                    writer.Write(new ReportPaginator(view as DataSourceBase, ps, data, ticket), ticket);
                }
                else
                {
                    Logger.Log("Display type not supported for printing.", view.GetDataSource().GetContentsType(), null, Logger.LogOptions.None);
                    package.xpsDocument.Close();
                    PackageStore.RemovePackage(package.packageUri);
                    package.package.Close();
                    package.stream.Dispose();
                    return null;
                }

                package.documentSequence = package.xpsDocument.GetFixedDocumentSequence();
                package.xpsDocument.Close();
                // The document sequence is read before the XpsDocument is closed. The package and
                // stream are not closed here; the caller disposes the session.
                return package;
            }
        }
        catch (Exception e)
        {
            // Any exception while building is logged and yields null, so callers must check for
            // null.
            Logger.Log("Could not create package.", e, Logger.LogOptions.None);
            return null;
        }
    }

    public static void ShowPrintDialog(DataSourceView view, TableLayout data, FixedDocumentSequence document)
    {
        // ShowDialog returns a nullable bool, so comparing it to true treats both Cancel (false)
        // and null as not confirmed.
        bool OK = true;

        try
        {
            // A null view falls back to the host's data source view; if that is not a
            // DataSourceView, nothing is printed.
            if (view == null)
                view = AppHost.GetDataSourceHost() as DataSourceView;
            if (view != null)
            {
                System.Windows.Controls.PrintDialog printDlg = new System.Windows.Controls.PrintDialog();
                // The dialog offers the printer chosen with Select printer first.
                System.Printing.PrintQueue printer = GetChosenPrinter();
                if (printer != null)
                    printDlg.PrintQueue = printer;
                printDlg.SelectedPagesEnabled = true;

                // When the data source has a selection, the dialog opens with Selected pages
                // chosen.
                if (view.GetDataSource().HasSelection())
                    printDlg.PageRangeSelection = System.Windows.Controls.PageRangeSelection.SelectedPages;

                if (printDlg.ShowDialog() == OK)
                {
                    if (data == null)
                        data = new TableLayout(view, TableLayout.LayoutMode.Print);
                    // The user's page-range choice decides whether the layout prints only the
                    // selected items.
                    data.SelectedOnly = printDlg.PageRangeSelection == System.Windows.Controls.PageRangeSelection.SelectedPages;

                    // A supplied document is printed as it is; otherwise a package is built with
                    // the dialog's print ticket and disposed after printing.
                    if (document != null)
                        printDlg.PrintDocument(document.DocumentPaginator, view.GetDataSource().FormatName(GDataSource.IdentFlags.None));
                    else
                    {
                        // using accepts a null package from a failed build, and in that case
                        // nothing is printed.
                        using (XpsPackageSession package = BuildXpsPackage(view, data, printDlg.PrintTicket))
                            if (package != null)
                            {
                                DocumentPaginator paginator = package.documentSequence.DocumentPaginator;
                                printDlg.PrintDocument(paginator, view.GetDataSource().FormatName(GDataSource.IdentFlags.None));
                            }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Any failure in the dialog or in printing is logged and not rethrown.
            Logger.Log("System.Windows.Controls.PrintDialog has failed to process.", e, Logger.LogOptions.None);
        }
    }

    public static void PrintWithPreview(DataSourceView view, TableLayout data)
    {
        if (view == null)
            view = AppHost.GetDataSourceHost() as DataSourceView;

        if (view == null)
            return;

        // A default PrintTicket is used because no dialog has run. The session stays alive while
        // the modal preview is open and is disposed when the preview closes.
        using (XpsPackageSession package = BuildXpsPackage(view, data, new System.Printing.PrintTicket()))
        {
            if (package != null)
            {
                DocumentViewerPage winPreview = new DocumentViewerPage();
                winPreview.SetDocumentData(view);
                winPreview.SetDocumentSource(package.documentSequence);
                winPreview.ShowDialog();
            }
        }
    }
}
