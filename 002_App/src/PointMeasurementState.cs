/// <summary>
/// Collects the face 1 and face 2 readings of one point and derives a combined reading from them.
/// AddMeasurement fills one slot per face and fixes the point id. ComputeAdjustments then copies
/// the face 1 reading into the first result slot, corrects it by half the face differences where
/// both faces allow, and classifies those halves through RegionClassifier. The Auto queries default
/// to what the stored readings permit unless an override is set. The other result slots,
/// adjustmentB and the E/F and B-suffixed values are only held and exposed through accessors here.
/// </summary>
public sealed class PointMeasurementState
{
    /// <summary>
    /// Set from the first reading passed to AddMeasurement; later readings must carry the same id.
    /// </summary>
    private Zalsatra.Core.BaseTypes.GPntId pointId;
    private bool isFlagged = false;
    /// <summary>
    /// Face 1 slot; AddMeasurement accepts a single reading into it and rejects further face 1
    /// readings.
    /// </summary>
    private readonly MeasurementSlot facePoints1 = new MeasurementSlot();
    /// <summary>
    /// Face 2 slot, filled under the same one-reading rule as face 1.
    /// </summary>
    private readonly MeasurementSlot facePoints2 = new MeasurementSlot();
    /// <summary>
    /// Receives the combined reading built by ComputeAdjustments.
    /// </summary>
    private readonly MeasurementSlot resultPoints1 = new MeasurementSlot();
    private readonly MeasurementSlot resultPoints2 = new MeasurementSlot();
    private readonly MeasurementSlot resultPoints3 = new MeasurementSlot();
    /// <summary>
    /// Half the signed excess of the horizontal face difference over π.
    /// </summary>
    private Zalsatra.Core.BaseTypes.GAngle angleA;
    /// <summary>
    /// angleA minus the correction of the DistanceStats tolerance set.
    /// </summary>
    private Zalsatra.Core.BaseTypes.GAngle angleB;
    /// <summary>
    /// Half of (2π − V2 − V1) for the zenith angles, signed.
    /// </summary>
    private Zalsatra.Core.BaseTypes.GAngle angleC;
    /// <summary>
    /// angleC minus the correction of the AngleStats tolerance set.
    /// </summary>
    private Zalsatra.Core.BaseTypes.GAngle angleD;
    /// <summary>
    /// Half of face 2 minus face 1 slope distance.
    /// </summary>
    private Zalsatra.Core.BaseTypes.GDistance distanceA;
    /// <summary>
    /// Half of face 2 minus face 1 height difference.
    /// </summary>
    private Zalsatra.Core.BaseTypes.GHeight heightA;
    /// <summary>
    /// Receives the four classifications from ComputeAdjustments as groups A to D.
    /// </summary>
    private GroupState adjustmentA = new GroupState();
    private GroupState adjustmentB = new GroupState();
    private Zalsatra.Core.BaseTypes.GAngle angleE;
    private Zalsatra.Core.BaseTypes.GAngle angleF;
    private Zalsatra.Core.BaseTypes.GDistance distanceB;
    private Zalsatra.Core.BaseTypes.GHeight heightB;
    /// <summary>
    /// Explicit overrides for the Auto queries; null means the value is derived from the stored
    /// readings.
    /// </summary>
    private bool? face1Auto;
    private bool? face2Auto;
    private bool? resultAuto;

    public PointMeasurementState()
    {
    }

    public Zalsatra.Core.BaseTypes.GPntId GetPointId()
    {
        return (this.pointId);
    }

    public void SetPointId(Zalsatra.Core.BaseTypes.GPntId value)
    {
        this.pointId = value;
    }

    public bool GetIsFlagged()
    {
        return (this.isFlagged);
    }

    public void SetIsFlagged(bool value)
    {
        this.isFlagged = value;
    }

    public MeasurementSlot GetFacePoints1()
    {
        return (this.facePoints1);
    }

    public MeasurementSlot GetFacePoints2()
    {
        return (this.facePoints2);
    }

    public MeasurementSlot GetResultPoints1()
    {
        return (this.resultPoints1);
    }

    public MeasurementSlot GetResultPoints2()
    {
        return (this.resultPoints2);
    }

    public MeasurementSlot GetResultPoints3()
    {
        return (this.resultPoints3);
    }

    public Zalsatra.Core.BaseTypes.GAngle GetAngleA()
    {
        return (this.angleA);
    }

    public void SetAngleA(Zalsatra.Core.BaseTypes.GAngle value)
    {
        this.angleA = value;
    }

    public Zalsatra.Core.BaseTypes.GAngle GetAngleB()
    {
        return (this.angleB);
    }

    public void SetAngleB(Zalsatra.Core.BaseTypes.GAngle value)
    {
        this.angleB = value;
    }

    public Zalsatra.Core.BaseTypes.GAngle GetAngleC()
    {
        return (this.angleC);
    }

    public void SetAngleC(Zalsatra.Core.BaseTypes.GAngle value)
    {
        this.angleC = value;
    }

    public Zalsatra.Core.BaseTypes.GAngle GetAngleD()
    {
        return (this.angleD);
    }

    public void SetAngleD(Zalsatra.Core.BaseTypes.GAngle value)
    {
        this.angleD = value;
    }

    public Zalsatra.Core.BaseTypes.GDistance GetDistanceA()
    {
        return (this.distanceA);
    }

    public void SetDistanceA(Zalsatra.Core.BaseTypes.GDistance value)
    {
        this.distanceA = value;
    }

    public Zalsatra.Core.BaseTypes.GHeight GetHeightA()
    {
        return (this.heightA);
    }

    public void SetHeightA(Zalsatra.Core.BaseTypes.GHeight value)
    {
        this.heightA = value;
    }

    public GroupState GetAdjustmentA()
    {
        return (this.adjustmentA);
    }

    public void SetAdjustmentA(GroupState value)
    {
        this.adjustmentA = value;
    }

    public GroupState GetAdjustmentB()
    {
        return (this.adjustmentB);
    }

    public void SetAdjustmentB(GroupState value)
    {
        this.adjustmentB = value;
    }

    public Zalsatra.Core.BaseTypes.GAngle GetAngleE()
    {
        return (this.angleE);
    }

    public void SetAngleE(Zalsatra.Core.BaseTypes.GAngle value)
    {
        this.angleE = value;
    }

    public Zalsatra.Core.BaseTypes.GAngle GetAngleF()
    {
        return (this.angleF);
    }

    public void SetAngleF(Zalsatra.Core.BaseTypes.GAngle value)
    {
        this.angleF = value;
    }

    public Zalsatra.Core.BaseTypes.GDistance GetDistanceB()
    {
        return (this.distanceB);
    }

    public void SetDistanceB(Zalsatra.Core.BaseTypes.GDistance value)
    {
        this.distanceB = value;
    }

    public Zalsatra.Core.BaseTypes.GHeight GetHeightB()
    {
        return (this.heightB);
    }

    public void SetHeightB(Zalsatra.Core.BaseTypes.GHeight value)
    {
        this.heightB = value;
    }

    /// <summary>
    /// True only when both face slots hold a reading.
    /// </summary>
    public bool IsFace1And2Known()
    {
        if (this.GetFacePoints1().HasMeasurement())
        {
            return (this.GetFacePoints2().HasMeasurement());
        }
        return false;
    }

    public bool IsFaceKnown()
    {
        return (this.IsFace1And2Known());
    }

    /// <summary>
    /// Without an override, falls back to IsFace1And2Known.
    /// </summary>
    public bool IsFace1Auto()
    {
        if ((this.face1Auto != null))
        {
            return (this.face1Auto.Value);
        }
        return (this.IsFace1And2Known());
    }

    public void SetIsFace1Auto(bool value)
    {
        this.face1Auto = (value);
    }

    /// <summary>
    /// True only when both face readings carry a zenith angle; this is the default for IsFace2Auto.
    /// </summary>
    public bool IsFace2Known()
    {
        if (this.GetFacePoints1().HasZenithAngle())
        {
            return (this.GetFacePoints2().HasZenithAngle());
        }
        return false;
    }

    public bool IsFace2Auto()
    {
        if ((this.face2Auto != null))
        {
            return (this.face2Auto.Value);
        }
        return (this.IsFace2Known());
    }

    public void SetIsFace2Auto(bool value)
    {
        this.face2Auto = (value);
    }

    /// <summary>
    /// Without an override, true when either the horizontal or the zenith correction would run.
    /// </summary>
    public bool IsResultAuto()
    {
        if ((this.resultAuto != null))
        {
            return (this.resultAuto.Value);
        }
        return (this.IsFace1Auto() || this.IsFace2Auto());
    }

    public void SetIsResultAuto(bool value)
    {
        this.resultAuto = (value);
    }

    public bool HasAngleMeasurement()
    {
        if (this.GetFacePoints1().GetMeasurement().HasHorizontalAngle())
        {
            return (true);
        }
        return (this.GetFacePoints2().GetMeasurement().HasHorizontalAngle());
    }

    /// <summary>
    /// Any face value other than Face1 or Face2 is logged and reported as unknown.
    /// </summary>
    public bool IsFaceKnownFor(Zalsatra.Core.BaseTypes.GMeasData.FaceOrientation face)
    {
        switch (face)
        {
            case Zalsatra.Core.BaseTypes.GMeasData.FaceOrientation.Face1:
            {
                return (this.GetFacePoints1().HasMeasurement());
            }
            case Zalsatra.Core.BaseTypes.GMeasData.FaceOrientation.Face2:
            {
                return (this.GetFacePoints2().HasMeasurement());
            }
            default:
            {
                Logger.Log(CacheDecoder.LookupString(1405768996), face, null, Logger.LogOptions.None);
                return (false);
            }
        }
    }

    /// <summary>
    /// Once an id is set, readings for another point id are rejected. The id is stored before the
    /// face is examined, so on the first call even a reading with an invalid face fixes the id. A
    /// second reading for an occupied face is logged and rejected, and the first one is kept.
    /// </summary>
    public bool AddMeasurement(Zalsatra.Core.BaseTypes.GMeasData measurement, PointRecorder recorder)
    {
        if (((IKeyedItem)this.GetPointId() != null && (IKeyedItem)this.GetPointId() != measurement.PntId()))
        {
            Logger.Log(CacheDecoder.LookupString(1405768988), measurement.PntId(), null, Logger.LogOptions.None);
            return (false);
        }
        this.SetPointId(measurement.PntId());
        switch (measurement.GetFace())
        {
            case Zalsatra.Core.BaseTypes.GMeasData.FaceOrientation.Face1:
            {
                if (this.GetFacePoints1().HasMeasurement())
                {
                    Logger.Log(CacheDecoder.LookupString(1405769072), measurement.PntId(), null, Logger.LogOptions.None);
                    return (false);
                }
                this.GetFacePoints1().SetMeasurement(measurement);
                return true;
            }
            case Zalsatra.Core.BaseTypes.GMeasData.FaceOrientation.Face2:
            {
                if (this.GetFacePoints2().HasMeasurement())
                {
                    Logger.Log(CacheDecoder.LookupString(1405768885), measurement.PntId(), null, Logger.LogOptions.None);
                    return (false);
                }
                this.GetFacePoints2().SetMeasurement(measurement);
                return true;
            }
            default:
            {
                MeasurementGrouper.LogPointInfo(recorder, this.GetPointId(), ResourceStrings8.GetInvalidFaceText());
                return (false);
            }
        }
    }

    public void ComputeAdjustments(DrawContext context)
    {
        // The result starts as a copy of the face 1 reading; each block below overwrites only the
        // parts it can derive.
        this.GetResultPoints1().SetMeasurement(this.GetFacePoints1().GetMeasurement().GetTypedItem());
        StoreSet stores = context.GetStoreSet();
        if (this.IsFace1Auto())
        {
            // Example: H1 of 0.5000 and H2 of π + 0.5002 give an excess of 0.0002. That makes
            // angleA 0.0001 and the result angle 0.5001.
            this.SetAngleA((Zalsatra.Core.BaseTypes.GAngle)(0.5 * (double)((this.GetFacePoints2().GetMeasurement().GetHorizontalAngle() - this.GetFacePoints1().GetMeasurement().GetHorizontalAngle()) - (Zalsatra.Core.BaseTypes.GAngle)3.141592653589793).SignedValue()));
            this.SetAngleB((Zalsatra.Core.BaseTypes.GAngle)((double)this.GetAngleA() - (double)context.GetToleranceSettings().DistanceStats().GetCorrection()));
            this.GetResultPoints1().GetMeasurement().SetHorizontalAngle(((this.GetFacePoints1().GetMeasurement().GetHorizontalAngle() + this.GetAngleA()).Normalized()));
            // Classifies angleA and angleB with the first store and the DistanceStats tolerance
            // set.
            this.GetAdjustmentA().SetGroupA(RegionClassifier.Classify((double)this.GetAngleA(), (double)this.GetAngleB(), stores.GetFirstStore(), context.GetToleranceSettings().DistanceStats()));
        }
        if (this.IsFace2Auto())
        {
            // Example: V1 of 1.5700 and V2 of 2π − 1.5704 give 0.0004. That makes angleC 0.0002
            // and the result zenith 1.5702.
            this.SetAngleC((Zalsatra.Core.BaseTypes.GAngle)(0.5 * (double)(((Zalsatra.Core.BaseTypes.GAngle)6.283185307179586 - this.GetFacePoints2().GetMeasurement().GetZenithAngle()) - this.GetFacePoints1().GetMeasurement().GetZenithAngle()).SignedValue()));
            this.SetAngleD((Zalsatra.Core.BaseTypes.GAngle)((double)this.GetAngleC() - (double)context.GetToleranceSettings().AngleStats().GetCorrection()));
            this.GetResultPoints1().GetMeasurement().SetZenithAngle(((this.GetFacePoints1().GetMeasurement().GetZenithAngle() + this.GetAngleC()).Normalized()));
            this.GetAdjustmentA().SetGroupB(RegionClassifier.Classify((double)this.GetAngleC(), (double)this.GetAngleD(), stores.GetSecondStore(), context.GetToleranceSettings().AngleStats()));
        }
        // With both slope distances the result is their mean, computed as D1 plus half the
        // difference. Example: D1 of 100.004 and D2 of 100.000 give distanceA −0.002 and a result
        // of 100.002. The same half difference is passed twice to the classifier.
        if (((this.GetFacePoints1().GetMeasurement().HasSlopeDistance && this.GetFacePoints2().GetMeasurement().HasSlopeDistance)))
        {
            this.SetDistanceA((Zalsatra.Core.BaseTypes.GDistance)(0.5 * (double)(this.GetFacePoints2().GetMeasurement().GetSlopeDistance() - this.GetFacePoints1().GetMeasurement().GetSlopeDistance())));
            this.GetResultPoints1().GetMeasurement().SetSlopeDistance(this.GetFacePoints1().GetMeasurement().GetSlopeDistance() + this.GetDistanceA());
            this.GetAdjustmentA().SetGroupC(RegionClassifier.Classify((double)this.GetDistanceA(), (double)this.GetDistanceA(), stores.GetThirdStore(), context.GetToleranceSettings().DistanceAccuracy()));
        }
        else
        {
            // With only one face measured, that distance is copied unchanged; with neither, the
            // result keeps whatever the face 1 copy held.
            if (this.GetFacePoints1().GetMeasurement().HasSlopeDistance)
            {
                this.GetResultPoints1().GetMeasurement().SetSlopeDistance(this.GetFacePoints1().GetMeasurement().GetSlopeDistance());
            }
            else
            {
                if (this.GetFacePoints2().GetMeasurement().HasSlopeDistance)
                {
                    this.GetResultPoints1().GetMeasurement().SetSlopeDistance(this.GetFacePoints2().GetMeasurement().GetSlopeDistance());
                }
            }
        }
        // Height differences follow the same mean-and-fallback pattern as the slope distances and
        // are classified with the fourth store.
        if (((this.GetFacePoints1().GetMeasurement().HasHeightDifference() && this.GetFacePoints2().GetMeasurement().HasHeightDifference())))
        {
            this.SetHeightA((Zalsatra.Core.BaseTypes.GHeight)(0.5 * (double)(this.GetFacePoints2().GetMeasurement().GetHeightDifference() - this.GetFacePoints1().GetMeasurement().GetHeightDifference())));
            this.GetResultPoints1().GetMeasurement().SetHeightDifference(this.GetFacePoints1().GetMeasurement().GetHeightDifference() + this.GetHeightA());
            this.GetAdjustmentA().SetGroupD(RegionClassifier.Classify((double)this.GetHeightA(), (double)this.GetHeightA(), stores.GetFourthStore(), context.GetToleranceSettings().AngleAccuracy()));
        }
        else
        {
            if (this.GetFacePoints1().GetMeasurement().HasHeightDifference())
            {
                this.GetResultPoints1().GetMeasurement().SetHeightDifference(this.GetFacePoints1().GetMeasurement().GetHeightDifference());
            }
            else
            {
                if (this.GetFacePoints2().GetMeasurement().HasHeightDifference())
                {
                    this.GetResultPoints1().GetMeasurement().SetHeightDifference(this.GetFacePoints2().GetMeasurement().GetHeightDifference());
                }
            }
        }
    }

    /// <summary>
    /// Starts with the formatted point id, or '-' when it is undefined. Each present face reading
    /// is then appended, wrapped in fixed looked-up strings.
    /// </summary>
    public string GetDescription()
    {
        global::System.Text.StringBuilder text = new global::System.Text.StringBuilder();
        if (Zalsatra.Core.BaseTypes.GPntId.IsDefined(this.GetPointId()))
        {
            text.Append(GeometryFactory.GetPointIdFormatter().Format(this.GetPointId(), ValueFormatter.FormatOptions.EV_DIST));
        }
        else
        {
            text.Append('-');
        }
        if (this.GetFacePoints1().HasMeasurement())
        {
            text.Append(CacheDecoder.LookupString(1405768955) + this.GetFacePoints1().GetReadingText() + CacheDecoder.LookupString(1405707080));
        }
        if (this.GetFacePoints2().HasMeasurement())
        {
            text.Append(CacheDecoder.LookupString(1405768911) + this.GetFacePoints2().GetReadingText() + CacheDecoder.LookupString(1405707080));
        }
        return (text.ToString());
    }
}
