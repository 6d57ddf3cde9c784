/*
 * Plain record of a file: its source path segment, title, location, comment and revision number.
 * Values are stored as given, with no checks. Strings and references stay null and the revision
 * stays 0 until they are set.
 */
using Zalsatra.Core.Io;

public sealed class FileRecord
{
    private PathSegment m_source;
    private string m_title;
    private GPathName m_location;
    private string m_comment;
    private int m_revision;

    public FileRecord()
    {
    }

    public PathSegment GetSource()
    {
        return m_source;
    }

    public void SetSource(PathSegment source)
    {
        m_source = source;
    }

    public string GetTitle()
    {
        return m_title;
    }

    public void SetTitle(string title)
    {
        m_title = title;
    }

    public GPathName GetLocation()
    {
        return m_location;
    }

    public void SetLocation(GPathName location)
    {
        m_location = location;
    }

    public string GetComment()
    {
        return m_comment;
    }

    public void SetComment(string comment)
    {
        m_comment = comment;
    }

    public int GetRevision()
    {
        return m_revision;
    }

    public void SetRevision(int revision)
    {
        m_revision = revision;
    }
}
