using Zalsatra.Core.BaseTypes;

/// <summary>
/// Value of a field of the point form.
/// </summary>
public sealed class FormFieldValue
{
    private FormCardField form;
    /// <summary>
    /// Set by the value setters below, each with its own rule.
    /// </summary>
    private bool isSet;
    private double numeric;
    private GPntId pointId;
    /// <summary>
    /// Starts empty so GetText never returns null until a null is stored.
    /// </summary>
    private string text = string.Empty;

    /// <summary>
    /// The constructor.
    /// </summary>
    public FormFieldValue()
    {
    }

    /// <summary>
    /// Gets the form field.
    /// </summary>
    /// <returns>The form field.</returns>
    public FormCardField GetForm()
    {
        return this.form;
    }

    /// <summary>
    /// Sets the form field.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetForm(FormCardField value)
    {
        this.form = value;
    }

    /// <summary>
    /// Gets the data type of the form field.
    /// </summary>
    /// <returns>The data type.</returns>
    public DataType GetDataType()
    {
        // Derived on each call from the current form field.
        return ToDataType(this.GetForm());
    }

    /// <summary>
    /// Is the value set?
    /// </summary>
    /// <returns>True, if it is.</returns>
    public bool IsSet()
    {
        return this.isSet;
    }

    /// <summary>
    /// Sets whether the value is set.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetIsSet(bool value)
    {
        this.isSet = value;
    }

    /// <summary>
    /// Gets the numeric value.
    /// </summary>
    /// <returns>The numeric value.</returns>
    public double GetNumeric()
    {
        return this.numeric;
    }

    /// <summary>
    /// Sets the numeric value and marks the value as set.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetNumeric(double value)
    {
        this.numeric = value;
        // Any number, zero included, marks the value as set.
        this.SetIsSet(true);
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <returns>The text.</returns>
    public string GetText()
    {
        return this.text;
    }

    /// <summary>
    /// Sets the text; the value is set when the text is not null.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetText(string value)
    {
        this.text = value;
        // A null text clears the set flag, while an empty string still counts as set.
        this.SetIsSet(value != null);
    }

    /// <summary>
    /// Gets the point id.
    /// </summary>
    /// <returns>The point id.</returns>
    public GPntId GetPointId()
    {
        return this.pointId;
    }

    /// <summary>
    /// Sets the point id; the value is set when the id is valid.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetPointId(GPntId value)
    {
        this.pointId = value;
        // An invalid id clears the flag even if a number or text was set earlier, since the last
        // setter wins.
        this.SetIsSet(GPntId.IsValid(value));
    }

    /// <summary>
    /// Converts the form field to the data type.
    /// </summary>
    /// <param name="field">The form field.</param>
    /// <returns>The data type.</returns>
    public static DataType ToDataType(FormCardField field)
    {
        if (field == FormCardField.FORMCRD_X)
        {
            return DataType.X;
        }

        if (field == FormCardField.FORMCRD_Y)
        {
            return DataType.Y;
        }

        if (field == FormCardField.FORMCRD_Z)
        {
            return DataType.Z;
        }

        if (field == FormCardField.FORMCRD_X2)
        {
            return DataType.X2;
        }

        if (field == FormCardField.FORMCRD_Y2)
        {
            return DataType.Y2;
        }

        if (field == FormCardField.FORMCRD_Z2)
        {
            return DataType.Z2;
        }

        // All four parts of the B field, the plain field and its D, M and S forms, share one type.
        if (field == FormCardField.FORMCRD_B || field == FormCardField.FORMCRD_BD
            || field == FormCardField.FORMCRD_BM || field == FormCardField.FORMCRD_BS)
        {
            return DataType.B;
        }

        // All four parts of the L field share one type as well.
        if (field == FormCardField.FORMCRD_L || field == FormCardField.FORMCRD_LD
            || field == FormCardField.FORMCRD_LM || field == FormCardField.FORMCRD_LS)
        {
            return DataType.L;
        }

        if (field == FormCardField.FORMCRD_H)
        {
            return DataType.H;
        }

        if (field == FormCardField.FORMCRD_INFO1)
        {
            return DataType.Info1;
        }

        if (field == FormCardField.FORMCRD_INFO2)
        {
            return DataType.Info2;
        }

        if (field == FormCardField.FORMCRD_INFO3)
        {
            return DataType.Info3;
        }

        if (field == FormCardField.FORMCRD_INFO4)
        {
            return DataType.Info4;
        }

        if (field == FormCardField.FORMCRD_CODE)
        {
            return DataType.Code;
        }

        if (field == FormCardField.FORMCRD_NOTE)
        {
            return DataType.Note;
        }

        if (field == FormCardField.FORMCRD_FSU)
        {
            return DataType.CadastreNo;
        }

        if (field == FormCardField.FORMCRD_FSU_MER)
        {
            return DataType.CadastreMNo;
        }

        // The full number field maps to the complete number, unlike the separate number part
        // below.
        if (field == FormCardField.FORMCRD_NUMBER)
        {
            return DataType.CompleteNum;
        }

        if (field == FormCardField.FORMCRD_NUM)
        {
            return DataType.Num;
        }

        if (field == FormCardField.FORMCRD_NUMPREFIX)
        {
            return DataType.NumPrefix;
        }

        if (field == FormCardField.FORMCRD_ORIGIN)
        {
            return DataType.Origin;
        }

        if (field == FormCardField.FORMCRD_PREC)
        {
            return DataType.Prec;
        }

        if (field == FormCardField.FORMCRD_PREC2)
        {
            return DataType.Prec2;
        }

        if (field == FormCardField.FORMCRD_TYPE)
        {
            return DataType.Type;
        }

        if (field == FormCardField.FORMCRD_ZPMZ)
        {
            return DataType.Zpmz;
        }

        if (field == FormCardField.FORMCRD_ZPMZ_MER)
        {
            return DataType.ZpmzM;
        }

        if (field == FormCardField.FORMMEAS_D)
        {
            return DataType.Distance;
        }

        if (field == FormCardField.FORMMEAS_DH)
        {
            return DataType.HeightDifference;
        }

        if (field == FormCardField.FORMMEAS_HZ)
        {
            return DataType.HzAngle;
        }

        if (field == FormCardField.FORMMEAS_Z)
        {
            return DataType.ZAngle;
        }

        if (field == FormCardField.FORMMEAS_SIG)
        {
            return DataType.SignalHeight;
        }

        // Any field not listed here, including measurement fields not handled, gives Neutral.
        return DataType.Neutral;
    }

    /// <summary>
    /// Gets the value as display string.
    /// </summary>
    /// <returns>The display string.</returns>
    public string ToDisplayString()
    {
        // The data type is formatted with a looked-up format string and shown with both the number
        // and the text, whichever was set.
        return string.Format(CacheDecoder.LookupString(1405716832), this.GetDataType().ToString(CacheDecoder.LookupString(1405707067)), this.GetNumeric(), this.GetText());
    }
}
