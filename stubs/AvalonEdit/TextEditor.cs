// Stand-in for ICSharpCode.AvalonEdit.TextEditor (AvalonEdit text editor control, not served here):
// a control over a TextDocument with selection, undo/redo and the clipboard commands the program
// calls. It has no template of its own.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Rendering;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : Control
    {
        private TextDocument document;
        private readonly Stack<string> undo = new Stack<string>();
        private readonly Stack<string> redo = new Stack<string>();
        private string lastText = string.Empty;
        private bool restoring;

        public TextEditor()
        {
            TextArea = new TextArea(new TextView(() => Document));
            Document = new TextDocument();
        }

        public event EventHandler TextChanged;

        public TextDocument Document
        {
            get => document;
            set
            {
                if (document != null)
                    document.TextChanged -= OnDocumentChanged;
                document = value ?? new TextDocument();
                document.TextChanged += OnDocumentChanged;
                undo.Clear();
                redo.Clear();
                lastText = document.Text;
                SelectionStart = 0;
                SelectionLength = 0;
            }
        }

        public TextArea TextArea { get; }

        public string Text
        {
            get => Document.Text;
            set => Document.Text = value;
        }

        public int LineCount => Document.LineCount;

        public int SelectionStart { get; set; }

        public int SelectionLength { get; set; }

        public string SelectedText => Document.GetText(SelectionStart, SelectionLength);

        public bool ShowLineNumbers { get; set; }

        public bool WordWrap { get; set; }

        public bool IsReadOnly { get; set; }

        public IHighlightingDefinition SyntaxHighlighting { get; set; }

        public bool CanUndo => undo.Count > 0;

        public bool CanRedo => redo.Count > 0;

        public bool Undo()
        {
            if (!CanUndo)
                return false;
            redo.Push(Document.Text);
            Restore(undo.Pop());
            return true;
        }

        public bool Redo()
        {
            if (!CanRedo)
                return false;
            undo.Push(Document.Text);
            Restore(redo.Pop());
            return true;
        }

        public void Copy()
        {
            if (SelectionLength > 0)
                Clipboard.SetText(SelectedText);
        }

        public void Cut()
        {
            if (SelectionLength == 0 || IsReadOnly)
                return;
            Clipboard.SetText(SelectedText);
            Delete();
        }

        public void Paste()
        {
            if (IsReadOnly || !Clipboard.ContainsText())
                return;
            string pasted = Clipboard.GetText();
            Document.Replace(SelectionStart, SelectionLength, pasted);
            SelectionStart += pasted.Length;
            SelectionLength = 0;
        }

        public void Delete()
        {
            if (SelectionLength == 0 || IsReadOnly)
                return;
            Document.Remove(SelectionStart, SelectionLength);
            SelectionLength = 0;
        }

        private void Restore(string text)
        {
            restoring = true;
            try
            {
                Document.Text = text;
            }
            finally
            {
                restoring = false;
            }
        }

        private void OnDocumentChanged(object sender, EventArgs e)
        {
            if (!restoring)
            {
                undo.Push(lastText);
                redo.Clear();
            }
            lastText = Document.Text;
            if (SelectionStart > Document.TextLength)
                SelectionStart = Document.TextLength;
            if (SelectionStart + SelectionLength > Document.TextLength)
                SelectionLength = Document.TextLength - SelectionStart;
            TextChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
