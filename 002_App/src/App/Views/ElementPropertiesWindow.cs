using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// The tolerance question for a single measurement (IToleranceRule.Accepts, when the rule set
    /// holds entries of DimensionOwner.Single): each such entry with its points and values, and the
    /// choice to accept the measurement (OK: DialogResult true) or not (Cancel or closing). Its
    /// owner is the window of the element's protocol (SetReference), as SelectionWindow's is.
    /// </summary>
    public sealed class ElementPropertiesWindow : Window
    {
        private readonly DrawingElement element;
        private readonly RuleSet rules;
        private PointRecorder reference;

        public ElementPropertiesWindow(DrawingElement element, RuleSet rules)
        {
            this.element = element;
            this.rules = rules;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            ListBox entries = new ListBox();
            entries.Margin = new Thickness(12);
            entries.MinWidth = 360;
            entries.MaxHeight = 400;
            foreach (DimensionEntity entity in rules.GetItems())
            {
                if (entity.GetOwner2() == DimensionOwner.Single)
                {
                    entries.Items.Add(entity.BuildLabelText(CellFlags.ShowPoints));
                }
            }

            StackPanel buttons = new StackPanel();
            buttons.Orientation = Orientation.Horizontal;
            buttons.HorizontalAlignment = HorizontalAlignment.Right;
            buttons.Margin = new Thickness(12, 0, 12, 12);
            buttons.Children.Add(CreateButton("OK", true));
            buttons.Children.Add(CreateButton("Cancel", false));

            StackPanel root = new StackPanel();
            root.Children.Add(entries);
            root.Children.Add(buttons);
            Content = root;
        }

        private Button CreateButton(string text, bool accept)
        {
            Button button = new Button();
            button.Content = text;
            button.MinWidth = 80;
            button.Margin = new Thickness(6, 0, 0, 0);
            button.IsDefault = accept;
            button.IsCancel = !accept;
            button.Click += (sender, e) => { DialogResult = accept; };
            return button;
        }

        public DrawingElement GetElement()
        {
            return element;
        }

        public RuleSet GetRules()
        {
            return rules;
        }

        /// <summary>The element's protocol; the window of its source becomes the owner.</summary>
        public void SetReference(PointRecorder value)
        {
            reference = value;
            Owner = value?.GetSource() as Window;
        }

        public PointRecorder GetReference()
        {
            return reference;
        }
    }
}
