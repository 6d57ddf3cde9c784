/*
 * Lets the user pick a data source whose contents type fits the types an ExportSourceInfo
 * selection requests, or create a new one in the active document. FillSources rebuilds the list: a
 * blank holder first, then each data source from the message hub whose type fits the requested
 * flags, preselecting the one the selection already refers to. ApplySelection stores the picked
 * source so GetChosenSource can return it after the dialog closes. A double click dispatches
 * Confirm, and the create button makes a new source and closes the dialog as accepted.
 */
using Zalsatra.Core.Data.DataSource;
using System.Windows;

namespace App.Views
{
    /// <summary>
    /// Окно выбора источника данных
    /// </summary>
    public sealed partial class SettingsDialog : ViewWindowBase
    {
        private readonly string description;
        /// <summary>
        /// When this is null, RefreshSources leaves the list untouched and the create button does
        /// nothing.
        /// </summary>
        private ExportSourceInfo selection;
        /// <summary>
        /// Result of the dialog, set either by ApplySelection or by creating a new source.
        /// </summary>
        private GDataSource chosenSource;
        private readonly string viewName = CacheDecoder.LookupString(1405723757);

        public SettingsDialog()
        {
            InitializeComponent();
        }

        public SettingsDialog(ExportSourceInfo selection) : this()
        {
            SetSelection(selection);
        }

        public override string GetViewName()
        {
            return viewName;
        }

        public override string GetDescription()
        {
            return description;
        }

        public override bool ApplyDefaultSelection(int index)
        {
            // Fills the list with sources of the Coords type; since the blank holder sits at index
            // 0, index 1 is the first matching source.
            FillSources(GDataSource.DataContentsTypes.Coords);
            SourceList.SelectedIndex = 1;
            return true;
        }

        public ExportSourceInfo GetSelection()
        {
            return selection;
        }

        public void SetSelection(ExportSourceInfo value)
        {
            selection = value;
        }

        public GDataSource GetChosenSource()
        {
            return chosenSource;
        }

        public void SetChosenSource(GDataSource value)
        {
            chosenSource = value;
        }

        // Заполнение списка источниками данных подходящего типа
        private void FillSources(GDataSource.DataContentsTypes contentsTypes)
        {
            SourceList.Items.Clear();
            // The blank holder always occupies index 0, ahead of any real source.
            SourceList.Items.Add(new DataSourceHolder());
            foreach (GDataSource source in AppHost.GetMessageHub().GetDataSources())
            {
                // HasFlag accepts a source when all bits of its type are among the requested
                // flags; Coords|Polar accepts a Polar source, and a source whose type has no bits
                // also passes.
                if (contentsTypes.HasFlag(source.GetContentsType()))
                {
                    DataSourceHolder holder = new DataSourceHolder();
                    holder.SetDataSource(source);
                    SourceList.Items.Add(holder);
                    // Preselects the entry for the source the current selection already points to.
                    if (GetSelection() != null && source == GetSelection().GetDataSource())
                    {
                        SourceList.SelectedItem = holder;
                    }
                }
            }
        }

        internal override void RefreshSources(BuildNode args)
        {
            if (GetSelection() != null)
            {
                // Rebuilds the list using the contents types the selection asks for.
                FillSources(GetSelection().GetContentsTypes());
            }
        }

        internal override bool ApplySelection(BuildNode args)
        {
            // With nothing selected, the chosen source keeps its previous value, yet true is still
            // returned so the dialog proceeds.
            if (SourceList.SelectedItem != null)
            {
                DataSourceHolder holder = SourceList.SelectedItem as DataSourceHolder;
                SetChosenSource(holder.GetDataSource());
            }
            return true;
        }

        internal override ResultCode GetLayoutKind(BuildNode args)
        {
            return ResultCode.OkCancel;
        }

        // Двойной щелчок по источнику подтверждает выбор, как кнопка OK
        private void OnItemDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Sends the same Confirm event the OK path uses, with the clicked list as its source.
            Dispatch(new BuildNode(EventKind.Confirm, sender));
        }

        // Создание нового источника данных в активном документе
        private void OnCreateNewClick(object sender, RoutedEventArgs e)
        {
            // With no active document or no selection nothing is created and the dialog stays open.
            if (AppHost.GetActiveDocument() != null && GetSelection() != null)
            {
                GDataSource.DataContentsTypes contentsTypes = GetSelection().GetContentsTypes();
                // If Polar is among the requested types, only a Polar source is created;
                // Coords|Polar becomes Polar, and other requests are passed on unchanged.
                if ((GetSelection().GetContentsTypes() & GDataSource.DataContentsTypes.Polar) != 0)
                {
                    contentsTypes = GDataSource.DataContentsTypes.Polar;
                }
                SetChosenSource(AppHost.GetActiveDocument().CreateDataSource(contentsTypes, GDataSource.CreationFlags.None));
                // The new source is already stored as the result, so the dialog closes as accepted
                // without going through ApplySelection.
                DialogResult = true;
                Close();
            }
        }
    }
}
