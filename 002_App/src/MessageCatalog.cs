/*
 * Holds a fixed, static table of messages. Each message pairs an optional list of alias strings
 * with a severity and a text, all read through lookup keys. MessageEntry exposes these values
 * read-only through getters. The table is built once when the class is first used.
 */
using System.Collections.Generic;

public class MessageCatalog
{
    public MessageCatalog()
    {
    }

    /// <summary>
    /// Only the Verbose entry has more than one alias, with four. The Error and Critical entries
    /// pass null, so their GetAliases returns null rather than an empty sequence.
    /// </summary>
    internal static readonly MessageEntry[] messages = new MessageEntry[]
    {
        new MessageEntry(new string[] { CacheDecoder.LookupString(1405744031) }, MessageTypes.Severity.Information, CacheDecoder.LookupString(1405747209)),
        new MessageEntry(new string[] { CacheDecoder.LookupString(1405687309) }, MessageTypes.Severity.Success, CacheDecoder.LookupString(1405747227)),
        new MessageEntry(new string[] { CacheDecoder.LookupString(1405686042) }, MessageTypes.Severity.Warning, CacheDecoder.LookupString(1405747298)),
        new MessageEntry(new string[]
        {
            CacheDecoder.LookupString(1405718837),
            CacheDecoder.LookupString(1405718992),
            CacheDecoder.LookupString(1405722253),
            CacheDecoder.LookupString(1405722364),
        }, MessageTypes.Severity.Verbose, CacheDecoder.LookupString(1405747279)),
        new MessageEntry(new string[] { CacheDecoder.LookupString(1405722547) }, MessageTypes.Severity.Debug, CacheDecoder.LookupString(1405747294)),
        new MessageEntry(null, MessageTypes.Severity.Error, CacheDecoder.LookupString(1405749167)),
        new MessageEntry(null, MessageTypes.Severity.Critical, CacheDecoder.LookupString(1405749133)),
    };

    internal sealed class MessageEntry
    {
        private readonly IEnumerable<string> m_aliases;
        private readonly MessageTypes.Severity m_severity;
        private readonly string m_text;

        public MessageEntry(string[] aliases, MessageTypes.Severity severity, string text)
        {
            if (aliases != null)
            {
                // The List constructor copies the array, so later changes to the caller's array do
                // not reach the entry.
                m_aliases = new List<string>(aliases);
            }
            m_severity = severity;
            m_text = text;
        }

        public IEnumerable<string> GetAliases()
        {
            return m_aliases;
        }

        public MessageTypes.Severity GetSeverity()
        {
            return m_severity;
        }

        public string GetText()
        {
            return m_text;
        }
    }

    /// <summary>
    /// How a stored message text is rewritten when it is read.
    /// </summary>
    [System.Flags]
    public enum RewriteFlags
    {
        /// <summary>
        /// Only None is defined, so a RewriteFlags value here can only be None.
        /// </summary>
        None = 0
    }
}
