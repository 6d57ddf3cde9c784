/*
 * Fills a format string with up to four text arguments. The constructor, SetValue, SetText and
 * AppendText set the format. The SetArgument overloads turn typed values into text and store it by
 * position, and Build substitutes the stored text into the format. Typed values are formatted with
 * a formatter fetched from the point recorder's configuration on first use. Arguments persist
 * between Build calls, so one writer can be refilled by overwriting positions.
 */
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;

public sealed class RowWriter
{
    ColumnDescriptor _Format;

    ValueFormatter _uiManager;

    List<TextHolder> _Params = new List<TextHolder>();

    public RowWriter(string format)
    {
        _Format = (ColumnDescriptor)format;
    }

    ValueFormatter GetFormatter()
    {
        // The formatter is fetched once and then reused, unless SetFormatter replaces it.
        if (_uiManager == null)
        {
            _uiManager = PointRecorder.GetConfiguration().GetDefaultB();
        }
        return _uiManager;
    }

    void SetFormatter(ValueFormatter value)
    {
        _uiManager = value;
    }


    // Sometimes it is easier to call it with a string
    public override string ToString()
    {
        return (string)_Format;
    }

    // Initial string
    public bool SetValue(string init)
    {
        _Format = (ColumnDescriptor)init;
        // The new format is kept even when empty, but the assertion's result decides the return
        // value, so an empty format yields false.
        if (!Logger.Assert(_Format.HasValue(), CacheDecoder.LookupString(1405765661), null))
        {
            return false;
        }
        return true;
    }

    public void ClearValue()
    {
        // Resets the format to the point recorder's default name. Stored arguments are kept.
        _Format.SetValue(PointRecorder.GetDefaultName());
    }

    public bool AppendText(string fmt)
    {
        _Format.Append(fmt);
        return true;
    }

    public bool SetText(string fmt)
    {
        _Format.SetValue(fmt);
        return true;
    }

    // Sets a string
    public bool SetArgument(int parameterID, string msg)
    {
        // Positions must be filled in order: an index equal to Count appends, a smaller one
        // replaces, and a larger one fails the assertion and returns false. For example, with two
        // arguments, id 2 adds a third, id 1 overwrites the second, and id 4 is refused.
        if (!Logger.Assert(parameterID <= _Params.Count, CacheDecoder.LookupString(1405765757), this))
        {
            return false;
        }

        if (parameterID < _Params.Count)
        {
            TextHolder row = _Params[parameterID];
            // A null entry is left in place and reported as failure.
            if (row == null)
            {
                return false;
            }
            row.SetText(msg);
        }
        else
        {
            TextHolder row = new TextHolder();
            row.SetText(msg);
            _Params.Add(row);
        }
        return true;
    }

    public bool SetArgument(int parameterID, GNumericItem value, int decimals)
    {
        double doubleValue = value.GetValue();
        // The numeric format is a fixed prefix followed by the decimal count, so decimals 3
        // appends "3" to it.
        var stringValue = doubleValue.ToString(CacheDecoder.LookupString(1405744080) + decimals.ToString());
        return SetArgument(parameterID, stringValue);
    }

    // Sets a GPntId
    public bool SetArgument(int parameterID, GPntId value)
    {
        string msg = GetFormatter().Format(value, ValueFormatter.FormatOptions.Short);
        return SetArgument(parameterID, msg);
    }

    // Sets a GCoordinate
    public bool SetArgument(int parameterID, GCoordinate coord)
    {
        string msg = GetFormatter().Format(coord);
        return SetArgument(parameterID, msg);
    }

    // Sets a GDistance
    public bool SetArgument(int parameterID, GDistance distance)
    {
        string msg = GetFormatter().Format(distance);
        return SetArgument(parameterID, msg);
    }

    // Sets an angle
    public bool SetArgument(int parameterID, GAngle angle)
    {
        string msg = GetFormatter().Format(angle);
        return SetArgument(parameterID, msg);
    }

    // Sets a height
    public bool SetArgument(int parameterID, GHeight height)
    {
        string msg = GetFormatter().Format(height);
        return SetArgument(parameterID, msg);
    }

    // Terminate with a string
    public ColumnDescriptor Build()
    {
        ColumnDescriptor filled = (ColumnDescriptor)string.Empty;
        // More than four arguments is rejected with a log entry and an empty result, because
        // SetFormatted below receives at most four.
        if (_Params.Count > 4)
        {
            Logger.Log(CacheDecoder.LookupString(1405765702), _Params.Count, null, Logger.LogOptions.None);
            return (ColumnDescriptor)string.Empty;
        }
        if (_Params.Count == 0)
        {
            // With no arguments the format is returned without substitution.
            filled = _Format;
        }
        else if (_Params.Count == 1)
        {
            filled.SetFormatted((string)_Format, new object[] {_Params[0].GetText()});
        }
        else if (_Params.Count == 2)
        {
            filled.SetFormatted((string)_Format, new object[] {_Params[0].GetText(), _Params[1].GetText()});
        }
        else if (_Params.Count == 3)
        {
            filled.SetFormatted((string)_Format, new object[] {_Params[0].GetText(), _Params[1].GetText(), _Params[2].GetText()});
        }
        else if (_Params.Count == 4)
        {
            filled.SetFormatted((string)_Format, new object[] {_Params[0].GetText(), _Params[1].GetText(), _Params[2].GetText(), _Params[3].GetText()});
        }
        return filled;
    }
}
