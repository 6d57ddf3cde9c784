/*
 * Holds a data type, a label and optional numeric settings, several read back through getters
 * named differently from the fields they return. Describe writes the data type with a looked-up
 * format, then the minimum and the maximum, with a looked-up placeholder for each one that is
 * null.
 */
using Zalsatra.Core.BaseTypes;
using System;

public sealed class FieldDescriptor2 : IValueProvider2
{
    private readonly DataType dataType;

    private readonly string label;

    private int? minimum;

    private Func<int> valueProvider;

    private System.Nullable<int> maximum;

    private System.Nullable<int> stepSize;

    /// <summary>
    /// Starts at 10; scale starts at 0 and the nullable fields start as null until set.
    /// </summary>
    private int decimalPlaces = 10;

    private double scale;

    private System.Nullable<double> offset;

    public FieldDescriptor2(DataType pDataType, string pKey)
    {
        dataType = pDataType;
        label = pKey;
    }

    public DataType GetDataType() { return dataType; }

    public string GetLabel() { return label; }

    public int? GetMinimum() { return minimum; }

    public void SetMinimum(int? pValue) { minimum = pValue; }

    /// <summary>
    /// The minimum, the number of integer digits a value is shown with.
    /// </summary>
    public int? GetOptionalIntegerDigits() { return minimum; }

    /// <summary>
    /// Returns the delegate given to SetValueProvider, null until that is called.
    /// </summary>
    public Func<int> GetIntCallback() { return valueProvider; }

    public void SetValueProvider(Func<int> pValue) { valueProvider = pValue; }

    /// <summary>
    /// Returns the value set by SetMaximum.
    /// </summary>
    public System.Nullable<int> GetOptionalCount() { return maximum; }

    public void SetMaximum(System.Nullable<int> pValue) { maximum = pValue; }

    /// <summary>
    /// Returns the value set by SetStepSize.
    /// </summary>
    public System.Nullable<int> GetOptionalIndex() { return stepSize; }

    public void SetStepSize(System.Nullable<int> pValue) { stepSize = pValue; }

    public int GetDecimalPlaces() { return decimalPlaces; }

    public void SetDecimalPlaces(int pValue) { decimalPlaces = pValue; }

    /// <summary>
    /// Returns the value set by SetScale.
    /// </summary>
    public double GetDoubleValue() { return scale; }

    public void SetScale(double pValue) { scale = pValue; }

    /// <summary>
    /// Returns the value set by SetOffset.
    /// </summary>
    public System.Nullable<double> GetOptionalDoubleValue() { return offset; }

    public void SetOffset(System.Nullable<double> pValue) { offset = pValue; }

    public FieldDescriptor2 Clone()
    {
        // MemberwiseClone copies fields shallowly, so the clone shares the same value provider
        // delegate.
        return (FieldDescriptor2)MemberwiseClone();
    }

    public string Describe()
    {
        return GetDataType().ToString(CacheDecoder.LookupString(1405707067)) + CacheDecoder.LookupString(1405699992) +
               (GetMinimum() == null ? CacheDecoder.LookupString(1405687339) : GetMinimum().ToString()) + CacheDecoder.LookupString(1405703273) +
               (GetOptionalCount() == null ? CacheDecoder.LookupString(1405687339) : GetOptionalCount().ToString());
    }
}
