/*
 * Defines an exception whose message can carry the offending object's type name, and a point
 * record holding a point code and three strings.
 */
using System;
using Zalsatra.Core.BaseTypes;

[Serializable]
internal sealed class FormattedException : Exception
{
    private string m_ExceptionMessage;

    /// <summary>
    /// With forObject, the message becomes a fixed prefix, the runtime type name of forObject, a
    /// colon and the given text; without it, the text is stored as is.
    /// </summary>
    public FormattedException(string p_ExceptionMessage, object forObject = null)
    {
        if (forObject == null)
        {
            SetMessage(p_ExceptionMessage);
        }
        else
        {
            string className = forObject.GetType().Name;
            SetMessage("Zakázaná operace pro objekt typu " + className + ": " + p_ExceptionMessage);
        }
    }

    #region Get functions
    public string GetMessage()
    {
        return m_ExceptionMessage;
    }

    public override string Message
    {
        // Falls back to the base message when no text was stored, for example after a null
        // p_ExceptionMessage.
        get { return m_ExceptionMessage ?? base.Message; }
    }
    #endregion

    #region Set functions
    public void SetMessage(string p_ExceptionMessage)
    {
        m_ExceptionMessage = p_ExceptionMessage;
    }
    #endregion
}

public class PointRecord6
{
    private GPntCode m_PntCode;
    private string m_Number;
    private string m_Name;
    private string m_Comment;

    public PointRecord6()
    {
    }

    #region Get functions

    public GPntCode GetPoint()
    {
        return m_PntCode;
    }

    /// <summary>
    /// The getter and setter pairs map onto fields by position: Name uses m_Number, Description
    /// uses m_Name and Notes uses m_Comment.
    /// </summary>
    public string GetName()
    {
        return m_Number;
    }

    public string GetDescription()
    {
        return m_Name;
    }

    public string GetNotes()
    {
        return m_Comment;
    }

    #endregion

    #region Set functions

    public void SetPoint(GPntCode pPntCode)
    {
        m_PntCode = pPntCode;
    }

    public void SetName(string pNumber)
    {
        m_Number = pNumber;
    }

    public void SetDescription(string pName)
    {
        m_Name = pName;
    }

    public void SetNotes(string pComment)
    {
        m_Comment = pComment;
    }

    #endregion
}
