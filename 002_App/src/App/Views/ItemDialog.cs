using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// The detail window of a reference (RegistrationDialog's detail button, RecordEditor's pick
    /// button): lists the documents that stand under the reference's path (the files of that
    /// folder, or the file itself) with their date; OK takes the chosen one (DialogResult true),
    /// whose name, date and path the caller reads through GetSelection.
    /// </summary>
    public sealed class ItemDialog : Window
    {
        /// <summary>One document of the list: its name, its date and its path.</summary>
        public sealed class Item
        {
            private readonly string name;
            private readonly string datum;
            private readonly string reference;

            public Item(string path)
            {
                name = Path.GetFileNameWithoutExtension(path);
                datum = File.GetLastWriteTime(path).ToString("d", CultureInfo.CurrentCulture);
                reference = path;
            }

            public string GetName()
            {
                return name;
            }

            public string GetDatum()
            {
                return datum;
            }

            public string GetReference()
            {
                return reference;
            }

            public override string ToString()
            {
                return name + " (" + datum + ")";
            }
        }

        private readonly ListBox list = new ListBox();

        public ItemDialog(string path)
        {
            foreach (string file in FindFiles(path))
            {
                list.Items.Add(new Item(file));
            }
            if (list.Items.Count > 0)
            {
                list.SelectedIndex = 0;
            }
            list.MouseDoubleClick += (sender, e) =>
            {
                if (list.SelectedItem != null)
                {
                    DialogResult = true;
                }
            };

            StackPanel buttons = DialogHelper.CreateOkCancelButtons(this);
            // OK takes a document; with none listed there is nothing to take.
            ((Button)buttons.Children[0]).IsEnabled = list.Items.Count > 0;

            DockPanel root = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(list);
            Content = root;
            Title = path;
            Width = 400;
            Height = 300;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>The chosen document, or null when the list is empty.</summary>
        public Item GetSelection()
        {
            return list.SelectedItem as Item;
        }

        private static IEnumerable<string> FindFiles(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return new string[0];
            }
            if (Directory.Exists(path))
            {
                string[] files = Directory.GetFiles(path);
                Array.Sort(files, StringComparer.CurrentCultureIgnoreCase);
                return files;
            }
            if (File.Exists(path))
            {
                return new[] { path };
            }
            return new string[0];
        }
    }
}
