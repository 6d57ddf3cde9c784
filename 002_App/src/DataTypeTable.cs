/*
 * Keeps one FieldDescriptor2 per DataType in an array indexed by the enum's integer value, filled
 * from the static definitions table. The constructor picks how to fill it: Empty gives each
 * descriptor only its type and name, and DefaultValues also copies width, value function, decimals
 * and scale. NoInitialization leaves every slot null until an Initialize method runs. Three
 * nullable flags sit beside the array, and Clone copies them while giving the copy its own
 * descriptors. SetChainageMetric changes the Chainage descriptor based on the Distance descriptor,
 * then raises MetadataChanged.
 */
using System;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Table settings
/// </summary>
public sealed class DataTypeTable : IFlagSet
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DataTypeTable"/> class.
    /// </summary>
    /// <param name="initMode">The initialize mode.</param>
    public DataTypeTable(InitMode initMode)
    {
        // With NoInitialization the method returns with every slot still null, so the indexers
        // return null and Clone cannot run until InitializeEmpty or InitializeDefaultValues is
        // called.
        switch (initMode)
        {
            case InitMode.NoInitialization:
                return;
            case InitMode.Empty:
                InitializeEmpty();
                return;
            case InitMode.DefaultValues:
                InitializeDefaultValues();
                return;
            default:
                // An unrecognised mode is only logged, which leaves the table in the same state as
                // NoInitialization.
                Logger.Log(@"TableSettings::TableSettings - ", initMode, null, Logger.LogOptions.None);
                return;
        }
    }

    /// <summary>
    /// Holds 63 entries, one for each slot of m_datas, and each entry's DataType cast to int picks
    /// its slot, so every DataType here must map to 0 through 62. Entries built with a Func get
    /// their value from it when it is called. The others fix width and decimals directly, e.g.
    /// Distance is 5 and 3.
    /// </summary>
    public static readonly DataTypeDefinition[] definitions =
    {
        new DataTypeDefinition(DataType.Unset, string.Empty, 0, 0),
        new DataTypeDefinition(DataType.CompleteNum, StringResources2.GetText11(),
            () => GPntId.Validate()),
        new DataTypeDefinition(DataType.NumPrefix, StringResources2.GetText35(),
            () => GNumPrefix.Validate()),
        new DataTypeDefinition(DataType.Num, StringResources2.GetText34(),
            () => GNum.Validate()),
        new DataTypeDefinition(DataType.AlphaNum, StringResources2.GetText01(), 20, 0),
        new DataTypeDefinition(DataType.FilePosition, StringResources2.GetText17(), 10,0),
        new DataTypeDefinition(DataType.GridCoordinate, StringResources2.GetText19(), 7, 3),
        new DataTypeDefinition(DataType.X, StringResources2.GetText45(), 7, 3),
        new DataTypeDefinition(DataType.X2, StringResources2.GetText46(), 7, 3),
        new DataTypeDefinition(DataType.Y, StringResources2.GetText48(), 7, 3),
        new DataTypeDefinition(DataType.Y2, StringResources2.GetText49(), 7, 3),
        new DataTypeDefinition(DataType.Z, StringResources2.GetText51(), 4, 3),
        new DataTypeDefinition(DataType.Z2, StringResources2.GetText52(), 4, 3),
        new DataTypeDefinition(DataType.XPreciseError, StringResources2.GetText47(), 4, 2),
        new DataTypeDefinition(DataType.YPreciseError, StringResources2.GetText50(), 4, 2),
        new DataTypeDefinition(DataType.ZPreciseError, StringResources2.GetText56(), 4, 2),
        new DataTypeDefinition(DataType.Angle, StringResources2.GetText02(), 3, 4),
        new DataTypeDefinition(DataType.HzAngle, StringResources2.GetText23(), 3, 4),
        new DataTypeDefinition(DataType.ZAngle, StringResources2.GetText53(), 3, 4),
        new DataTypeDefinition(DataType.Height, StringResources2.GetText21(), 4, 3),
        new DataTypeDefinition(DataType.HeightDifference, StringResources2.GetText22(), 4, 3),
        new DataTypeDefinition(DataType.SignalHeight, StringResources2.GetText41(), 4, 3),
        new DataTypeDefinition(DataType.LevelBack, StringResources2.GetText30(), 4, 3),
        new DataTypeDefinition(DataType.LevelFwd, StringResources2.GetText31(), 4, 3),
        new DataTypeDefinition(DataType.LevelSide, StringResources2.GetText32(), 4, 3),
        new DataTypeDefinition(DataType.Distance, StringResources2.GetText15(), 5, 3),
        new DataTypeDefinition(DataType.OrthogonalRad, StringResources2.GetText38(), 5, 3),
        new DataTypeDefinition(DataType.OrthogonalPerp, StringResources2.GetText37(), 5, 3),
        new DataTypeDefinition(DataType.DistancePreciseError,
            StringResources2.GetText16(), 4, 2),
        new DataTypeDefinition(DataType.Chainage, StringResources2.GetText08(), 7, 3),
        new DataTypeDefinition(DataType.Area, StringResources2.GetText03(), 7, 0),
        new DataTypeDefinition(DataType.Volume, StringResources2.GetText43(), 7, 1),
        new DataTypeDefinition(DataType.Weight, StringResources2.GetText44(), 5, 1),
        new DataTypeDefinition(DataType.GeographicCoordinate,
            StringResources2.GetText18(), 3, 6),
        new DataTypeDefinition(DataType.B, StringResources2.GetText04(), 3, 6),
        new DataTypeDefinition(DataType.L, StringResources2.GetText29(), 3, 6),
        new DataTypeDefinition(DataType.H, StringResources2.GetText20(), 4, 6),
        new DataTypeDefinition(DataType.B_Deg, StringResources2.GetText04(), 3, 0),
        new DataTypeDefinition(DataType.B_Min, StringResources2.GetText04(), 2, 0),
        new DataTypeDefinition(DataType.B_Sec, StringResources2.GetText04(), 2, 6),
        new DataTypeDefinition(DataType.L_Deg, StringResources2.GetText04(), 3, 0),
        new DataTypeDefinition(DataType.L_Min, StringResources2.GetText04(), 2, 0),
        new DataTypeDefinition(DataType.L_Sec, StringResources2.GetText04(), 2, 6),
        new DataTypeDefinition(DataType.DateObserved, StringResources2.GetText14(), 18, 6),
        new DataTypeDefinition(DataType.DateCreated, StringResources2.GetText12(), 18, 6),
        new DataTypeDefinition(DataType.DateModified, StringResources2.GetText13(), 18, 6),
        new DataTypeDefinition(DataType.Type, StringResources2.GetText42(), 3, 0),
        new DataTypeDefinition(DataType.Prec, StringResources2.GetText39(), 1, 0),
        new DataTypeDefinition(DataType.Prec2, StringResources2.GetText40(), 1, 0),
        new DataTypeDefinition(DataType.Origin, StringResources2.GetText36(), 1, 0),
        new DataTypeDefinition(DataType.CadastreNo, StringResources2.GetText07(), 6, 0),
        new DataTypeDefinition(DataType.CadastreMNo, StringResources2.GetText05(), 6, 0),
        new DataTypeDefinition(DataType.CadastreName, StringResources2.GetText06(), 20, 0),
        new DataTypeDefinition(DataType.Zpmz, StringResources2.GetText54(), 5, 0),
        new DataTypeDefinition(DataType.ZpmzM, StringResources2.GetText55(), 5, 0),
        new DataTypeDefinition(DataType.Code, StringResources2.GetText09(), 25, 0),
        new DataTypeDefinition(DataType.Note, StringResources2.GetText33(), 25, 0),
        new DataTypeDefinition(DataType.Info1, StringResources2.GetText24(), 6, 0),
        new DataTypeDefinition(DataType.Info2, StringResources2.GetText25(), 6, 0),
        new DataTypeDefinition(DataType.Info3, StringResources2.GetText26(), 6, 0),
        new DataTypeDefinition(DataType.Info4, StringResources2.GetText27(), 6, 0),
        new DataTypeDefinition(DataType.Coefficient, StringResources2.GetText10(), 5, 10),
        new DataTypeDefinition(DataType.Integer, StringResources2.GetText28(), 8, 0)
    };

    /// <summary>
    /// These flags stay null until set, and Clone carries them over through MemberwiseClone.
    /// </summary>
    private bool? m_show3DDataAngleList;
    private bool? m_show3DDataList;
    private bool? m_show3DDetailList;

    /// <summary>
    /// Gets the show 3d data angle list.
    /// </summary>
    public bool? GetFlagA()
    {
        return m_show3DDataAngleList;
    }
    /// <summary>
    /// Sets the show 3d data angle list.
    /// </summary>
    public void SetFlagA(bool? value)
    {
        m_show3DDataAngleList = value;
    }
    /// <summary>
    /// Gets the show 3d data list.
    /// </summary>
    public bool? GetIsLocked()
    {
        return m_show3DDataList;
    }
    /// <summary>
    /// Sets the show 3d data list.
    /// </summary>
    public void SetIsLocked(bool? value)
    {
        m_show3DDataList = value;
    }
    /// <summary>
    /// Gets the show 3d detail list.
    /// </summary>
    public bool? GetIsVisible()
    {
        return m_show3DDetailList;
    }
    /// <summary>
    /// Sets the show 3d detail list.
    /// </summary>
    public void SetIsVisible(bool? value)
    {
        m_show3DDetailList = value;
    }

    /// <summary>
    /// The array is sized 63 to match definitions. A DataType whose int value falls outside 0
    /// through 62 makes the indexers throw IndexOutOfRangeException.
    /// </summary>
    private FieldDescriptor2[] m_datas = new FieldDescriptor2[63];

    /// <summary>
    /// Cloning one object of class "DataTypeTable".
    /// </summary>
    /// <returns>Cloned object</returns>
    public DataTypeTable Clone()
    {
        // MemberwiseClone copies the flags but would leave both tables sharing one array, so the
        // copy gets a fresh array filled with each descriptor's Clone result. Every slot must be
        // filled first, because m_datas[i].Clone() throws on a null slot.
        var cloned = (DataTypeTable)MemberwiseClone();
        cloned.m_datas = new FieldDescriptor2[m_datas.Length];
        for (var i = 0; i < m_datas.Length; i++) cloned.m_datas[i] = m_datas[i].Clone();
        return cloned;
    }

    /// <summary>
    /// Gets the datum.
    /// </summary>
    /// <param name="prm">The parameter.</param>
    /// <returns>Returns a table setting data record defined by its kind</returns>
    public FieldDescriptor2 this[DataType prm]
    {
        // Returns the slot as it stands, which is null before initialisation. No copy is made, so
        // changes made through the result affect this table.
        get { return m_datas[(int)prm]; }
    }

    IValueProvider2 IFlagSet.this[DataType prm]
    {
        // Returns the same slot as the public indexer, exposed through IFlagSet as
        // IValueProvider2.
        get { return m_datas[(int)prm]; }
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public void InitializeEmpty()
    {
        // Each descriptor gets only its type and name. Calling this again replaces every slot with
        // a new descriptor.
        foreach (var tsd in definitions)
        {
            m_datas[(int)tsd.GetDataType()] = new FieldDescriptor2(tsd.GetDataType(), tsd.GetName());
        }
    }
    /// <summary>
    /// Initializes the with default values.
    /// </summary>
    public void InitializeDefaultValues()
    {
        foreach (var tsd in definitions)
        {
            var d = new FieldDescriptor2(tsd.GetDataType(), tsd.GetName());
            // Width goes to SetMinimum and decimals to SetMaximum. The value function goes to
            // SetValueProvider, and it is null for entries built from a width.
            d.SetMinimum(tsd.GetWidth());
            d.SetValueProvider(tsd.GetValueFunc());
            d.SetMaximum(tsd.GetDecimals());
            // Scale exists only where the width was above zero, so Unset (width 0) and the three
            // Func-based entries skip SetScale.
            if (tsd.GetScale().HasValue)
            {
                d.SetScale(tsd.GetScale().Value);
            }
            m_datas[(int)tsd.GetDataType()] = d;
        }
    }

    /// <summary>
    /// Gets the show chainage km units.
    /// </summary>
    /// <returns></returns>
    public bool IsChainageMetric()
    {
        // A null value compares unequal to 1000, so an unset chainage reads as false, and only
        // exactly 1000 gives true.
        double? actual = this[DataType.Chainage].GetOptionalDoubleValue();
        const double tmp = 1000;
        return actual == tmp;
    }
    /// <summary>
    /// Sets the show chainage km units.
    /// </summary>
    /// <param name="show">if set to <c>true</c> [show].</param>
    public void SetChainageMetric(bool show)
    {
        // Sets the offset to 1000 or 1. The maximum follows Distance's count, plus 3 in metric
        // mode: a count of 3 gives 6 when show is true and 3 when it is false, and a null count
        // stays null.
        this[DataType.Chainage].SetOffset(show ? 1000 : 1);
        this[DataType.Chainage].SetMaximum(show
            ? this[DataType.Distance].GetOptionalCount() + 3
            : this[DataType.Distance].GetOptionalCount());
        // The event is raised after both changes, with a null payload, so listeners refresh
        // against the final chainage settings.
        EventBus.Raise(NotificationKind.MetadataChanged, null); // refresh everything
    }

    /// <summary>
    /// Definition of one data type column
    /// </summary>
    public sealed class DataTypeDefinition
    {
        /// <summary>
        /// All fields are readonly and only getters exist, so a definition cannot change after
        /// construction.
        /// </summary>
        private readonly DataType m_dataType;
        private readonly string m_name;
        private readonly int? m_width;
        private readonly Func<int> m_valueFunc;
        private readonly int? m_decimals;
        private readonly double? m_scale;

        /// <summary>
        /// Width and decimals default to null, and scale is derived only when width is above zero,
        /// as MathUtil.Power(10, width) minus 0.1. For example, width 7 gives 9999999.9 and width 4
        /// gives 9999.9.
        /// </summary>
        public DataTypeDefinition(DataType dataType, string name, int? width = null, int? decimals = null)
        {
            m_dataType = dataType;
            m_name = name;
            m_width = width;
            m_decimals = decimals;
            if (width.HasValue && width.Value > 0)
            {
                m_scale = MathUtil.Power(10ul, width.Value) - 0.1;
            }
        }

        /// <summary>
        /// This form leaves width and scale null and fixes decimals at 0. The Func is stored, not
        /// called, so its Validate call runs only when the provider is invoked.
        /// </summary>
        public DataTypeDefinition(DataType dataType, string name, Func<int> valueFunc)
        {
            m_dataType = dataType;
            m_name = name;
            m_valueFunc = valueFunc;
            m_decimals = 0;
        }

        public DataType GetDataType()
        {
            return m_dataType;
        }

        public string GetName()
        {
            return m_name;
        }

        public int? GetWidth()
        {
            return m_width;
        }

        public Func<int> GetValueFunc()
        {
            return m_valueFunc;
        }

        public int? GetDecimals()
        {
            return m_decimals;
        }

        public double? GetScale()
        {
            return m_scale;
        }
    }

    /// <summary>
    /// Initialization mode of the table
    /// </summary>
    public enum InitMode
    {
        /// <summary>
        /// DefaultValues is 0, so default(InitMode) selects full default filling.
        /// </summary>
        DefaultValues = 0,
        Empty = 1,
        NoInitialization = 2,
    }
}
