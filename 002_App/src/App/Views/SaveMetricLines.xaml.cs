using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace App.Views
{
    public sealed partial class KeyValueGridView : PageBase
    {
        private readonly string title = string.Empty;
        private readonly List<KeyValueItem> items = new List<KeyValueItem>();

        /// <summary>
        /// Builds the rows at construction time, so the grid content is fixed for the life of the
        /// page.
        /// </summary>
        public KeyValueGridView()
        {
            InitializeComponent();
            // Each call adds one key/value pair; the order of these calls does not matter because
            // rows are sorted by key below.
            AddItem(CacheDecoder.LookupString(1405734930), CacheDecoder.LookupString(1405735008));
            AddItem(CacheDecoder.LookupString(1405735005), CacheDecoder.LookupString(1405734993));
            AddItem(CacheDecoder.LookupString(1405736843), CacheDecoder.LookupString(1405736852));
            AddItem(CacheDecoder.LookupString(1405736901), CacheDecoder.LookupString(1405736917));
            AddItem(CacheDecoder.LookupString(1405736814), CacheDecoder.LookupString(1405736803));
            AddItem(CacheDecoder.LookupString(1405736781), CacheDecoder.LookupString(1405736770));
            AddItem(CacheDecoder.LookupString(1405736784), CacheDecoder.LookupString(1405736613));
            AddItem(CacheDecoder.LookupString(1405736587), CacheDecoder.LookupString(1405736596));

            // If the grid control is not found, the items are collected but nothing is shown.
            Grid grid = ResolveElement(ControlKeys.GridKey) as Grid;
            if (grid != null)
            {
                // Starts at 1, so row 0 of the grid stays free, and each item takes the next row.
                int row = 1;
                // Sorted by key with the default string comparer; items with equal keys stay in
                // insertion order.
                foreach (KeyValueItem item in items.OrderBy(entry => entry.GetKey()))
                {
                    // A new auto-height row is added for every item, so the row count grows with
                    // the items.
                    RowDefinition rowDefinition = new RowDefinition();
                    rowDefinition.Height = new GridLength(1d, GridUnitType.Auto);
                    grid.RowDefinitions.Add(rowDefinition);

                    Thickness separatorThickness = new Thickness(0d, 0d, 0d, 1d);
                    SolidColorBrush separatorBrush = Brushes.Gray;
                    Thickness margin = new Thickness(5d, 5d, 5d, 5d);

                    // Spans both columns and draws only a bottom line, giving each row a separator
                    // under the key and value.
                    Border separator = new Border();
                    separator.SetValue(Grid.RowProperty, row);
                    separator.SetValue(Grid.ColumnProperty, 0);
                    separator.SetValue(Grid.ColumnSpanProperty, 2);
                    separator.SetValue(Border.BorderBrushProperty, separatorBrush);
                    separator.SetValue(Border.BorderThicknessProperty, separatorThickness);
                    grid.Children.Add(separator);

                    // Key goes in column 0 in bold and value in column 1, both in the same row as
                    // the separator.
                    Label keyLabel = new Label();
                    keyLabel.Content = item.GetKey();
                    keyLabel.SetValue(Grid.RowProperty, row);
                    keyLabel.SetValue(Grid.ColumnProperty, 0);
                    keyLabel.FontWeight = FontWeights.DemiBold;
                    keyLabel.Margin = margin;
                    grid.Children.Add(keyLabel);

                    Label valueLabel = new Label();
                    valueLabel.Content = item.GetValue();
                    valueLabel.SetValue(Grid.RowProperty, row);
                    valueLabel.SetValue(Grid.ColumnProperty, 1);
                    valueLabel.Margin = margin;
                    grid.Children.Add(valueLabel);

                    row++;
                }
            }
        }

        private void AddItem(string key, string value)
        {
            KeyValueItem item = new KeyValueItem();
            item.SetKey(key);
            item.SetValue2(value);
            items.Add(item);
        }

        public override string GetTitle()
        {
            return title;
        }

        internal override void OnCommand(CommandArgs args)
        {
        }

        internal sealed class ControlKeys : ControlBindingBase
        {
            private static readonly ColumnSlot MainSlot = new ColumnSlot(0);
            public static readonly ControlBinding GridKey = new ControlBinding(MainSlot, ElementId.Control1);
        }

        /// <summary>
        /// Holds one label/value pair; the setter is named SetValue2, so use that name when adding
        /// items.
        /// </summary>
        private sealed class KeyValueItem
        {
            private string key;
            private string value;

            public string GetKey()
            {
                return key;
            }

            public void SetKey(string key)
            {
                this.key = key;
            }

            public string GetValue()
            {
                return value;
            }

            public void SetValue2(string value)
            {
                this.value = value;
            }
        }
    }
}
