// Stand-in for ICSharpCode.AvalonEdit.Highlighting and .Xshd (AvalonEdit syntax highlighting, not
// served here): a definition loaded from an .xshd file keeps its name.
using System.Xml;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    public interface IHighlightingDefinition
    {
        string Name { get; }
    }

    public sealed class HighlightingManager
    {
        public static HighlightingManager Instance { get; } = new HighlightingManager();
    }
}

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd
{
    public sealed class XshdDefinition : IHighlightingDefinition
    {
        public string Name { get; internal set; }
    }

    public static class HighlightingLoader
    {
        /// <summary>Reads the SyntaxDefinition name.</summary>
        public static IHighlightingDefinition Load(XmlReader reader, HighlightingManager manager)
        {
            var definition = new XshdDefinition();
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                    continue;
                if (reader.LocalName == "SyntaxDefinition")
                    definition.Name = reader.GetAttribute("name");
            }
            return definition;
        }
    }
}

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    /// <summary>An entry of a completion list.</summary>
    public interface ICompletionData
    {
        string Text { get; }
    }
}
