using System;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// One kind of project database as the projects file describes it (ProjectManager.LoadProjectsFromXml):
/// its name, the schema version the program supports (Description), its two flags and its tables.
/// One table is the register of the project's databases (named by the set); of the point tables the
/// unflagged one holds the main points and the flagged one the second geometry. ResolveSetups ties
/// the point tables' fields to the setups the points are written with.
/// </summary>
public sealed class MeasurementSet
{
    private string name;
    private string description;
    private string tableName;
    private bool readOnly;
    private bool standard;
    private readonly List<DateValue> items = new List<DateValue>();
    private ServiceContext primarySetup;
    private ServiceContext secondarySetup;

    public string Name()
    {
        return name;
    }

    /// <summary>The schema version the program supports for this kind of database.</summary>
    public string Description()
    {
        return description;
    }

    public bool IsReadOnly()
    {
        return readOnly;
    }

    public bool IsStandard()
    {
        return standard;
    }

    public List<DateValue> Items()
    {
        return items;
    }

    /// <summary>The register table of the databases (the table the set names), or null.</summary>
    public DateValue FindNamedItem()
    {
        return items.Find(table => string.Equals(table.GetTableName(), tableName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>The main point table: the first unflagged table that is not the register.</summary>
    public DateValue FindUnflaggedItem()
    {
        DateValue register = FindNamedItem();
        return items.Find(table => !table.IsFlagged() && table != register);
    }

    /// <summary>The point table of the second geometry, or null.</summary>
    public DateValue FindFlaggedItem()
    {
        return items.Find(table => table.IsFlagged());
    }

    public ServiceContext PrimarySetup()
    {
        return primarySetup;
    }

    public ServiceContext SecondarySetup()
    {
        return secondarySetup;
    }

    /// <summary>
    /// Builds the setups of the two point tables once the tables are read: slot N holds the field
    /// named UiLabels.labelNN (the names ProjectManager's filters look the same fields up by).
    /// </summary>
    public void ResolveSetups()
    {
        primarySetup = BuildSetup(FindUnflaggedItem());
        secondarySetup = BuildSetup(FindFlaggedItem());
    }

    private static ServiceContext BuildSetup(DateValue table)
    {
        if (table == null)
        {
            return null;
        }
        // Cadastral point tables carry the cadastre and zone number fields (slots 16 and 17).
        ServiceContext setup = new ServiceContext(table.FindField(UiLabels.label16) != null ? AppSettings.Cadastre : AppSettings.None);
        setup.SetHostInfo(table);
        setup.SetSlot01(table.FindField(UiLabels.label01));
        setup.SetSlot02(table.FindField(UiLabels.label02));
        setup.SetSlot03(table.FindField(UiLabels.label03));
        setup.SetSlot04(table.FindField(UiLabels.label04));
        setup.SetSlot05(table.FindField(UiLabels.label05));
        setup.SetSlot06(table.FindField(UiLabels.label06));
        setup.SetSlot07(table.FindField(UiLabels.label07));
        setup.SetSlot08(table.FindField(UiLabels.label08));
        setup.SetSlot09(table.FindField(UiLabels.label09));
        setup.SetSlot10(table.FindField(UiLabels.label10));
        setup.SetSlot11(table.FindField(UiLabels.label11));
        setup.SetSlot12(table.FindField(UiLabels.label12));
        setup.SetSlot13(table.FindField(UiLabels.label13));
        setup.SetSlot14(table.FindField(UiLabels.label14));
        setup.SetSlot15(table.FindField(UiLabels.label15));
        setup.SetSlot16(table.FindField(UiLabels.label16));
        setup.SetSlot17(table.FindField(UiLabels.label17));
        return setup;
    }

    /// <summary>
    /// A set from its element of the projects file: attributes name, description (the supported
    /// schema version), table (the register table), readonly and standard ("1" or "true"); its
    /// tables are read by the caller.
    /// </summary>
    public static MeasurementSet FromXml(XElement element)
    {
        MeasurementSet set = new MeasurementSet();
        set.name = (string)element.Attribute("name");
        set.description = (string)element.Attribute("description");
        set.tableName = (string)element.Attribute("table");
        set.readOnly = IsTrue((string)element.Attribute("readonly"));
        set.standard = IsTrue((string)element.Attribute("standard"));
        return set;
    }

    private static bool IsTrue(string flag)
    {
        return flag == "1" || string.Equals(flag, "true", StringComparison.OrdinalIgnoreCase);
    }

    public override string ToString()
    {
        return name;
    }
}
