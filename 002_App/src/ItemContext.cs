/*
 * Holds a model and a data key given at construction, and derives a display title from the key's
 * file path: either the bare file name or a shortened full path.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Zalsatra.Core.BaseTypes;

public sealed class ItemContext
{
    private readonly AccessorOptions m_Model = new AccessorOptions();
    private readonly DataKey m_Info = new DataKey();

    public static readonly int MaxTitleLength = 45;

    public ItemContext(AccessorOptions pModel, DataKey pInfo)
    {
        m_Model = pModel;
        m_Info = pInfo;
    }

    #region Functions

    public AccessorOptions GetModel() 
    {
        return m_Model;
    }

    public DataKey GetInfo()
    {
        return m_Info;
    }

    public string GetTitle()
    {
        return GetInfo().GetFilePath().GetFileName();
    }

    public string GetTruncatedTitle()
    {
        // Passes MaxTitleLength (45) to PathUtil.ShortenPath as the length limit for the full
        // path.
        return PathUtil.ShortenPath(GetInfo().GetFilePath(), MaxTitleLength);
    }

    #endregion
}
