// Stand-in for ICSharpCode.AvalonEdit.Document (AvalonEdit text editor, not served here):
// the text document and its lines, with the members the program calls only.
using System;
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>A text range of a document.</summary>
    public interface ISegment
    {
        int Offset { get; }
        int Length { get; }
        int EndOffset { get; }
    }

    /// <summary>Line and column (both from 1) of an offset.</summary>
    public struct TextLocation
    {
        public TextLocation(int line, int column) { Line = line; Column = column; }
        public int Line { get; }
        public int Column { get; }
    }

    /// <summary>One line of a document as it stood when the lines were last read.</summary>
    public sealed class DocumentLine : ISegment
    {
        internal DocumentLine(int lineNumber, int offset, int length, int delimiterLength)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
            DelimiterLength = delimiterLength;
        }
        public int LineNumber { get; }
        public int Offset { get; }
        public int Length { get; }
        public int DelimiterLength { get; }
        public int EndOffset => Offset + Length;
        public bool IsDeleted { get; internal set; }
    }

    /// <summary>The text of an editor, split into lines at \r\n, \n or \r.</summary>
    public sealed class TextDocument
    {
        private string text = string.Empty;
        private List<DocumentLine> lines;

        public TextDocument() { }
        public TextDocument(string text) { this.text = text ?? string.Empty; }

        public event EventHandler TextChanged;

        public string Text
        {
            get => text;
            set => SetText(value ?? string.Empty);
        }

        public int TextLength => text.Length;

        public IList<DocumentLine> Lines => GetLines();

        public int LineCount => GetLines().Count;

        public DocumentLine GetLineByNumber(int number)
        {
            var all = GetLines();
            if (number < 1 || number > all.Count)
                throw new ArgumentOutOfRangeException(nameof(number), number, "Value must be between 1 and " + all.Count);
            return all[number - 1];
        }

        public DocumentLine GetLineByOffset(int offset)
        {
            if (offset < 0 || offset > text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset));
            var all = GetLines();
            for (int i = all.Count - 1; i >= 0; i--)
                if (all[i].Offset <= offset)
                    return all[i];
            return all[0];
        }

        public TextLocation GetLocation(int offset)
        {
            DocumentLine line = GetLineByOffset(offset);
            return new TextLocation(line.LineNumber, offset - line.Offset + 1);
        }

        public string GetText(int offset, int length) => text.Substring(offset, length);

        public string GetText(ISegment segment) => GetText(segment.Offset, segment.Length);

        public void Insert(int offset, string value) => Replace(offset, 0, value);

        public void Remove(int offset, int length) => Replace(offset, length, string.Empty);

        public void Remove(ISegment segment) => Replace(segment.Offset, segment.Length, string.Empty);

        public void Replace(int offset, int length, string value)
        {
            if (offset < 0 || length < 0 || offset + length > text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset));
            SetText(text.Substring(0, offset) + (value ?? string.Empty) + text.Substring(offset + length));
        }

        private void SetText(string value)
        {
            if (lines != null)
                foreach (DocumentLine line in lines)
                    line.IsDeleted = true;
            text = value;
            lines = null;
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        private List<DocumentLine> GetLines()
        {
            if (lines != null)
                return lines;
            lines = new List<DocumentLine>();
            int start = 0;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '\r' || c == '\n')
                {
                    int delimiter = (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') ? 2 : 1;
                    lines.Add(new DocumentLine(lines.Count + 1, start, i - start, delimiter));
                    i += delimiter;
                    start = i;
                }
                else
                {
                    i++;
                }
            }
            lines.Add(new DocumentLine(lines.Count + 1, start, text.Length - start, 0));
            return lines;
        }
    }
}
