/*
 * Runs one plane calculation from the user's Processing action and writes a report of it.
 * ProcessCore clears previous per-point values, requires at least three visible points and chooses
 * a fit from Settings.Method. On success it runs distances, shift, projection and extremes in that
 * order before printing. Each step consumes what the previous one wrote: the shift needs
 * distances, and in-plane output and extremes use shifted distances. Failures set an error phase
 * and show a message mapped from the FitStatus. PrintReport and PrintEquation write through a
 * PointRecorder created per report.
 */
using Zalsatra.Core.BaseTypes;
using System;

/// <summary>
/// Tool to perform a calculation of a plane.
/// </summary>
internal sealed partial class PlaneFitter : ModelBase
{
    /// <summary>
    /// Parameters of the calculation.
    /// </summary>
    internal FitSettings Settings = new FitSettings();

    /// <summary>
    /// Result of the last calculation.
    /// </summary>
    internal ResultHolder Results = new ResultHolder();

    /// <summary>
    /// Constructor.
    /// </summary>
    public PlaneFitter()
    {
    }

    /// <summary>
    /// Clears the calculated values of all points.
    /// </summary>
    protected override void OnReset()
    {
        // Every entry loses its distance and gets an empty output point. Results.Result is
        // replaced with a blank FitResult whose plane is not valid.
        foreach (PointDistanceItem item in entries.GetItems())
        {
            item.SetDistance(default(GDistance));
            item.SetPoint2(new GPoint(GDataObject.CreationOptions.None));
            Results.Result = new FitResult();
        }
    }

    /// <summary>
    /// The user has pressed the Processing button.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 key)
    {
        // Check that at least 3 points are selected.
        int selectedPointCount = 0;
        // Clearing output points and distances before counting means a rejected or failed run
        // leaves no values from an earlier calculation.
        for (int index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            item.SetPoint2(null);
            item.SetDistance(default(GDistance));

            if (item.AllVisible)
            {
                selectedPointCount++;
            }
        }

        // Three visible points is the minimum for a plane. Fewer sets NumberOfPointsInvalid and
        // shows the NotEnoughPoints message.
        if (selectedPointCount < 3)
        {
            SetPhase(CalcResult.NumberOfPointsInvalid);
            ShowStatus(FitStatus.NotEnoughPoints);
            return false;
        }

        // Calculate desired result.
        FitStatus status;
        // Horizontal and Vertical have dedicated fits. Standard, Weighted, Robust and any other
        // method all use FitGeneral.
        if (Settings.Method == FitMethod.Horizontal)
        {
            status = FitHorizontal(out Results.Result);
        }
        else if (Settings.Method == FitMethod.Vertical)
        {
            status = FitVertical(out Results.Result);
        }
        else
        {
            status = FitGeneral(out Results.Result);
        }

        // DegeneratePlane counts as a failure here even though FitGeneral filled Results.Result.
        // In that case the plane's IsValid is not set by this method.
        if (status == FitStatus.Success)
        {
            // IsValid and the settings are copied into the result before printing. PrintReport
            // checks IsValid and reads Projection and Title from the result.
            Results.Result.Plane.IsValid = true;
            Results.Result.Method = Settings.Method;
            Results.Result.Projection = Settings.Projection;
            Results.Result.Shift = Settings.Shift;
            Results.Result.Title = Settings.Title;

            // Recalculate points.
            ProjectDistances(Results.Result.Plane);
            // The order matters. ApplyShift needs the distances just computed, and
            // ApplyProjection's InPlaneWithDistance mode writes the shifted distance as Z.
            ApplyShift();
            ApplyProjection(Results.Result.Plane);
            SetPhase(CalcResult.Success);

            // Calculate extremum values and print the result in Protocol.
            FindExtremes(Results.Result);
            // FindExtremes must run first, because the report marks extreme rows by the stored
            // indexes.
            PrintReport(Results.Result);
        }
        else
        {
            // Any non-success status, DegeneratePlane included, reports CalculationError as the
            // phase, while the message still depends on the specific status.
            SetPhase(CalcResult.CalculationError);
            ShowStatus(status);
        }

        return status == FitStatus.Success;
    }

    /// <summary>
    /// Shows the message belonging to the result of a calculation.
    /// </summary>
    private void ShowStatus(FitStatus status)
    {
        string message = null;
        // Success and any unlisted status leave message null, so nothing is shown for them.
        switch (status)
        {
            case FitStatus.NotEnoughPoints:
                message = LocalizedStrings.ResourceString037();
                break;
            case FitStatus.NoSolution:
                message = LocalizedStrings.ResourceString035();
                break;
            case FitStatus.CalculationError:
                message = LocalizedStrings.ResourceString032();
                break;
            case FitStatus.DegeneratePlane:
                message = LocalizedStrings.ResourceString036();
                break;
            case FitStatus.InvalidInput:
                message = LocalizedStrings.ResourceString034();
                break;
        }

        if (message != null)
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, message, null, null, MessageOptions.None);
        }
    }

    /// <summary>
    /// Print the equation of the plane.
    /// </summary>
    private void PrintEquation(PlaneEquation plane)
    {
        // Nothing is printed for an invalid plane. The coefficients use looked-up format strings,
        // with a separate one for the offset.
        if (plane.IsValid)
        {
            GetReference().AppendText(Messages.Message028(), ActionMode.Header);
            GetReference().WriteRaw(Messages.Message026(), ActionMode.Normal);
            GetReference().WriteBlankLines(1);
            GetReference().WriteRaw(string.Format(Messages.Message027(), new object[]
            {
                plane.NormalX.ToString(CacheDecoder.LookupString(1405699444)),
                plane.NormalY.ToString(CacheDecoder.LookupString(1405699444)),
                plane.NormalZ.ToString(CacheDecoder.LookupString(1405699444)),
                plane.Offset.ToString(CacheDecoder.LookupString(1405699406))
            }), ActionMode.Normal);
            GetReference().WriteBlankLines(1);
        }
    }

    /// <summary>
    /// Print the result.
    /// </summary>
    private void PrintReport(FitResult result)
    {
        // A new recorder is set for each report. PrintEquation and the rest of this method write
        // through GetReference, so this must come first.
        SetReference(new PointRecorder(this));
        GetReference().BeginRecord(Messages.Message024());

        if (!string.IsNullOrWhiteSpace(result.Title))
        {
            GetReference().WriteRaw(Messages.Message031() + result.Title, ActionMode.Comment);
        }

        // Input points.
        if (AppHost.GetUserSettings().GetReportSettings().PrintInputPoints)
        {
            GetReference().WriteRaw(Messages.Message025(), ActionMode.Header);
            GetReference().TryWriteRow((ColumnDescriptor)Messages.Message029(), null);
            GetReference().SetFieldKind(ColumnId.Definition, ColumnKind.Text, null);
            GetReference().SetFieldOrder(ColumnId.Definition, 1, null);
            GetReference().SetFieldKind(ColumnId.PntId, ColumnKind.PntId, null);
            GetReference().SetFieldKind(ColumnId.CoordX, ColumnKind.Coord_X, null);
            GetReference().SetFieldKind(ColumnId.CoordY, ColumnKind.Coord_Y, null);
            GetReference().SetFieldKind(ColumnId.CoordZ, ColumnKind.Coord_Z, null);
            GetReference().SetFieldKind(ColumnId.Distance, ColumnKind.Distance, null);
            GetReference().WriteRecords(ActionMode.Header);

            // The input table lists every entry from its input point. Visible rows get a marker
            // text, and distances appear only when the plane is valid.
            for (int index = 0; index < entries.GetCount(); index++)
            {
                PointDistanceItem item = entries.GetItem(index);
                GetReference().AddMeasurement(item.Point(), SurveyTable.UpdateMode.None);

                if (item.AllVisible)
                {
                    GetReference().SetValue(ColumnId.Definition, CacheDecoder.LookupString(1405699399));
                }

                if (result.Plane.IsValid)
                {
                    GetReference().SetValue((int)ColumnId.Distance, item.GetDistance());
                }

                GetReference().FlushRecords(null);
            }

            GetReference().WriteTrailer(ActionMode.Header);
            GetReference().WriteBlankLines(1);
        }

        // Without a valid plane the report ends after the input points.
        if (!result.Plane.IsValid)
        {
            return;
        }

        // ProcessCore passes Results.Result as result, so here the field and the parameter refer
        // to the same object.
        PrintEquation(Results.Result.Plane);

        // Output points.
        int activeCount;
        string heading;
        // Perpendicular and the two in-plane modes have their own headings. All other projection
        // modes share a default heading.
        if (result.Projection == ProjectionMode.Perpendicular)
        {
            heading = Messages.Message040();
        }
        else if (result.Projection == ProjectionMode.InPlaneWithDistance)
        {
            heading = Messages.Message041();
        }
        else if (result.Projection == ProjectionMode.InPlane)
        {
            heading = Messages.Message042();
        }
        else
        {
            heading = Messages.Message039();
        }

        GetReference().WriteRaw(heading, ActionMode.Header);
        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message029(), null);
        GetReference().SetFieldKind(ColumnId.Definition, ColumnKind.Text, null);
        GetReference().SetFieldOrder(ColumnId.Definition, 1, null);
        GetReference().SetFieldKind(ColumnId.PntId, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ColumnId.CoordX, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(ColumnId.CoordY, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(ColumnId.CoordZ, ColumnKind.Coord_Z, null);
        GetReference().SetFieldKind(ColumnId.Distance, ColumnKind.Distance, null);
        GetReference().SetFieldKind(ColumnId.Comments, ColumnKind.Text, null);
        GetReference().SetFieldOrder(ColumnId.Comments, -5, null);
        GetReference().WriteRecords(ActionMode.Header);

        activeCount = 0;
        // The output table uses GetPoint, which holds the projected coordinates written by
        // ApplyProjection, rather than the input point.
        for (int index = 0; index < entries.GetCount(); index++)
        {
            PointDistanceItem item = entries.GetItem(index);
            if (item.AllVisible)
            {
                activeCount++;
            }

            GetReference().AddMeasurement(item.GetPoint(), SurveyTable.UpdateMode.None);

            if (item.AllVisible)
            {
                GetReference().SetValue(ColumnId.Definition, CacheDecoder.LookupString(1405699399));
            }

            if (result.Plane.IsValid)
            {
                GetReference().SetValue(ColumnId.Distance, item.GetDistance());
            }

            // Markers are concatenated, so one row can carry several. A single visible point, for
            // example, is both InMinimum and InMaximum.
            string comment = string.Empty;
            if (index == result.InMinimum.Index)
            {
                comment += CacheDecoder.LookupString(1405699423);
            }
            if (index == result.InMaximum.Index)
            {
                comment += CacheDecoder.LookupString(1405699409);
            }
            if (index == result.OutMinimum.Index)
            {
                comment += CacheDecoder.LookupString(1405699243);
            }
            if (index == result.OutMaximum.Index)
            {
                comment += CacheDecoder.LookupString(1405699261);
            }

            GetReference().SetValue(ColumnId.Comments, comment);
            GetReference().FlushRecords(null);
        }

        GetReference().WriteTrailer(ActionMode.Header);
        GetReference().WriteRaw(Messages.Message030(), ActionMode.Normal);

        // Extremum values.
        if (Results.Result.InMinimum.HasValue())
        {
            // Each extreme line is printed only if FindExtremes found a value. Hidden-point lines
            // therefore appear only when some point is excluded.
            GetReference().WriteRaw(string.Format(Messages.Message033(), GetReference().GetTranslator().Format(Results.Result.InMinimum.Value)), ActionMode.Normal);
        }
        if (Results.Result.InMaximum.HasValue())
        {
            GetReference().WriteRaw(string.Format(Messages.Message032(), GetReference().GetTranslator().Format(Results.Result.InMaximum.Value)), ActionMode.Normal);
        }
        if (Results.Result.OutMinimum.HasValue())
        {
            GetReference().WriteRaw(string.Format(Messages.Message035(), GetReference().GetTranslator().Format(Results.Result.OutMinimum.Value)), ActionMode.Normal);
        }
        if (Results.Result.OutMaximum.HasValue())
        {
            GetReference().WriteRaw(string.Format(Messages.Message034(), GetReference().GetTranslator().Format(Results.Result.OutMaximum.Value)), ActionMode.Normal);
        }

        GetReference().WriteBlankLines(1);

        // Point counts.
        TextTable table = new TextTable();
        table.AddEntry(Messages.Message038(), entries.GetCount());
        // The total is always listed. Used and unused counts are added only when some point is
        // excluded, with unused equal to total minus activeCount.
        if (activeCount != entries.GetCount())
        {
            table.AddEntry(Messages.Message036(), activeCount);
            table.AddEntry(Messages.Message037(), entries.GetCount() - activeCount);
        }

        GetReference().ApplyLayout(table, FormatOptions.None);
        GetReference().WriteBlankLines(1);
    }
}
