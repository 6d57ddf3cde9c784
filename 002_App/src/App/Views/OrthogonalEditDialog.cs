using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    /// <summary>
    /// The entry and editor of orthogonal measurements: the point id and the perpendicular and
    /// radial distances, the values of an orthogonal measurement. New (the point-entry command, for
    /// the document shown) stores each confirmed measurement in the document's source at its
    /// current index and stays open for the next point, as the polar and levelling entries do; Edit
    /// (GridViewer's edit of the current row) writes the values back to the measurement and closes
    /// with DialogResult true (the caller then stores it). An empty box leaves that value unset.
    /// </summary>
    public sealed class OrthogonalEditDialog : ComponentBase
    {
        public enum OrthogonalMode
        {
            New,
            Edit
        }

        /// <summary>The document whose source takes the new measurements (New mode).</summary>
        public CollectionDocument Document;

        private OrthogonalMode mode = OrthogonalMode.New;
        private GMeasData measurement = new GMeasData();
        private readonly TextBox idBox = new TextBox();
        private readonly TextBox perpBox = new TextBox();
        private readonly TextBox radBox = new TextBox();
        private readonly Button okButton = new Button();

        public OrthogonalEditDialog()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            Grid fields = new Grid();
            fields.Margin = new Thickness(12);
            fields.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            fields.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(160) });
            fields.RowDefinitions.Add(new RowDefinition());
            fields.RowDefinitions.Add(new RowDefinition());
            fields.RowDefinitions.Add(new RowDefinition());
            AddField(fields, 0, ResourceStrings6.PointIdLabel(), idBox);
            AddField(fields, 1, ResourceStrings6.OrthogonalPerpText(), perpBox);
            AddField(fields, 2, ResourceStrings6.OrthogonalRadText(), radBox);

            okButton.Content = "OK";
            okButton.MinWidth = 80;
            okButton.IsDefault = true;
            okButton.Click += (sender, e) => Apply();
            Button cancelButton = new Button();
            cancelButton.Content = "Cancel";
            cancelButton.MinWidth = 80;
            cancelButton.Margin = new Thickness(6, 0, 0, 0);
            cancelButton.IsCancel = true;

            StackPanel buttons = new StackPanel();
            buttons.Orientation = Orientation.Horizontal;
            buttons.HorizontalAlignment = HorizontalAlignment.Right;
            buttons.Margin = new Thickness(12, 0, 12, 12);
            buttons.Children.Add(okButton);
            buttons.Children.Add(cancelButton);

            StackPanel root = new StackPanel();
            root.Children.Add(fields);
            root.Children.Add(buttons);
            Content = root;
        }

        private static void AddField(Grid fields, int row, string label, TextBox box)
        {
            TextBlock text = new TextBlock();
            text.Text = label;
            text.Margin = new Thickness(0, 3, 6, 3);
            Grid.SetRow(text, row);
            Grid.SetColumn(text, 0);
            box.Margin = new Thickness(0, 3, 0, 3);
            Grid.SetRow(box, row);
            Grid.SetColumn(box, 1);
            fields.Children.Add(text);
            fields.Children.Add(box);
        }

        public OrthogonalMode GetMode()
        {
            return mode;
        }

        public void SetMode(OrthogonalMode value)
        {
            mode = value;
        }

        public GMeasData GetMeasurement()
        {
            return measurement;
        }

        /// <summary>The measurement edited; its distances fill the boxes.</summary>
        public void SetMeasurement(GMeasData value)
        {
            measurement = value;
            ValueFormatter formatter = GeometryFactory.GetFormatter();
            idBox.Text = value != null ? formatter.Format(value.GetPointId(), ValueFormatter.FormatOptions.Full) : string.Empty;
            perpBox.Text = value != null && value.HasOrthogonalPerp() ? formatter.Format(value.GetOrthogonalPerp()) : string.Empty;
            radBox.Text = value != null && value.HasOrthogonalRad() ? formatter.Format(value.GetOrthogonalRad()) : string.Empty;
        }

        /// <summary>
        /// Reads the boxes; a box that does not parse keeps the dialog open (the formatter warns).
        /// Edit: the measurement takes the values and the dialog closes confirmed. New: a copy of
        /// the measurement is inserted into the document's source at its index; on a valid insert
        /// the index and the point id move on by one for the next entry.
        /// </summary>
        private void Apply()
        {
            if (measurement == null)
            {
                return;
            }
            GPntId id;
            GDistance perp;
            GDistance rad;
            if (!GeometryFactory.GetFormatter().TryParsePointId(idBox.Text, out id, ValueFormatter.ParseOptions.None)
                || !TryRead(perpBox, out perp) || !TryRead(radBox, out rad))
            {
                return;
            }
            measurement.SetPointId(id);
            measurement.SetOrthogonalPerp(perp);
            measurement.SetOrthogonalRad(rad);
            if (mode == OrthogonalMode.Edit)
            {
                DialogResult = true;
                return;
            }
            if (Document == null || Document.GetDataSource() == null)
            {
                return;
            }
            StorageIndex si = Document.GetDataSource().InsertObject(new GMeasData(measurement), null, Document.GetStorageIndex(), Zalsatra.Core.Data.DataSource.GDataSource.SourceKind.PointId);
            if (si.IsValid())
            {
                Document.SetStorageIndex2(si.Next());
                measurement.SetPointId(measurement.GetPointId().GetNext());
                idBox.Text = GeometryFactory.GetFormatter().Format(measurement.GetPointId(), ValueFormatter.FormatOptions.Full);
            }
        }

        private static bool TryRead(TextBox box, out GDistance value)
        {
            value = default(GDistance);
            if (string.IsNullOrWhiteSpace(box.Text))
            {
                return true;
            }
            double number;
            if (!GeometryFactory.GetFormatter().TryParseDouble(box.Text, out number, ValueFormatter.ParseOptions.None))
            {
                return false;
            }
            value = new GDistance(number);
            return true;
        }
    }
}
