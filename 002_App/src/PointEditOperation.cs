/*
 * Edits a point according to the builder mode. In insert mode it copies chosen fields from the
 * held PointInfo state onto the point and evaluates formula labels for coordinates and extra
 * values. The change modes swap, negate or turn the X/Y values, or negate the height.
 * ApplyAttributes drives the insert: it builds the optional exported copy once, then applies the
 * fields selected by flags, then passes each axis through ApplyAxis and each extra-value slot
 * through the same son/sop/soo rules. The state starts as an empty PointInfo until SetState
 * replaces it.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed class PointEditOperation : BuilderOptions
{
    /// <summary>
    /// Starts as a fresh PointInfo, so the insert steps can read it even before SetState is called.
    /// </summary>
    private PointInfo state = new PointInfo();

    public PointEditOperation()
    {
        
    }

    public PointInfo GetState()
    {
        return state;
    }

    public void SetState(PointInfo info)
    {
        state = info;
    }

    /// <summary>
    /// Returns an exported copy of the point only when its code (if one is defined) or the state's
    /// notes contain special characters; otherwise it returns null, and ApplyCode and ApplyNotes receive that
    /// null.
    /// </summary>
    protected TextParser BuildPointHit(GPoint point)
    {
        bool hasSpecialChars = false;
        // Checks the code only when the state has one.
        if (GPntCode.IsDefined(GetState().GetPoint())
            && TextParser.ContainsAnySpecialChar(GetState().GetPoint().GetCode()))
        {
            hasSpecialChars = true;
        }
        // Notes that are empty or whitespace-only are not scanned, so on their own they never make
        // an exported copy.
        if (!string.IsNullOrWhiteSpace(GetState().GetNotes())
            && TextParser.ContainsAnySpecialChar(GetState().GetNotes()))
        {
            hasSpecialChars = true;
        }

        if (hasSpecialChars)
        {
            TextParser parser = new TextParser();
            // The copy is written before any insert edits run, so expanded variables reflect the
            // point's values at the time of the call.
            DataObjectExporter.WritePoint(parser, point, null);
            return parser;
        }
        return null;
    }

    private void ApplyAttributes(GPoint point, RecordHolder holder)
    {
        int index;
        FormulaEvaluator evaluator = null;
        if (holder != null)
        {
            evaluator = holder.GetPayload();
            // Set to None on every call, so the holder only ends with IgnoreLock when a lock flag
            // below actually applies to this point.
            holder.setChangeRefPolicy(GDataSource.StoreOptions.None);
        }
        GPoint item;
        TextParser parser = BuildPointHit(point);
        double value;
        // The dwg check runs before the dwf check, so when both flags are set the point ends up
        // Locked.
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwg))
        {
            if (point.HasAttribute(DataObjectAttributes.Locked))
            {
                point.RemoveAttribute(DataObjectAttributes.Locked);
            }
            if (holder != null)
            {
                // Any change to the lock flag makes the save ignore the lock, on top of the plain policy
                // set above.
                holder.setChangeRefPolicy(GDataSource.StoreOptions.IgnoreLock);
            }
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwf))
        {
            if (!point.HasAttribute(DataObjectAttributes.Locked))
            {
                point.AddAttribute(DataObjectAttributes.Locked);
            }
            if (holder != null)
            {
                holder.setChangeRefPolicy(GDataSource.StoreOptions.IgnoreLock);
            }
        }
        // The Highlighted, Auxiliary and Deactivated pairs follow the same pattern as the lock:
        // when both flags of a pair are set, the add runs second and the attribute ends up
        // present.
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwj)
            && point.HasAttribute(DataObjectAttributes.Highlighted))
        {
            point.RemoveAttribute(DataObjectAttributes.Highlighted);
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwi)
            && !point.HasAttribute(DataObjectAttributes.Highlighted))
        {
            point.AddAttribute(DataObjectAttributes.Highlighted);
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwm)
            && point.HasAttribute(DataObjectAttributes.Auxiliary))
        {
            point.RemoveAttribute(DataObjectAttributes.Auxiliary);
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwl)
            && !point.HasAttribute(DataObjectAttributes.Auxiliary))
        {
            point.AddAttribute(DataObjectAttributes.Auxiliary);
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwo)
            && point.HasAttribute(DataObjectAttributes.Deactivated))
        {
            point.RemoveAttribute(DataObjectAttributes.Deactivated);
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwn)
            && !point.HasAttribute(DataObjectAttributes.Deactivated))
        {
            point.AddAttribute(DataObjectAttributes.Deactivated);
        }
        // ApplyCode and ApplyNotes share the single copy built at the start; when it is null, they
        // write the state's raw text.
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dww))
        {
            ApplyCode(point, GetState(), parser);
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwa))
        {
            ApplyDescription(point, GetState());
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwh))
        {
            ApplyNotes(point, GetState(), parser);
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwp))
        {
            point.SetPntType(GetState().GetPointType());
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwt))
        {
            point.SetOrigin(GetState().GetOrigin());
        }
        // The ordinary precision goes to the active geometry, and the height precision further
        // down goes to the secondary geometry.
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwr))
        {
            point.GetActiveGeometry().SetPrecision(GetState().GetPrecision());
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dws))
        {
            point.SetCadastreNo(GetState().GetCadastreNo());
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwu))
        {
            point.SetZoneNumber(GetState().GetZpmzNo());
        }
        // The point's typed item is the context for every formula evaluated below, for the
        // coordinates as well as the extra values.
        GPntGeometry geometry = point.GetActiveGeometry();
        item = point.GetTypedItem();
        ApplyAttributeSet(geometry, GetState().GetPrimaryAttributes(), evaluator, item);
        // The secondary attribute set is applied only when the source reports it is loaded; in
        // that case startIndex becomes 3.
        int startIndex = 0;
        if (GetSource().IsLoaded())
        {
            ApplyAttributeSet(point.GetSecondaryGeometry(), GetState().GetSecondaryAttributes(), evaluator, item);
            startIndex = 3;
        }
        if (GetState().GetSourceRef().HasFlag(AttributeFlags.dwv))
        {
            // Height precision is written to the secondary geometry even when the source has no secondary coordinates loaded.
            point.GetSecondaryGeometry().SetPrecision(GetState().GetHeightPrecision());
        }
        // Extra values run from startIndex to GPoint.ExtendedInfoCount; when the source has secondary coordinates the first three
        // slots are left out of this loop, since the secondary geometry was already set from its
        // own attribute set.
        for (index = startIndex; index < GPoint.ExtendedInfoCount; index++)
        {
            // Only slots whose valid flag is set are touched. With an empty label, son clears the
            // slot, and any other code leaves it unchanged.
            if (GetState().GetValidFlags()[index])
            {
                if (string.IsNullOrEmpty(GetState().GetLabels()[index]))
                {
                    if (GetState().GetCoordinates()[index] == CategoryCode.son)
                    {
                        point.SetExtendedInfoAt(index, default(double?));
                    }
                }
                else
                {
                    try
                    {
                        // Example with an existing slot value of 2.0 and a label that evaluates to
                        // 1.5: sop gives 3.0 and soo gives 3.5. Both apply only when the point
                        // already has that index, while son writes 1.5 in every case.
                        value = evaluator.EvaluateMeasure(GetState().GetLabels()[index], item);
                        switch (GetState().GetCoordinates()[index])
                        {
                            case CategoryCode.son:
                                point.SetExtendedInfoAt(index, value);
                                break;
                            case CategoryCode.sop:
                                if (point.HasIndex(index))
                                {
                                    point.SetExtendedInfoAt(index, point.GetExtendedInfo(index).GetValue() * value);
                                }
                                break;
                            case CategoryCode.soo:
                                if (point.HasIndex(index))
                                {
                                    point.SetExtendedInfoAt(index, point.GetExtendedInfo(index).GetValue() + value);
                                }
                                break;
                            case CategoryCode.sol:
                                // sol clears the slot only after its label evaluates without
                                // error; a failing label goes to the catch, where sol leaves the
                                // value in place.
                                point.SetExtendedInfoAt(index, default(double?));
                                break;
                        }
                    }
                    catch
                    {
                        // When evaluation fails, only son clears the slot, so no earlier value
                        // stays in a slot that was meant to be replaced; sop and soo keep their
                        // existing value.
                        if (GetState().GetCoordinates()[index] == CategoryCode.son)
                        {
                            point.SetExtendedInfoAt(index, default(double?));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The state's code is written to the point; where the exported copy (parser) is given, the
    /// code's variables are first filled in from the point.
    /// </summary>
    private void ApplyCode(GPoint point, PointInfo state, TextParser parser)
    {
        // When a copy exists but the state's code is undefined, the else branch still passes the
        // state's point to SetPntCode.
        if (parser != null && GPntCode.IsDefined(state.GetPoint()))
        {
            point.SetPntCodeFromString(parser.ExpandVariables(state.GetPoint().GetCode()));
        }
        else
        {
            point.SetPntCode(state.GetPoint());
        }
    }

    /// <summary>
    /// The state's description becomes the point's label.
    /// </summary>
    private void ApplyDescription(GPoint point, PointInfo state)
    {
        point.SetLabel(state.GetDescription());
    }

    /// <summary>
    /// The state's notes are written to the point; where the exported copy (parser) is given, the
    /// notes' variables are first filled in from the point.
    /// </summary>
    private void ApplyNotes(GPoint point, PointInfo state, TextParser parser)
    {
        // Whitespace-only notes skip expansion and are written as they are.
        if (parser != null && !string.IsNullOrWhiteSpace(state.GetNotes()))
        {
            point.SetNote(parser.ExpandVariables(state.GetNotes()));
        }
        else
        {
            point.SetNote(state.GetNotes());
        }
    }

    /// <summary>
    /// The third edit: X and Y are swapped and then both negated (the turn between the surveying
    /// and the mathematical axes).
    /// </summary>
    private void TurnAxes(GPoint point)
    {
        SwapCoordinates(point);
        NegateCoordinates(point);
    }

    /// <summary>
    /// The fourth edit: the height (C) is negated where the point has one.
    /// </summary>
    private void NegateHeight(GPoint point)
    {
        if (point.HasCoordinateC())
        {
            // A height of 12.5 becomes -12.5; a point with no height is left without one.
            point.SetZValue(-(double)point.GetCoordinateC());
        }
    }

    private void SwapCoordinates(GPoint point)
    {
        point.SwapXY();
    }

    private void NegateCoordinates(GPoint point)
    {
        // Each axis is negated only where it has a value, so a missing A or B stays missing; for
        // example, A = 3 and B = -4 become -3 and 4.
        if (point.HasCoordinateA())
        {
            point.SetXValue(-(double)point.GetCoordinateA());
        }
        if (point.HasCoordinateB())
        {
            point.SetYValue(-(double)point.GetCoordinateB());
        }
    }

    /// <summary>
    /// Returns a coordinate for the caller to store rather than changing the given one, and it
    /// always keeps the input's coordinate kind.
    /// </summary>
    private static GCoordinate ApplyAxis(GCoordinate coordinate, AxisSet axis, FormulaEvaluator evaluator, GPoint point)
    {
        GCoordinate result = coordinate;
        // An axis that is not active leaves the coordinate unchanged.
        if (!axis.IsActive())
        {
            return result;
        }
        if (string.IsNullOrEmpty(axis.GetLabel()))
        {
            // An empty label with son rebuilds the coordinate from its kind alone, which mirrors
            // the way son clears an extra-value slot.
            if (axis.GetState() == CategoryCode.son)
            {
                result = new GCoordinate(coordinate.CoordinateKind());
            }
        }
        else
        {
            try
            {
                double value = evaluator.EvaluateMeasure(axis.GetLabel(), point);
                switch (axis.GetState())
                {
                    case CategoryCode.son:
                        result = new GCoordinate(coordinate.CoordinateKind(), value);
                        break;
                    case CategoryCode.sop:
                        // sop and soo act only on a coordinate that has a value: for example, 100
                        // with a label that evaluates to 0.5 gives 50 under sop and 100.5 under
                        // soo. There is no sol case here, so sol leaves the coordinate as it was.
                        if (coordinate.HasValue())
                        {
                            result = new GCoordinate(coordinate.CoordinateKind(), (double)coordinate * value);
                        }
                        break;
                    case CategoryCode.soo:
                        if (coordinate.HasValue())
                        {
                            result = new GCoordinate(coordinate.CoordinateKind(), (double)coordinate + value);
                        }
                        break;
                }
            }
            catch
            {
               
            }
        }
        // A failing evaluation falls through the empty catch and returns the coordinate unchanged,
        // even under son; this differs from the extra-value loop, where son clears the slot.
        return result;
    }

    /// <summary>
    /// Point1, Point2 and Point3 of the set map to coordinates A, B and C in that order, and each
    /// axis is evaluated against the same point; the method always returns true.
    /// </summary>
    private static bool ApplyAttributeSet(GPntGeometry geometry, AttributeSet attributes, FormulaEvaluator evaluator, GPoint point)
    {
        geometry.SetCoordinateA(ApplyAxis(geometry.GetCoordinateA(), attributes.GetPoint1(), evaluator, point));
        geometry.SetCoordinateB(ApplyAxis(geometry.GetCoordinateB(), attributes.GetPoint2(), evaluator, point));
        geometry.SetCoordinateC(ApplyAxis(geometry.GetCoordinateC(), attributes.GetPoint3(), evaluator, point));
        return true;
    }

    /// <summary>
    /// The object is cast with as, and the mode from GetStatus picks exactly one edit; modes not
    /// listed here leave the point untouched.
    /// </summary>
    public override DataObjectResult Process(GDataObject dataObject, DataObjectContext context)
    {
        GPoint point = dataObject as GPoint;
        if (GetStatus() == BuilderOptions.BuilderMode.INSERT)
        {
            // Only insert mode uses the context, and only when it is a RecordHolder does it
            // provide the evaluator and receive the store policy.
            ApplyAttributes(point, context as RecordHolder);
        }
        else if (GetStatus() == BuilderOptions.BuilderMode.CHANGE_P1)
        {
            SwapCoordinates(point);
        }
        else if (GetStatus() == BuilderOptions.BuilderMode.CHANGE_P2)
        {
            NegateCoordinates(point);
        }
        else if (GetStatus() == BuilderOptions.BuilderMode.CHANGE_P3)
        {
            TurnAxes(point);
        }
        else if (GetStatus() == BuilderOptions.BuilderMode.CHANGE_P4)
        {
            NegateHeight(point);
        }
        // dwz is returned for every mode, including modes that made no edit.
        return DataObjectResult.dwz;
    }

    /// <summary>
    /// Nothing is cleared here, so the state set through SetState carries over to later runs.
    /// </summary>
    public override void Reset()
    {
    }
}
