/*
 * Applies a set of edits held in an AdjustmentState to one measurement record at a time, as a
 * BuilderOptions step. Process picks the work from the builder status: Observer runs the full row
 * conversion, Left writes only the point code, Right writes only the notes, and OK runs only the
 * formula-driven value conversion. The full conversion sets station or orientation marks, adds or
 * removes attributes, and rewrites the point ID, code and notes. It then passes seven numeric
 * fields through their axis sets. When the code or notes contain special characters, CreateResult
 * supplies a TextParser holding the written measurement, so names in them can be replaced by its
 * values. Formulas are evaluated by the FormulaEvaluator that a RecordHolder context carries.
 */
using Zalsatra.Core.BaseTypes;
using System;

public sealed class MeasurementCorrector : BuilderOptions
{
    /// <summary>
    /// Starts as a new AdjustmentState, so GetSettings returns an object before any SetSettings
    /// call.
    /// </summary>
    private AdjustmentState _settings = new AdjustmentState();

    public MeasurementCorrector()
    {
    }

    public AdjustmentState GetSettings()
    {
        return _settings;
    }

    public void SetSettings(AdjustmentState value)
    {
        _settings = value;
    }

    /// <summary>
    /// Rejects the edit up front, with an input-mistake message and no field changed, when angles
    /// are displayed in Dms and the horizontal or vertical set uses a Dms or Dmsf state. Otherwise
    /// each field is converted and written back before the next one starts, so a failing formula
    /// stops the run with the earlier fields already changed.
    /// </summary>
    private static bool ConvertAlgomatDataRlCompValue(GMeasData measData, AdjustmentState state, FormulaEvaluator evaluator, GMeasData compMeasData)
    {
        if (AppHost.GetUserSettings().GetGeneralEnviroSettings().AngleDispMode == AngleUnit.Dms)
        {
            if (state.HorizontalSet().GetState() == CategoryCode.Dms
                || state.HorizontalSet().GetState() == CategoryCode.Dmsf
                || state.VerticalSet().GetState() == CategoryCode.Dms
                || state.VerticalSet().GetState() == CategoryCode.Dmsf)
            {
                AppHost.ShowErrorMessage(LogLevel3.InputMistake, LocalizedStrings.ResourceString091(), null, null, MessageOptions.None);
                return false;
            }
        }

        // Each field uses its own set: Hz angle with HorizontalSet, Z angle with VerticalSet,
        // distance with DistanceSet, instrument height with HeightSet, height with CoordSet, and
        // the XY and Z offsets with StationSet and TargetSet.
        GAngle angle = measData.GetHzAngle();
        GNumericItem convertedValue;

        if (!ConvertRLDataBlock(angle.ToNumeric(), DataType.Angle, state.HorizontalSet(), evaluator, compMeasData, out convertedValue))
        {
            return false;
        }
        measData.SetHzAngle(GAngle.FromNumeric(convertedValue));

        angle = measData.GetZAngle();
        GNumericItem convertedValue1;
        if (!ConvertRLDataBlock(angle.ToNumeric(), DataType.Angle, state.VerticalSet(), evaluator, compMeasData, out convertedValue1))
        {
            return false;
        }
        measData.SetZAngle(GAngle.FromNumeric(convertedValue1));

        GDistance distance = measData.GetDistance();
        GNumericItem convertedValue2;
        if (!ConvertRLDataBlock(distance.ToNumeric(), DataType.Distance, state.DistanceSet(), evaluator, compMeasData, out convertedValue2))
        {
            return false;
        }
        // The distance is rebuilt with the attributes it already carries, such as the slope mark
        // set in the row conversion.
        measData.SetDistance(new GDistance(GDistance.FromNumeric(convertedValue2), measData.GetDistance().Attributes()));

        GHeight depth = measData.GetInstrumentHeight();
        GNumericItem convertedValue3;
        if (!ConvertRLDataBlock(depth.ToNumeric(), DataType.Height, state.HeightSet(), evaluator, compMeasData, out convertedValue3))
        {
            return false;
        }
        measData.SetInstrumentHeight(GHeight.FromNumeric(convertedValue3));

        GHeight height = measData.GetHeight();
        GNumericItem convertedValue4;
        if (!ConvertRLDataBlock(height.ToNumeric(), DataType.Height, state.CoordSet(), evaluator, compMeasData, out convertedValue4))
        {
            return false;
        }
        measData.SetHeight(GHeight.FromNumeric(convertedValue4));

        GDistance offsetXY = measData.GetOffsetXY();
        GNumericItem convertedValue5;
        if (!ConvertRLDataBlock(offsetXY.ToNumeric(), DataType.Distance, state.StationSet(), evaluator, compMeasData, out convertedValue5))
        {
            return false;
        }
        measData.SetOffsetXY(GDistance.FromNumeric(convertedValue5));

        GDistance offsetZ = measData.GetOffsetZ();
        GNumericItem convertedValue6;
        if (!ConvertRLDataBlock(offsetZ.ToNumeric(), DataType.Distance, state.TargetSet(), evaluator, compMeasData, out convertedValue6))
        {
            return false;
        }
        measData.SetOffsetZ(GDistance.FromNumeric(convertedValue6));
        return true;
    }

    /// <summary>
    /// Converts one value through a value set, as the point edit applies an axis: an inactive set
    /// keeps the value; an empty formula clears the value in Set mode; else the formula is
    /// evaluated on the measurement and sets (son), multiplies (sop) or adds to (soo) the value.
    /// False when the formula cannot be evaluated.
    /// </summary>
    private static bool ConvertRLDataBlock(GNumericItem value, DataType type, AxisSet set, FormulaEvaluator evaluator, GMeasData compMeasData, out GNumericItem convertedValue)
    {
        // Starts as the input, so every return that computes no new value passes the input through
        // unchanged.
        convertedValue = value;
        if (!set.IsActive())
        {
            return true;
        }
        if (String.IsNullOrEmpty(set.GetLabel()))
        {
            if (set.GetState() == CategoryCode.son)
            {
                convertedValue = new GNumericItem();
            }
            return true;
        }
        double result;
        // A missing evaluator counts as a failed evaluation; the formula runs on compMeasData, not
        // on the value being converted.
        if (evaluator == null || !evaluator.EvaluateMeasData(set.GetLabel(), compMeasData, out result))
        {
            return false;
        }
        // Example with value 10 and result 2: son gives 2, sop gives 20 and soo gives 12. sop and
        // soo leave a value that is not ready unchanged, and any other state keeps the input.
        switch (set.GetState())
        {
            case CategoryCode.son:
                convertedValue = new GNumericItem(result);
                break;
            case CategoryCode.sop:
                if (value.IsReady())
                {
                    convertedValue = new GNumericItem(value.GetValue() * result);
                }
                break;
            case CategoryCode.soo:
                if (value.IsReady())
                {
                    convertedValue = new GNumericItem(value.GetValue() + result);
                }
                break;
        }
        return true;
    }

    /// <summary>
    /// Writes the settings' code to the measurement. With a result (the code holds special
    /// characters), the names between them are replaced by the measurement's written values.
    /// </summary>
    private static void ConvertAlgomatDataAzimuthValue(GMeasData measData, AdjustmentState state, TextParser result)
    {
        GPntCode code = state.GetPoint();
        // The code is also written unchanged when it is not defined, even if a parser exists.
        if (result != null && GPntCode.IsDefined(code))
        {
            code = (GPntCode)result.SubstituteChars(code.GetCode());
        }
        measData.SetPntCode(code);
    }

    /// <summary>
    /// Writes the settings' notes to the measurement, with the names replaced as for the code.
    /// </summary>
    private static void ConvertAlgomatDataOriAzimuthValue(GMeasData measData, AdjustmentState state, TextParser result)
    {
        string notes = state.GetNotes();
        // Blank or whitespace-only notes, or a missing parser, are written as they are.
        if (result != null && !String.IsNullOrWhiteSpace(notes))
        {
            notes = result.SubstituteChars(notes);
        }
        measData.SetNote(notes);
    }

    /// <summary>
    /// Returns a parser only when the settings' defined code or non-blank notes contain a special
    /// character, so plain text costs no export of the measurement. Otherwise it returns null,
    /// which both writers take as no substitution.
    /// </summary>
    protected TextParser CreateResult(GMeasData measData)
    {
        bool isResultNeeded = false;

        if (GPntCode.IsDefined(GetSettings().GetPoint()) && TextParser.ContainsAnySpecialChar(GetSettings().GetPoint().GetCode()))
        {
            isResultNeeded = true;
        }
        if (!String.IsNullOrWhiteSpace(GetSettings().GetNotes()) && TextParser.ContainsAnySpecialChar(GetSettings().GetNotes()))
        {
            isResultNeeded = true;
        }

        if (isResultNeeded)
        {
            TextParser result = new TextParser();
            // The measurement is written into the parser here; these written values are what
            // substituted names resolve to.
            DataObjectExporter.WriteMeasurement(result, measData, null);

            return result;
        }
        return null;
    }

    private bool ConvertAlgomatInspectorObserverRow(GMeasData measData, FormulaEvaluator evaluator)
    {
        // Created before the station, attribute and ID edits below.
        TextParser result = CreateResult(measData);

        // Station and orientation marks change only on records that are not already station
        // points: Station and Orientation each set one mark, and Both calls
        // ClearStationOrientation.
        if (!measData.IsStationPoint())
        {
            if (GetSettings().Session() == AttributeFilter.Station)
            {
                measData.SetStation(true);
            }
            else if (GetSettings().Session() == AttributeFilter.Orientation)
            {
                measData.SetOrientation(true);
            }

            if (GetSettings().Session() == AttributeFilter.Both)
            {
                measData.ClearStationOrientation(true);
            }
        }

        // Each attribute has a Clear flag and a Set flag, applied in that order, and each change
        // is guarded so it happens only when needed. If both flags of a pair are set, Set wins:
        // the attribute is removed and then added back.
        AttributeFlags flags = GetSettings().CurrentProject();

        if (flags.HasFlag(AttributeFlags.ClearDeactivated)
            && measData.HasAttribute(DataObjectAttributes.Deactivated))
        {
            measData.RemoveAttribute(DataObjectAttributes.Deactivated);
        }

        if (flags.HasFlag(AttributeFlags.SetDeactivated)
            && !measData.HasAttribute(DataObjectAttributes.Deactivated))
        {
            measData.AddAttribute(DataObjectAttributes.Deactivated);
        }

        if (flags.HasFlag(AttributeFlags.ClearIndexCorrected)
            && measData.HasAttribute(DataObjectAttributes.IndexCorrected))
        {
            measData.RemoveAttribute(DataObjectAttributes.IndexCorrected);
        }

        if (flags.HasFlag(AttributeFlags.SetIndexCorrected)
            && !measData.HasAttribute(DataObjectAttributes.IndexCorrected))
        {
            measData.AddAttribute(DataObjectAttributes.IndexCorrected);
        }

        if (flags.HasFlag(AttributeFlags.ClearAuxiliary)
            && measData.HasAttribute(DataObjectAttributes.Auxiliary))
        {
            measData.RemoveAttribute(DataObjectAttributes.Auxiliary);
        }

        if (flags.HasFlag(AttributeFlags.SetAuxiliary)
            && !measData.HasAttribute(DataObjectAttributes.Auxiliary))
        {
            measData.AddAttribute(DataObjectAttributes.Auxiliary);
        }

        if (flags.HasFlag(AttributeFlags.ClearRefractionCorrected)
            && measData.HasAttribute(DataObjectAttributes.RefractionCorrected))
        {
            measData.RemoveAttribute(DataObjectAttributes.RefractionCorrected);
        }

        if (flags.HasFlag(AttributeFlags.SetRefractionCorrected)
            && !measData.HasAttribute(DataObjectAttributes.RefractionCorrected))
        {
            measData.AddAttribute(DataObjectAttributes.RefractionCorrected);
        }

        // The slope flags rewrite the distance without a guard; with both set, the distance ends
        // up with the Slope attribute.
        if (flags.HasFlag(AttributeFlags.ClearSlope))
        {
            measData.SetDistance(new GDistance(measData.GetDistance(), GDistance.DistAttributes.None));
        }

        if (flags.HasFlag(AttributeFlags.SetSlope))
        {
            measData.SetDistance(new GDistance(measData.GetDistance(), GDistance.DistAttributes.Slope));
        }

        if (flags.HasFlag(AttributeFlags.ClearScaleNotCorrected)
            && measData.HasAttribute(DataObjectAttributes.ScaleNotCorrected))
        {
            measData.RemoveAttribute(DataObjectAttributes.ScaleNotCorrected);
        }

        if (flags.HasFlag(AttributeFlags.SetScaleNotCorrected)
            && !measData.HasAttribute(DataObjectAttributes.ScaleNotCorrected))
        {
            measData.AddAttribute(DataObjectAttributes.ScaleNotCorrected);
        }

        if (flags.HasFlag(AttributeFlags.PointId))
        {
            // The new ID is built from the current one and the numeric prefix of the settings'
            // point ID.
            measData.SetPntId(new GPntId(measData.PntId(), GetSettings().PointId().GetNumPrefix()));
        }

        if (flags.HasFlag(AttributeFlags.Azimuth))
        {
            ConvertAlgomatDataAzimuthValue(measData, GetSettings(), result);
        }

        if (flags.HasFlag(AttributeFlags.OrientationAzimuth))
        {
            ConvertAlgomatDataOriAzimuthValue(measData, GetSettings(), result);
        }

        // Formulas in the value sets are evaluated against this typed item, which is fetched after
        // the edits above.
        GMeasData compMeasData = measData.GetTypedItem();

        // The row fails only when the value conversion fails.
        return ConvertAlgomatDataRlCompValue(measData, GetSettings(), evaluator, compMeasData);
    }

    public override DataObjectResult Process(GDataObject data, DataObjectContext context)
    {
        GMeasData measData = data as GMeasData;

        FormulaEvaluator evaluator = null;

        // Any context that is not a RecordHolder leaves the evaluator null, so every active set
        // with a formula then fails.
        if (context is RecordHolder)
        {
            evaluator = ((RecordHolder)context).GetPayload();
        }

        // Only the Observer path can return Error; a status other than these four changes nothing.
        if (GetStatus() == BuilderMode.Observer)
        {
            if (!ConvertAlgomatInspectorObserverRow(measData, evaluator))
            {
                return DataObjectResult.Error;
            }
        }
        else if (GetStatus() == BuilderMode.Left)
        {
            ConvertAlgomatDataAzimuthValue(measData, GetSettings(), CreateResult(measData));
        }
        else if (GetStatus() == BuilderMode.Right)
        {
            ConvertAlgomatDataOriAzimuthValue(measData, GetSettings(), CreateResult(measData));
        }
        else if (GetStatus() == BuilderMode.OK)
        {
            // The conversion result is not checked here, so this path returns SaveProc even when a
            // formula cannot be evaluated or the Dms check rejects the edit.
            ConvertAlgomatDataRlCompValue(measData, GetSettings(), evaluator, measData.GetTypedItem());
        }

        return DataObjectResult.SaveProc;
    }

    /// <summary>
    /// The class keeps no per-record state, so there is nothing to reset and the settings stay as
    /// they are.
    /// </summary>
    public override void Reset()
    {
    }
}
