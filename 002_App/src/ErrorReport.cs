using System;
using System.Collections.Generic;
using System.Diagnostics;

//-----------------------------------------------------------------------------------------
// ErrorReport --- class to record a shown exception to work with it later
internal sealed class ErrorReport
{	private LogLevel2 m_EehCause;
    private string m_EehMessage;
    private string m_EehStackTrace;
    private object m_EehArgument;
    private Exception m_EehException;
    private StackTrace m_EehStackTrace1;
    private List<LogEntry> m_EehProcessData;
    private List<StampedMessage> m_EehModulesData;
    public LogLevel2 GetCategory()
    {	return m_EehCause;
    }
    public void SetCategory( LogLevel2 l )
    {	m_EehCause = l;
    }
    public string GetMessage()
    {	return m_EehMessage;
    }
    public void SetMessage( string  l )
    {	m_EehMessage = l;
    }
    public string GetDetail()
    {	return m_EehStackTrace;
    }
    public void SetDetail( string l )
    {	m_EehStackTrace = l;
    }
    public object GetPayload()
    {	return m_EehArgument;
    }
    public void SetPayload( object l )
    {	m_EehArgument = l;
    }
    public Exception GetError()
    {	return m_EehException;
    }
    public void SetError( Exception l )
    {	m_EehException = l;
    }
    public StackTrace GetCallStack()
    {	return m_EehStackTrace1;
    }
    public void SetCallStack( StackTrace l )
    {	m_EehStackTrace1 = l;
    }
    public List<LogEntry> GetWarnings()
    {	return m_EehProcessData;
    }
    public void SetWarnings( List<LogEntry> l )
    {	m_EehProcessData = l;
    }
    public List<StampedMessage> GetNotes()
    {	return m_EehModulesData;
    }
    public void SetNotes( List<StampedMessage> l )
    {	m_EehModulesData = l;
    }

}
