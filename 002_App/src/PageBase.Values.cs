using System;
using System.Globalization;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using App.Views;

/// <summary>
/// The typed fields of a page: point ids, prefixes, numbers, distances and whole points, kept by
/// group and slot (Num, Prefix, X, Y, Z, Dist) and read with the program's formatter.
/// </summary>
public abstract partial class PageBase
{
    private DrawingElement model;

    /// <summary>
    /// The calculation the page works on (a tool's model).
    /// </summary>
    public void SetModel(DrawingElement value)
    {
        model = value;
    }

    public DrawingElement GetModel()
    {
        return model;
    }

    /// <summary>
    /// The program's formatter (the one AppHost hands to the entry lists at start).
    /// </summary>
    protected ValueFormatter GetFormatter()
    {
        return EntryCollection.GetDefaultFactory().GetDefaultA();
    }

    /// <summary>
    /// Clears every field of a group.
    /// </summary>
    public void ClearGroup(ControlGroup group)
    {
        foreach (ControlBinding binding in new List<ControlBinding>(fields.Keys))
        {
            if (binding.Key() == group)
            {
                ClearField(binding);
            }
        }
    }

    public void ClearField(ControlGroup group, BindingScope part)
    {
        ClearField(new ControlBinding(group, part));
    }

    /// <summary>
    /// Shows a point id in the group's number field.
    /// </summary>
    public void SetPrefixAndNum(ControlGroup group, GPntId id)
    {
        SetFieldValue(new ControlBinding(group, BindingScope.Num), id);
    }

    /// <summary>
    /// Reads the point id of a group: the id shown there, or the text the user typed, read by the
    /// formatter. A text that is no point id marks the field with an error.
    /// </summary>
    public bool TryGetPointId(ControlGroup group, out GPntId id, BuildNode node, ValueFormatter.ParseOptions options)
    {
        ControlBinding binding = new ControlBinding(group, BindingScope.Num);
        id = GetFieldValue(binding) as GPntId;
        if (id != null)
        {
            return true;
        }
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, node);
        if (!GetFormatter().TryParsePointId(text, out id, options))
        {
            SetError(binding, text);
            return false;
        }
        ClearError(binding);
        return true;
    }

    /// <summary>
    /// Reads a measurement from the fields of a group, the reader twin of
    /// FieldFormWindow.SetMeasureRecord: the point id, then the code, the note and each measured
    /// value whose field is not empty. With ValidationOption.Required or PointId an empty point id
    /// refuses; with None it stays as it was. False, with the field marked, at the first value that
    /// cannot be read; the values read before it are already in the measurement.
    /// </summary>
    public bool ReadMeasurement(GMeasData data, ControlGroup group, ComponentBase.ValidationOption option, ValueFormatter.ParseOptions options, BuildNode node)
    {
        if (!IsFieldEmpty(group, BindingScope.Num))
        {
            GPntId id;
            if (!TryGetPointId(group, out id, node, options))
            {
                return false;
            }
            data.SetPointId(id);
        }
        else if (option != ComponentBase.ValidationOption.None)
        {
            SetError(new ControlBinding(group, BindingScope.Num), string.Empty);
            return false;
        }
        if (!IsFieldEmpty(group, BindingScope.Code))
        {
            data.SetPointCode(new GPntCode(GetText(group, BindingScope.Code, options, node)));
        }
        if (!IsFieldEmpty(group, BindingScope.Note))
        {
            data.SetNote(GetText(group, BindingScope.Note, options, node));
        }
        GAngle angle;
        if (!IsFieldEmpty(group, BindingScope.HzAngle))
        {
            if (!TryReadAngle(group, BindingScope.HzAngle, out angle, node, options))
            {
                return false;
            }
            data.SetHzAngle(angle);
        }
        if (!IsFieldEmpty(group, BindingScope.ZAngle))
        {
            if (!TryReadAngle(group, BindingScope.ZAngle, out angle, node, options))
            {
                return false;
            }
            data.SetZAngle(angle);
        }
        GDistance distance;
        if (!IsFieldEmpty(group, BindingScope.Dist))
        {
            if (!TryReadDistance(group, BindingScope.Dist, out distance, node, options))
            {
                return false;
            }
            data.SetDistance(distance);
        }
        if (!IsFieldEmpty(group, BindingScope.OrthogonalRad))
        {
            if (!TryReadDistance(group, BindingScope.OrthogonalRad, out distance, node, options))
            {
                return false;
            }
            data.SetOrthogonalRad(distance);
        }
        if (!IsFieldEmpty(group, BindingScope.OrthogonalPerp))
        {
            if (!TryReadDistance(group, BindingScope.OrthogonalPerp, out distance, node, options))
            {
                return false;
            }
            data.SetOrthogonalPerp(distance);
        }
        GHeight height;
        if (!IsFieldEmpty(group, BindingScope.HeightDifference))
        {
            if (!TryReadHeight(group, BindingScope.HeightDifference, out height, node, options))
            {
                return false;
            }
            data.SetHeightDifference(height);
        }
        if (!IsFieldEmpty(group, BindingScope.SignalHeight))
        {
            if (!TryReadHeight(group, BindingScope.SignalHeight, out height, node, options))
            {
                return false;
            }
            data.SetSignalHeight(height);
        }
        if (!IsFieldEmpty(group, BindingScope.LevellingBack))
        {
            if (!TryReadHeight(group, BindingScope.LevellingBack, out height, node, options))
            {
                return false;
            }
            data.SetLevellingBack(height);
        }
        if (!IsFieldEmpty(group, BindingScope.LevellingFwd))
        {
            if (!TryReadHeight(group, BindingScope.LevellingFwd, out height, node, options))
            {
                return false;
            }
            data.SetLevellingForward(height);
        }
        if (!IsFieldEmpty(group, BindingScope.LevellingSide))
        {
            if (!TryReadHeight(group, BindingScope.LevellingSide, out height, node, options))
            {
                return false;
            }
            data.SetLevellingSide(height);
        }
        return true;
    }

    /// <summary>
    /// Checks a measurement that was read leniently: its fields are read again with the given
    /// (stricter) options, so a value that does not parse marks its field and refuses.
    /// </summary>
    public bool ValidateMeasurement(ControlGroup group, GMeasData data, BuildNode node, ValueFormatter.ParseOptions options)
    {
        return ReadMeasurement(data, group, ComponentBase.ValidationOption.None, options, node);
    }

    /// <summary>
    /// Reads a point row into a point: the id of the group (as TryGetPointId reads it) becomes the
    /// point's id, and the group's X, Y and Z go to its primary geometry as ReadGeometry reads them
    /// (an empty or absent field leaves its coordinate unset); false, with the field marked, when
    /// there is no id or a coordinate cannot be read.
    /// </summary>
    public bool ReadPntId(ControlGroup group, GPoint point, BuildNode node, ValueFormatter.ParseOptions options)
    {
        GPntId id;
        if (!TryGetPointId(group, out id, node, options))
        {
            return false;
        }
        point.SetPntId(id);
        return ReadGeometry(group, point.GetPrimaryGeometry(), node, options);
    }

    /// <summary>
    /// Reads a coordinate from a field of a group; its kind follows the field (X, Y, Z, latitude,
    /// longitude, height: FieldFormWindow.ToCoordinateType). A coordinate the page put there is
    /// given back as it is; a text that is no coordinate marks the field and gives a coordinate
    /// without value.
    /// </summary>
    public GCoordinate ParseCoordinate(ControlGroup group, BindingScope part, BuildNode node, ValueFormatter.ParseOptions options)
    {
        ControlBinding binding = new ControlBinding(group, part);
        if (GetFieldValue(binding) is GCoordinate shown)
        {
            return shown;
        }
        GCoordinate.CoordinateType type = ToCoordinateType(part);
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, node);
        GCoordinate coordinate;
        if (!GetFormatter().TryParseCoordinate(type, text, out coordinate, options))
        {
            SetError(binding, text);
            return new GCoordinate(type);
        }
        ClearError(binding);
        return coordinate;
    }

    /// <summary>
    /// Reads the record fields of a group that are not check boxes into a record: the date observed
    /// (kept when the field is empty). False, with the field marked, when the date cannot be read.
    /// </summary>
    public bool ReadControlFlags(ControlGroup group, GDataObject record, BuildNode node, ValueFormatter.ParseOptions options)
    {
        if (IsFieldEmpty(group, BindingScope.DateObserved))
        {
            return true;
        }
        ControlBinding binding = new ControlBinding(group, BindingScope.DateObserved);
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, node);
        DateTime observed;
        if (!GetFormatter().TryParseDate(text, out observed, options))
        {
            SetError(binding, text);
            return false;
        }
        ClearError(binding);
        record.SetRetiredAt(observed);
        return true;
    }

    /// <summary>
    /// Reads the coordinates of a group into a geometry: X, Y and Z, each as ParseCoordinate reads it;
    /// an empty field leaves its coordinate as it is. False at the first coordinate that cannot be
    /// read.
    /// </summary>
    public bool ReadGeometry(ControlGroup group, GPntGeometry geometry, BuildNode node, ValueFormatter.ParseOptions options)
    {
        GCoordinate coordinate;
        if (!IsFieldEmpty(group, BindingScope.X))
        {
            coordinate = ParseCoordinate(group, BindingScope.X, node, options);
            if (!coordinate.HasValue())
            {
                return false;
            }
            geometry.SetX(coordinate);
        }
        if (!IsFieldEmpty(group, BindingScope.Y))
        {
            coordinate = ParseCoordinate(group, BindingScope.Y, node, options);
            if (!coordinate.HasValue())
            {
                return false;
            }
            geometry.SetY(coordinate);
        }
        if (!IsFieldEmpty(group, BindingScope.Z))
        {
            coordinate = ParseCoordinate(group, BindingScope.Z, node, options);
            if (!coordinate.HasValue())
            {
                return false;
            }
            geometry.SetZ(coordinate);
        }
        return true;
    }

    /// <summary>
    /// Reads the prefix typed in the group's prefix field.
    /// </summary>
    public bool TryGetNumPrefix(ControlGroup group, out GNumPrefix prefix, ValueFormatter.ParseOptions options)
    {
        ControlBinding binding = new ControlBinding(group, BindingScope.Prefix);
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, null);
        if (!GetFormatter().TryParsePrefix(text, out prefix, options))
        {
            SetError(binding, text);
            return false;
        }
        ClearError(binding);
        return true;
    }

    /// <summary>
    /// Reads a whole number from a field.
    /// </summary>
    public bool GetValue(ControlBinding binding, out long value, ValueFormatter.ParseOptions options)
    {
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, null);
        if (!GetFormatter().TryParseInt(text, out value, options))
        {
            SetError(binding, text);
            return false;
        }
        ClearError(binding);
        return true;
    }

    public bool GetValue(ControlBinding binding, out int value, ValueFormatter.ParseOptions options)
    {
        long number;
        bool read = GetValue(binding, out number, options);
        value = (int)number;
        return read;
    }

    /// <summary>
    /// True when the page works on the selected records of its source only, that is when the
    /// source has a selection.
    /// </summary>
    public bool IsSelectedOnly()
    {
        return HasSelection();
    }

    /// <summary>
    /// Shows a number with the given count of decimals.
    /// </summary>
    public void SetNumber(ControlBinding binding, Zalsatra.Core.BaseTypes.GNumericItem value, int decimals)
    {
        SetText(binding, ((double)value).ToString("F" + decimals.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Reads a number; throws FormatException when the field holds none (callers catch it and
    /// keep the page open). Read with AllowEmpty (Plain, Optional), an empty field gives 0.
    /// </summary>
    public double GetNumber(ControlBinding binding, ValueFormatter.ParseOptions options)
    {
        double value;
        if (!TryGetDouble(binding, out value, options))
        {
            throw new FormatException(GetText(binding, ValueFormatter.ParseOptions.Default, null));
        }
        return value;
    }

    /// <summary>
    /// Shows a path in a field, as the program's formatter writes it.
    /// </summary>
    public void SetPath(ControlBinding binding, Zalsatra.Core.Io.GPathName path)
    {
        SetText(binding, GetFormatter().Format(path));
    }

    /// <summary>
    /// Reads a whole number; throws FormatException when the field holds none (callers catch it and
    /// keep the page open), as GetNumber does.
    /// </summary>
    public int ReadInt(ControlBinding binding, ValueFormatter.ParseOptions options)
    {
        int value;
        if (!GetValue(binding, out value, options))
        {
            throw new FormatException(GetText(binding, ValueFormatter.ParseOptions.Default, null));
        }
        return value;
    }

    /// <summary>
    /// Shows a distance in the group's distance field.
    /// </summary>
    public void SetMeasure(ControlGroup group, GDistance distance)
    {
        SetMeasure(group, BindingScope.Dist, distance);
    }

    public void SetMeasure(ControlGroup group, BindingScope part, GDistance distance)
    {
        SetFieldValue(new ControlBinding(group, part), distance);
    }

    /// <summary>
    /// Reads a distance: the one shown in the field, or the text typed there, read by the
    /// formatter.
    /// </summary>
    public bool TryReadDistance(ControlGroup group, BindingScope part, out GDistance distance, BuildNode node, ValueFormatter.ParseOptions options)
    {
        return TryReadDistance(new ControlBinding(group, part), out distance, node, options);
    }

    public bool TryReadDistance(ControlBinding binding, out GDistance distance, BuildNode node, ValueFormatter.ParseOptions options)
    {
        object value = GetFieldValue(binding);
        if (value is GDistance shown)
        {
            distance = shown;
            return true;
        }
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, node);
        if (!GetFormatter().TryParseDistance(text, out distance, options))
        {
            SetError(binding, text);
            return false;
        }
        ClearError(binding);
        return true;
    }

    /// <summary>
    /// Reads a chainage: the one shown in the field, or the text typed there, read by the formatter.
    /// </summary>
    public bool TryReadChainage(ControlBinding binding, out GChainage chainage, BuildNode node, ValueFormatter.ParseOptions options)
    {
        object value = GetFieldValue(binding);
        if (value is GChainage shown)
        {
            chainage = shown;
            return true;
        }
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, node);
        if (!GetFormatter().TryParseChainage(text, out chainage, options))
        {
            SetError(binding, text);
            return false;
        }
        ClearError(binding);
        return true;
    }

    /// <summary>
    /// The distance of the field, or an unset distance when it cannot be read (the field is then
    /// marked with an error).
    /// </summary>
    public GDistance ReadDistance(ControlGroup group, BindingScope part, BuildNode node, ValueFormatter.ParseOptions options)
    {
        GDistance distance;
        TryReadDistance(group, part, out distance, node, options);
        return distance;
    }

    /// <summary>
    /// Reads a height: the value shown in the field (a distance or height the page put there), or
    /// the text typed there, read by the formatter.
    /// </summary>
    public bool TryReadHeight(ControlGroup group, BindingScope part, out GHeight height, BuildNode node, ValueFormatter.ParseOptions options)
    {
        return TryReadHeight(new ControlBinding(group, part), out height, node, options);
    }

    public bool TryReadHeight(ControlBinding binding, out GHeight height, BuildNode node, ValueFormatter.ParseOptions options)
    {
        object value = GetFieldValue(binding);
        if (value is GHeight shownHeight)
        {
            height = shownHeight;
            return true;
        }
        if (value is GDistance shownDistance)
        {
            height = (GHeight)(double)shownDistance;
            return true;
        }
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, node);
        if (!GetFormatter().TryParseHeight(text, out height, options))
        {
            SetError(binding, text);
            return false;
        }
        ClearError(binding);
        return true;
    }

    /// <summary>
    /// Reads an angle: the one shown in the field, or the text typed there, read by the formatter.
    /// </summary>
    public bool TryReadAngle(ControlBinding binding, out GAngle angle, BuildNode node, ValueFormatter.ParseOptions options)
    {
        object value = GetFieldValue(binding);
        if (value is GAngle shown)
        {
            angle = shown;
            return true;
        }
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, node);
        if (!GetFormatter().TryParseAngle(text, out angle, options))
        {
            SetError(binding, text);
            return false;
        }
        ClearError(binding);
        return true;
    }

    public bool TryReadAngle(ControlGroup group, BindingScope part, out GAngle angle, BuildNode node, ValueFormatter.ParseOptions options)
    {
        return TryReadAngle(new ControlBinding(group, part), out angle, node, options);
    }

    /// <summary>
    /// The angle of the field, or an unset angle when it cannot be read (the field is then marked
    /// with an error).
    /// </summary>
    public GAngle ReadAngle(ControlGroup group, BindingScope part, BuildNode node, ValueFormatter.ParseOptions options)
    {
        GAngle angle;
        TryReadAngle(group, part, out angle, node, options);
        return angle;
    }

    public GAngle ReadAngle(ControlBinding binding, BuildNode node, ValueFormatter.ParseOptions options)
    {
        GAngle angle;
        TryReadAngle(binding, out angle, node, options);
        return angle;
    }

    public GDistance ReadDistance(ControlBinding binding, BuildNode node, ValueFormatter.ParseOptions options)
    {
        GDistance distance;
        TryReadDistance(binding, out distance, node, options);
        return distance;
    }

    /// <summary>
    /// The height of the field, or an unset height when it cannot be read (the field is then marked
    /// with an error).
    /// </summary>
    public GHeight ReadHeight(ControlGroup group, BindingScope part, BuildNode node, ValueFormatter.ParseOptions options)
    {
        GHeight height;
        TryReadHeight(group, part, out height, node, options);
        return height;
    }

    /// <summary>
    /// Reads a weight: the one shown in the field, or the text typed there, read by the formatter.
    /// </summary>
    public bool TryReadWeight(ControlGroup group, BindingScope part, out GWeight weight, BuildNode node, ValueFormatter.ParseOptions options)
    {
        ControlBinding binding = new ControlBinding(group, part);
        object value = GetFieldValue(binding);
        if (value is GWeight shown)
        {
            weight = shown;
            return true;
        }
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, node);
        if (!GetFormatter().TryParseWeight(text, out weight, options))
        {
            SetError(binding, text);
            return false;
        }
        ClearError(binding);
        return true;
    }

    /// <summary>
    /// Shows a point in a group: its id in the number field, its coordinates in X, Y and Z.
    /// </summary>
    public void SetPointRecord(ControlGroup group, GPoint point)
    {
        if (point == null)
        {
            ClearGroup(group);
            return;
        }
        SetPrefixAndNum(group, point.PntId());
        SetFieldValue(new ControlBinding(group, BindingScope.X), point.GetCoordinateA());
        SetFieldValue(new ControlBinding(group, BindingScope.Y), point.GetCoordinateB());
        SetFieldValue(new ControlBinding(group, BindingScope.Z), point.GetCoordinateC());
    }

    /// <summary>
    /// Reads the point of a group into target: its id and its X and Y (Z when given). Without
    /// AllowEmpty a point whose X and Y are both empty is read by its id alone, its coordinates
    /// unset: a result point before its run (StationDistanceView, DeltaLengthMeasuredOrientation)
    /// or a free station (TryLoadHeight), which the run fills.
    /// </summary>
    public bool TryReadPoint(ControlGroup group, GPoint target, BuildNode node, ValueFormatter.ParseOptions options)
    {
        GPntId id;
        double x;
        double y;
        double z;
        if (!TryGetPointId(group, out id, node, options))
        {
            return false;
        }
        if ((options & ValueFormatter.ParseOptions.AllowEmpty) == 0
            && IsFieldEmpty(group, BindingScope.X) && IsFieldEmpty(group, BindingScope.Y))
        {
            target.SetPntId(id);
            target.SetX(new GCoordinate(GCoordinate.CoordinateType.TypeX));
            target.SetY(new GCoordinate(GCoordinate.CoordinateType.TypeY));
            return true;
        }
        if (!TryReadCoordinate(new ControlBinding(group, BindingScope.X), out x, options)
            || !TryReadCoordinate(new ControlBinding(group, BindingScope.Y), out y, options))
        {
            return false;
        }
        target.SetPntId(id);
        target.SetXValue(x);
        target.SetYValue(y);
        if (!IsFieldEmpty(new ControlBinding(group, BindingScope.Z))
            && TryReadCoordinate(new ControlBinding(group, BindingScope.Z), out z, options))
        {
            target.SetZValue(z);
        }
        return true;
    }

    /// <summary>
    /// A coordinate shown in the field, or the number typed there.
    /// </summary>
    private bool TryReadCoordinate(ControlBinding binding, out double value, ValueFormatter.ParseOptions options)
    {
        object shown = GetFieldValue(binding);
        if (shown is GCoordinate coordinate)
        {
            value = coordinate;
            return true;
        }
        return TryGetDouble(binding, out value, options);
    }

    /// <summary>
    /// Reads a value of a group's slot: the value shown there, or the text typed there read by
    /// parse. A text that does not read marks the field with an error.
    /// </summary>
    private delegate bool TextParser<T>(string text, out T value);

    private bool TryReadTyped<T>(ControlGroup group, BindingScope part, out T value, BuildNode node, TextParser<T> parse)
    {
        ControlBinding binding = new ControlBinding(group, part);
        object shown = GetFieldValue(binding);
        if (shown is T typed)
        {
            value = typed;
            return true;
        }
        string text = GetText(binding, ValueFormatter.ParseOptions.Default, node);
        if (!parse(text, out value))
        {
            SetError(binding, text);
            return false;
        }
        ClearError(binding);
        return true;
    }

    public void SetPrecField(ControlGroup group, GPntPrec precision)
    {
        SetFieldValue(new ControlBinding(group, BindingScope.Prec), precision);
    }

    public bool TryReadPrecision(ControlGroup group, out GPntPrec precision, BuildNode node, ValueFormatter.ParseOptions options)
    {
        return TryReadTyped(group, BindingScope.Prec, out precision, node, (string text, out GPntPrec value) => GetFormatter().TryParsePrecision(text, out value, options));
    }

    public void SetCadastreField(ControlGroup group, GCadastreNo number)
    {
        SetFieldValue(new ControlBinding(group, BindingScope.CadastreNo), number);
    }

    public bool TryReadCadastreNo(ControlGroup group, out GCadastreNo number, BuildNode node)
    {
        return TryReadTyped(group, BindingScope.CadastreNo, out number, node, (string text, out GCadastreNo value) => GetFormatter().TryParseCadastre(text, out value));
    }

    public void SetZpmzField(ControlGroup group, GZoneNumber number)
    {
        SetFieldValue(new ControlBinding(group, BindingScope.ZpmzNo), number);
    }

    public bool TryReadZpmzNo(ControlGroup group, out GZoneNumber number, BuildNode node)
    {
        return TryReadTyped(group, BindingScope.ZpmzNo, out number, node, (string text, out GZoneNumber value) => GetFormatter().TryParseZpmz(text, out value));
    }

    public bool TryReadType(ControlGroup group, out GPntType type, BuildNode node, ValueFormatter.ParseOptions options)
    {
        return TryReadTyped(group, BindingScope.Type, out type, node, (string text, out GPntType value) => GetFormatter().TryParseType(text, out value, options));
    }

    public bool TryReadOrigin(ControlGroup group, out GPntOrigin origin, BuildNode node, ValueFormatter.ParseOptions options)
    {
        return TryReadTyped(group, BindingScope.Origin, out origin, node, (string text, out GPntOrigin value) => GetFormatter().TryParseOrigin(text, out value, options));
    }
}
