using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Xml.Serialization;

/// <summary>
/// Font selection for a text style
/// </summary>
public sealed class FontPicker
{
    private TextStyle _textStyle;

    public FontPicker( TextStyle textStyle )
    {
        _textStyle = textStyle;
    }

    /// <summary>
    /// Get text style, created on first use
    /// </summary>
    /// <returns></returns>
    public TextStyle GetSettings()
    {
        if( _textStyle == null )
        {
            _textStyle = new TextStyle();
        }
        return _textStyle;
    }

    /// <summary>
    /// Set text style
    /// </summary>
    /// <param name="textStyle">text style</param>
    public void SetSettings( TextStyle textStyle )
    {
        _textStyle = textStyle;
    }

    /// <summary>
    /// Display font selection dialog for the text style
    /// </summary>
    /// <returns></returns>
    public bool ShowFontDialog()
    {
        bool result;
        // The dialog is disposed on leaving the using block, so the chosen font is copied into the
        // text style inside it.
        using( System.Windows.Forms.FontDialog fontDialog = new System.Windows.Forms.FontDialog
        {
            Font = new System.Drawing.Font( GetSettings().GetFontName(), GetSettings().GetFontSize(),
                GetSettings().IsBold() ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular )
        } )
        {
            if( fontDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK )
            {
                // Size is read in points, so the stored size stays in points whatever unit the
                // dialog font uses.
                GetSettings().SetFontSize( fontDialog.Font.SizeInPoints );
                GetSettings().SetFontName( fontDialog.Font.Name );
                GetSettings().SetBold( fontDialog.Font.Bold );
                result = true;
            }
            else
            {
                result = false;
            }
        }
        return result;
    }
}
