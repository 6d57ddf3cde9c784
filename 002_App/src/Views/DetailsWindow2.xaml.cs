/*
 * Builds a fixed property sheet in code. The constructor resolves eight name and value strings
 * through StringLookup, sorts them by name, and adds each pair as a new auto-height row of the
 * grid that GridHolder.GridBinding identifies. Each row gets a gray bottom-border separator across
 * both columns, a demi-bold name label in column 0 and a value label in column 1. InfoRow only
 * carries the two strings between lookup and layout.
 */
using System.Linq;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zalsatra.Core.BaseTypes;
using System.Collections.Generic;

namespace Views
{
    public sealed partial class DetailsWindow2 : DialogViewBase
    {
        private readonly string _docName = string.Empty;

        public DetailsWindow2()
        {
            // Runs first so the controls declared in XAML exist before the grid lookup below.
            this.InitializeComponent();

            //list of properties -> (name, value), properties are sorted alphabetically
            List<InfoRow> props = new List<InfoRow>();

            // Local function that captures props; each call appends one InfoRow, taking the first
            // id as the row name and the second as its value.
            void AddRow(int nameId, int valueId)
            {
                InfoRow row = new InfoRow();
                row.SetKeyText(StringLookup.Get(nameId));
                row.SetValueText(StringLookup.Get(valueId));
                props.Add(row);
            }

            // The order of these calls does not set the display order, because the rows are sorted
            // by name before layout.
            AddRow(-1417737548, -1417737562);
            AddRow(-1417737533, -1417737481);
            AddRow(-1417737715, -1417737670);
            AddRow(-1417737653, -1417737605);
            AddRow(-1417737808, -1417737819);
            AddRow(-1417737773, -1417737788);
            AddRow(-1417737738, -1417737749);
            AddRow(-1417737971, -1417737926);

            // The as cast yields null when the found control is not a Grid; in that case no rows
            // are added and the window shows only its XAML content.
            var dialogViewGrid = this.FindControl(GridHolder.GridBinding) as Grid;

            if (dialogViewGrid != null)
            {
                // The nth property in sorted order goes into grid row n, so the first lands in row
                // 1 and the eighth in row 8.
                int counter = 1;
                foreach (InfoRow prop in props.OrderBy(l => l.GetKeyText()))
                {
                    RowDefinition newrow = new RowDefinition();
                    newrow.Height = new GridLength(1, GridUnitType.Auto);
                    dialogViewGrid.RowDefinitions.Add(newrow);

                    //I used here hardcoded colors, fonts and paddings
                    var brush = Brushes.Gray;
                    // Only the bottom edge has thickness, so each border draws a single line along
                    // the foot of its row.
                    var borner = new Thickness(0, 0, 0, 1);
                    var marginer = new Thickness(5, 5, 5, 5);

                    //rendering of line separator
                    var hr = new Border();
                    hr.SetValue(Grid.RowProperty, counter);
                    hr.SetValue(Grid.ColumnProperty, 0);
                    hr.SetValue(Grid.ColumnSpanProperty, 2);
                    hr.SetValue(Border.BorderBrushProperty, brush);
                    hr.SetValue(Border.BorderThicknessProperty, borner);
                    // The border is added before the labels, so the labels render above it in the
                    // same cells.
                    dialogViewGrid.Children.Add(hr);

                    var title = new Label()
                    {
                        Content = prop.GetKeyText(),
                        FontWeight = FontWeights.DemiBold,
                        Margin = marginer,
                    };
                    title.SetValue(Grid.RowProperty, counter);
                    title.SetValue(Grid.ColumnProperty, 0);
                    dialogViewGrid.Children.Add(title);

                    var content = new Label()
                    {
                        Margin = marginer,
                        Content = prop.GetValueText()
                    };
                    content.SetValue(Grid.RowProperty, counter);
                    content.SetValue(Grid.ColumnProperty, 1);
                    dialogViewGrid.Children.Add(content);

                    counter++;
                }
            }

        }

        public override string ApplicationDialogName()
        {
            return _docName;
        }

        /// <summary>
        /// Empty, so nothing rebuilds the rows after the constructor.
        /// </summary>
        internal override void ApplicationDialogRefresh(CommandArgs args)
        {
        }

        /// <summary>
        /// Holds the binding (data key 0, Control1) that the constructor passes to FindControl to
        /// locate the grid.
        /// </summary>
        internal sealed class GridHolder : ColumnKeyBase
        {
            public GridHolder()
            {
            }

            private static readonly DataKey GroupKey = new DataKey(0);

            public static readonly PropertyBinding GridBinding = new PropertyBinding(GroupKey, ControlNames.Control1);
        }

        private sealed class InfoRow
        {
            private string _name;
            private string _unit;

            public InfoRow()
            {
            }

            public string GetKeyText()
            {
                return _name;
            }

            public void SetKeyText(string value)
            {
                _name = value;
            }

            public string GetValueText()
            {
                return _unit;
            }

            public void SetValueText(string value)
            {
                _unit = value;
            }
        }
    }
}
