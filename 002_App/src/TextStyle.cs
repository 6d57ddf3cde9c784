using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Media;
using Zalsatra.Core.BaseTypes;

public sealed class TextStyle
{
    private float m_Size;
    private bool m_IsBold;
    FontFamily m_Font;
    private string m_Style;
    private bool m_Changed;

    /// <summary>
    /// This sets only the name, not the family, so GetFontFamily returns null until SetFontName or
    /// SetFontFamily is called.
    /// </summary>
    public TextStyle()
    {
        m_Style = CacheDecoder.LookupString(1405767736);
        SetFontSize(8f);
    }

    public TextStyle(string style, float size)
    {
        SetFontName(style);
        SetFontSize(size);
    }

    public float GetFontSize()
    {
        return m_Size;
    }

    /// <summary>
    /// Sets the size.
    /// </summary>
    /// <param name="data">The data.</param>
    public void SetFontSize(float data)
    {
        m_Size = data;
    }

    public bool IsBold()
    {
        return m_IsBold;
    }

    /// <summary>
    /// Sets the bold flag.
    /// </summary>
    /// <param name="data">The data.</param>
    public void SetBold(bool data)
    {
        m_IsBold = data;
    }

    /// <summary>
    /// The changed mark the settings pages set before they open the font dialog; the settings are
    /// saved through the change tracker (NotifyChanged of the group).
    /// </summary>
    public void MarkChanged(bool data)
    {
        m_Changed = data;
    }

    public bool IsChanged()
    {
        return m_Changed;
    }

    public float GetPointSize()
    {
        // Scales the size by 4/3 and rounds. For example, 9 gives 12, and the default 8 gives
        // 10.67, which rounds to 11.
        return (float)Math.Round(GetFontSize() * 1.3333334f);
    }

    public FontFamily GetFontFamily()
    {
        return m_Font;
    }

    /// <summary>
    /// Sets the font family.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetFontFamily(FontFamily value)
    {
        m_Font = value;
    }

    /// <summary>
    /// Gets the font name.
    /// </summary>
    /// <returns></returns>
    public string GetFontName()
    {
        return m_Style;
    }

    /// <summary>
    /// Sets the font name and its font family.
    /// </summary>
    /// <param name="data">The data.</param>
    public void SetFontName(string data)
    {
        m_Style = data;
        // Every name change replaces the family with a new one built from that name, so the two
        // stay in step. SetFontFamily alone does not update the name.
        SetFontFamily(new FontFamily(m_Style));
    }
}
