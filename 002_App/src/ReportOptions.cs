using System.Windows;
using System.Windows.Controls;

/**
 * Postavke izvjestaja.
 */
public sealed class ReportOptions : PointRecord5
{
    /** Naslov. */
    private string title;

    /** Podnaslov. */
    private string subtitle;

    /** Biljeska. */
    private string note;



    /**
     * Konstruktor.
     */
    public ReportOptions()
    {
    }
    
    /**
     * Naslov.
     */
    public string Title
    {
        // Plain stored value with no checks; null is allowed.
        get { return title; }
        set { title = value; }
    }

    /**
     * Podnaslov.
     */
    public string Subtitle
    {
        get { return subtitle; }
        set { subtitle = value; }
    }

    /**
     * Dohvat biljeske.
     * 
     * @return Biljeska.
     */
    public string GetNote()
    {
        return note;
    }

    /**
     * Postavljanje biljeske.
     * 
     * @param value Biljeska.
     */
    public void SetNote(string value)
    {
        // The note is kept as given, with no trimming or null check.
        note = value;
    }

    /**
     * The list's Custom1 column shows the title, Custom2 the subtitle.
     */
    public override object ReadValue(ColumnKind column)
    {
        switch (column)
        {
            case ColumnKind.Custom1:
                return Title;
            case ColumnKind.Custom2:
                return Subtitle;
            default:
                return base.ReadValue(column);
        }
    }
}
