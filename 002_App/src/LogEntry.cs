/*
 * Holds one log message with its time and an optional exception, and formats it either as a single
 * detail line or as a short header.
 */
using System;

internal sealed class LogEntry 
{
    private DateTime m_MessageDateTime;
    private string m_MessageText;
    private Exception m_MessageException;

    public LogEntry() { }

    #region Get functions

    public DateTime GetTimestamp()
    {
        return m_MessageDateTime;
    }

    public string GetCategory()
    {
        return m_MessageText;
    }

    public Exception GetException()
    {
        return m_MessageException;
    }

    #endregion

    #region Set functions

    public void SetTimestamp(DateTime pMessageDateTime)
    {
        m_MessageDateTime = pMessageDateTime;
    }

    public void SetCategory(string pMessageText)
    {
        m_MessageText = pMessageText;
    }

    public void SetException(Exception pMessageException)
    {
        m_MessageException = pMessageException;
    }

    #endregion

    #region Message string functions

    public string FormatDetails()
    {
        // Je-li k textu chybové zprávy družen i objekt Exception, pak k výsledkům o této zprávě připojíme i informace z objektu Exception
        if (GetException() == null)
        {
            // Without an exception the line is the timestamp as dd.MM.yyyy HH:mm:ss, then the
            // XML-escaped text, each part followed by three spaces.
            return "dne " + GetTimestamp().ToString("dd.MM.yyyy HH:mm:ss") + "   " + DiagnosticReporter.EscapeXml(GetCategory()) + "   ";
        }
        else
        {
            // With an exception, its message and its inner exception's message are appended, each
            // escaped; the null-conditional access gives null for the inner part when there is no
            // inner exception.
            return "dne " + GetTimestamp().ToString("dd.MM.yyyy HH:mm:ss") + "   " + DiagnosticReporter.EscapeXml(GetCategory()) + "   " + "zpráva systému: " + DiagnosticReporter.EscapeXml(GetException()?.Message) + "   " + DiagnosticReporter.EscapeXml(GetException()?.InnerException?.Message) + "   ";
        }
    }

    public string FormatHeader()
    {
        // Puts the timestamp in brackets before the text, with the timestamp in the current
        // culture's default DateTime format.
        return string.Format("[{1}] {0}", GetCategory(), GetTimestamp());
    }

    #endregion
}
