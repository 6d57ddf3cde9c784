using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// The question FileOpenDialogs.ShowOpenDialog asks when the output file already exists: create
    /// it anew, append to it, or cancel. GetResult is the choice; closing the window any other way
    /// is a cancel.
    /// </summary>
    public sealed class LevellingDialog : Window
    {
        private FileHandle file;
        private FileOpenMode result = FileOpenMode.OpenCancel;
        private readonly TextBlock message = new TextBlock();

        public LevellingDialog()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            message.Margin = new Thickness(12);
            message.TextWrapping = TextWrapping.Wrap;
            message.MaxWidth = 480;

            StackPanel buttons = new StackPanel();
            buttons.Orientation = Orientation.Horizontal;
            buttons.HorizontalAlignment = HorizontalAlignment.Right;
            buttons.Margin = new Thickness(12, 0, 12, 12);
            buttons.Children.Add(CreateButton("Create", FileOpenMode.OpenCreate, false));
            buttons.Children.Add(CreateButton("Append", FileOpenMode.OpenAppend, true));
            buttons.Children.Add(CreateButton("Cancel", FileOpenMode.OpenCancel, false));

            StackPanel root = new StackPanel();
            root.Children.Add(message);
            root.Children.Add(buttons);
            Content = root;
        }

        private Button CreateButton(string text, FileOpenMode mode, bool isDefault)
        {
            Button button = new Button();
            button.Content = text;
            button.MinWidth = 80;
            button.Margin = new Thickness(6, 0, 0, 0);
            button.IsDefault = isDefault;
            button.IsCancel = mode == FileOpenMode.OpenCancel;
            button.Click += (sender, e) =>
            {
                result = mode;
                DialogResult = mode != FileOpenMode.OpenCancel;
            };
            return button;
        }

        /// <summary>The existing file the question is about; its path is shown.</summary>
        public void SetFile(FileHandle value)
        {
            file = value;
            string path = value?.GetPathName()?.GetPath();
            Title = value?.GetFileName() ?? string.Empty;
            message.Text = path;
        }

        public FileHandle GetFile()
        {
            return file;
        }

        /// <summary>The user's choice: OpenCreate, OpenAppend or OpenCancel (also when closed).</summary>
        public FileOpenMode GetResult()
        {
            return result;
        }
    }
}
