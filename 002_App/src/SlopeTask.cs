/*
 * Computes the azimuth and horizontal distance between two points and, when both points allow it,
 * the height difference, grade, slope distance and slope angle, then writes them to a report.
 * ProcessCore fills Result from Input and calls WriteReport, which reads Result, so Input must be
 * set before processing.
 */
using System;
using System.Runtime.CompilerServices;
using Zalsatra.Core.BaseTypes;

// iki nokta arasındaki eğim hesabı
internal sealed class SlopeTask : DrawingElement
{
    private readonly string title = Messages.Message066();

    public SlopeTask.SlopeInput Input = new SlopeTask.SlopeInput();

    public SlopeTask.SlopeResult Result = new SlopeTask.SlopeResult();

    [SpecialName]
    public override string GetText()
    {
        return this.title;
    }

    protected override bool ProcessCore(KeyBinding2 binding)
    {
        // Height-derived results are cleared first so values from an earlier run never survive a
        // run that computes no heights.
        this.Result.HeightDifference = default(GHeight);
        this.Result.GradePercent = default(GNumericItem);
        this.Result.SlopeDistance = default(GDistance);
        this.Result.SlopeAngle = default(GAngle);
        this.Result.Azimuth = GeometryOps.Bearing(Input.StartPoint, Input.EndPoint, default(CalcOptions));
        this.Result.HorizontalDistance = GeometryOps.Distance(Input.StartPoint, Input.EndPoint);
        // An invalid azimuth or distance stops the task with InvalidGeometry before anything is
        // reported.
        if (!this.Result.Azimuth.IsValid() || !this.Result.HorizontalDistance.IsReady())
        {
            this.SetPhase(DrawingElement.CalcResult.InvalidGeometry);
            return false;
        }
        // Heights are used only when both points report IsFree.
        if (this.Input.StartPoint.IsFree() && this.Input.EndPoint.IsFree())
        {
            // Example: start height 100, end height 102 and horizontal distance 50 give a height
            // difference of 2, grade 2 / 50 * 100 = 4, slope distance √(2500 + 4) ≈ 50.04 and
            // slope angle atan2(2, 50) ≈ 0.04 rad.
            this.Result.HeightDifference = (GHeight)((double)this.Input.EndPoint.GetCoordinateC() - (double)this.Input.StartPoint.GetCoordinateC());
            this.Result.GradePercent = (GNumericItem)((double)this.Result.HeightDifference / (double)this.Result.HorizontalDistance * 100.0);
            this.Result.SlopeDistance = (GDistance)Math.Sqrt(MathUtil.Square((double)this.Result.HorizontalDistance) + MathUtil.Square((double)this.Result.HeightDifference));
            this.Result.SlopeAngle = (GAngle)Math.Atan2((double)this.Result.HeightDifference, (double)this.Result.HorizontalDistance);
        }
        this.WriteReport();
        this.SetPhase(DrawingElement.CalcResult.Done);
        return true;
    }

    // sonuçları rapora yaz
    private bool WriteReport()
    {
        // A new recorder is attached on every report; the point block is written only when the
        // recorder reports a licence.
        this.SetReference(new PointRecorder(this));
        this.GetReference().BeginRecord(this.GetText());
        if (this.GetReference().IsLicensed())
        {
            this.GetReference().WritePointHeader();
            this.GetReference().WriteRecords(ActionMode.Points);
            this.GetReference().WritePointData(this.Input.StartPoint);
            this.GetReference().WritePointData(this.Input.EndPoint);
            this.GetReference().WriteTrailer(ActionMode.Points);
        }
        RowWriter row = new RowWriter(Messages.Message063());
        row.SetArgument(0, this.Result.Azimuth);
        row.SetArgument(1, this.Result.HorizontalDistance);
        // When a height difference exists, the first row's text is replaced and the height
        // difference becomes its third argument.
        if (this.Result.HeightDifference.IsReady())
        {
            row.ClearValue();
            row.AppendText(Messages.Message064());
            row.SetArgument(2, this.Result.HeightDifference);
        }
        this.GetReference().WriteFromSource(row);
        // The second row, with slope angle, slope distance and grade, is written only in that
        // case.
        if (this.Result.HeightDifference.IsReady())
        {
            row.SetValue(Messages.Message065());
            row.SetArgument(0, this.Result.SlopeAngle);
            row.SetArgument(1, this.Result.SlopeDistance);
            row.SetArgument(2, this.Result.GradePercent, 3);
            this.GetReference().WriteFromSource(row);
        }
        return true;
    }

    public sealed class SlopeResult
    {
        public GAngle Azimuth;

        public GDistance HorizontalDistance;

        public GDistance SlopeDistance;

        public GHeight HeightDifference;

        public GNumericItem GradePercent;

        public GAngle SlopeAngle;
    }

    public sealed class SlopeInput
    {
        public GPoint StartPoint = new GPoint(default(GDataObject.CreationOptions));

        public GPoint EndPoint = new GPoint(default(GDataObject.CreationOptions));
    }
}
