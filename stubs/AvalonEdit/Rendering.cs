// Stand-in for ICSharpCode.AvalonEdit.Rendering and .Editing (AvalonEdit text editor, not served
// here): the text view with its line transformers; a redraw runs the transformers over the lines
// and keeps the coloured parts they make. It draws nothing itself.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public interface IVisualLineTransformer
    {
        void Transform(TextDocument document, DocumentLine line, IList<VisualLineElement> elements);
    }

    /// <summary>Colours of a part of a line.</summary>
    public sealed class VisualLineElementTextRunProperties
    {
        public Brush BackgroundBrush { get; private set; }
        public Brush ForegroundBrush { get; private set; }
        public void SetBackgroundBrush(Brush brush) { BackgroundBrush = brush; }
        public void SetForegroundBrush(Brush brush) { ForegroundBrush = brush; }
    }

    /// <summary>A part of a line, from a start to an end offset in the document.</summary>
    public sealed class VisualLineElement
    {
        internal VisualLineElement(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }
        public int StartOffset { get; }
        public int EndOffset { get; }
        public VisualLineElementTextRunProperties TextRunProperties { get; } = new VisualLineElementTextRunProperties();
    }

    /// <summary>A transformer that colours a document line by line.</summary>
    public abstract class DocumentColorizingTransformer : IVisualLineTransformer
    {
        private IList<VisualLineElement> current;

        protected TextDocument CurrentDocument { get; private set; }

        public void Transform(TextDocument document, DocumentLine line, IList<VisualLineElement> elements)
        {
            CurrentDocument = document;
            current = elements;
            try
            {
                ColorizeLine(line);
            }
            finally
            {
                current = null;
                CurrentDocument = null;
            }
        }

        protected abstract void ColorizeLine(DocumentLine line);

        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            if (current == null || startOffset >= endOffset)
                return;
            var element = new VisualLineElement(startOffset, endOffset);
            action(element);
            current.Add(element);
        }
    }

    public sealed class TextView
    {
        private readonly Func<TextDocument> document;

        internal TextView(Func<TextDocument> document) { this.document = document; }

        public IList<IVisualLineTransformer> LineTransformers { get; } = new List<IVisualLineTransformer>();

        /// <summary>Coloured parts from the last redraw, in document order.</summary>
        public IList<VisualLineElement> Elements { get; private set; } = new List<VisualLineElement>();

        public void Redraw()
        {
            var elements = new List<VisualLineElement>();
            TextDocument doc = document();
            foreach (DocumentLine line in doc.Lines)
                foreach (IVisualLineTransformer transformer in LineTransformers)
                    transformer.Transform(doc, line, elements);
            Elements = elements;
        }
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    using ICSharpCode.AvalonEdit.Rendering;

    public sealed class TextArea
    {
        internal TextArea(TextView textView) { TextView = textView; }
        public TextView TextView { get; }
    }
}
