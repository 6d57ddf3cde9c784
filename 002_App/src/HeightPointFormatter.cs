/*
 * Turns points into prompt text in one of two layouts, chosen by which of two static binding ids
 * the view context carries. GetMessage lazily builds one FilterBuilder that every instance shares.
 * It holds two delimited UTF-8 coordinate descriptors, each tied to one of those ids. IsValid must
 * run before points are processed: it resets the formatting rule and, through CheckElevations,
 * sets the substitute elevation that DescriptionPoint gives to points without a Z value.
 * TryValidate then returns a fixed prompt for the Begin stages and one formatted line per point in
 * the Processing stage.
 */
using System;
using System.Text;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.BaseTypes;

internal sealed class HeightPointFormatter : TextFormatBase, IPointValidator
{
    public HeightPointFormatter()
       : base() { }

    /// <summary>
    /// Substitute height for points without Z. Only CheckElevations sets it, and only when at least
    /// one record lacks Z; DescriptionPoint reads it.
    /// </summary>
    private GHeight _Elevation;
    /// <summary>
    /// Binding of the first descriptor. DescriptionPoint and TryValidate compare the context's
    /// binding with this id to choose the first layout, and any other binding gets the second.
    /// </summary>
    static private readonly UniqueId mx_BackgroundReadBiddingDataTmp = new UniqueId();
    static private readonly UniqueId mx_BackgroundReadBiddingData = new UniqueId();

    static private FilterBuilder mv_PromptTypeInfoObject;

    /// <summary>
    /// Method to return object containing information about the command
    /// </summary>
    public FilterBuilder GetMessage()
    {
        if (mv_PromptTypeInfoObject == null)
        {
            // Create and configure a new instance of the FilterBuilder class
            mv_PromptTypeInfoObject = new FilterBuilder();
            mv_PromptTypeInfoObject.SetOwner(ExportService.ExportGranularity.PerObject);
            // Create and configure a new instance of the BindingDescriptor class
            FilterBuilder t_PromptType = mv_PromptTypeInfoObject;
            BindingDescriptor t_XmlData = new BindingDescriptor();
            t_XmlData.SetContentsType(GDataSource.DataContentsTypes.Coords);
            t_XmlData.SetStyle(FieldDescriptor.ColumnStyle.Delimited);
            t_XmlData.SetSource(FileCategory.Coordinates);
            t_XmlData.SetEncoding(Encoding.UTF8);
            t_XmlData.SetKind(PluginLoader.LoadMode.Ignore);
            t_XmlData.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405718992) });
            t_XmlData.SetPrefix(ResourceStrings.ResourceText029());
            t_XmlData.SetBinding(mx_BackgroundReadBiddingDataTmp);
            t_XmlData.SetContent(CacheDecoder.LookupString(1405718827));
            // The two descriptors differ only in extension, prompt text, binding, content name and
            // index (7010 here, 7020 for the second).
            t_XmlData.SetIndex(7010);
            t_XmlData.SetMode(Marker.ExportFormat.Ignore);
            t_PromptType.AddFilter(t_XmlData);
            BindingDescriptor t_XmlData2 = new BindingDescriptor();
            t_XmlData2.SetContentsType(GDataSource.DataContentsTypes.Coords);
            t_XmlData2.SetStyle(FieldDescriptor.ColumnStyle.Delimited);
            t_XmlData2.SetSource(FileCategory.Coordinates);
            t_XmlData2.SetEncoding(Encoding.UTF8);
            t_XmlData2.SetKind(PluginLoader.LoadMode.Ignore);
            t_XmlData2.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405718837) });
            t_XmlData2.SetPrefix(ResourceStrings.ResourceText030());
            t_XmlData2.SetBinding(mx_BackgroundReadBiddingData);
            t_XmlData2.SetContent(CacheDecoder.LookupString(1405718792));
            t_XmlData2.SetIndex(7020);
            t_XmlData2.SetMode(Marker.ExportFormat.Ignore);
            t_PromptType.AddFilter(t_XmlData2);
        }
        return mv_PromptTypeInfoObject;
    }

    /// <summary>
    /// Checks whether all points have an elevation and asks for using a substitute elevation.
    /// </summary>
    private bool CheckElevations(ViewContext p_MenuData)
    {
        GDataSourceCursor t_DataSourceCursor = new(p_MenuData.GetDataSource(), GDataSourceCursor.eOptions.eOptions_none, null);

        // When the layout container has the Selected bit set, unselected records are skipped, so
        // only the selection is checked.
        if ((p_MenuData.GetLayout().GetContainer() & ContentBox.Selected) != 0)
            t_DataSourceCursor.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);

        // t_Point is the running sum of Z values and t_AbsolutePoint the count of records that
        // have one; t_Elevation becomes true as soon as any record lacks Z.
        double t_Point = 0;
        int t_AbsolutePoint = 0;
        bool t_Elevation = false;
        while (t_DataSourceCursor.Next())
        {
            IFullPointRecord t_Pt = t_DataSourceCursor.GetCurrentRecord();
            if (t_Pt.HasCoordinateC())
            {
                t_Point = t_Point + (double)t_Pt.GetCoordinateC();
                t_AbsolutePoint++;
            }
            else
            {
                t_Elevation = true;
            }
        }

        if (t_Elevation == true)
        {
            string t_ComputedElevation;
            // With Z values 100 and 110 and one record without Z, the substitute is (100 + 110) /
            // 2 = 105, and the user is asked whether to use it.
            if (t_AbsolutePoint > 0)
            {
                _Elevation = new GHeight(t_Point / t_AbsolutePoint);
                t_ComputedElevation = string.Format(MessageResources2.AverageElevationText(), GeometryFactory.GetHeightFormatter().Format(_Elevation));
            }
            else
            {
                // No record has Z, so there is nothing to average and a fixed height of 400 is
                // offered instead.
                _Elevation = new GHeight(400);
                t_ComputedElevation = string.Format(MessageResources2.DefaultElevationText(), GeometryFactory.GetHeightFormatter().Format(_Elevation));
            }

            // Yes continues with the substitute height; No makes IsValid return false. When every
            // record has Z, no question is asked and the check passes.
            if (AppHost.ShowErrorMessage(LogLevel3.Question, t_ComputedElevation, null, null, MessageOptions.YesNo) == DialogResult.Yes)
                return true;

            return false;
        }

        return true;
    }

    public override bool IsValid(ViewContext p_MenuData)
    {
        // A new rule is built from the application's format settings on every call, so display
        // settings from an earlier run do not carry over; DescriptionPoint formats all its text
        // with this rule.
        SetRule(new ValueFormatter(AppHost.GetFormatSettings()));
        GetRule().GetDisplaySettings().DistanceFormat = AngleUnit.DegDecimal;
        GetRule().GetDisplaySettings().ShowDetails = false;
        GetRule().GetDisplaySettings().SetPositionValues(10);
        GetRule().GetDisplaySettings().SetHeightValues(3);
        return CheckElevations(p_MenuData);
    }

    private string DescriptionPoint(GPoint p_Pt, ViewContext p_MenuData)
    {
        System.Text.StringBuilder t_Bld = new StringBuilder();

        GPoint t_NewPoint;
        GPntGeometry t_Geometry = new GPntGeometry(GPntGeometry.CreationFlags.Undefined);
        t_NewPoint = p_Pt;
        // A point with info already carries its geographic geometry. Otherwise the geometry is
        // computed from the active geometry through the application's origin point; without an
        // origin point, t_Geometry stays the undefined geometry created above.
        if (t_NewPoint.HasInfo())
            t_Geometry = t_NewPoint.GetGeographicGeometry();
        else
        {
            bool t_Corrected;
            // A point without Z gets a typed item with the substitute height instead of being
            // changed in place, and the geographic height got from it is cleared afterwards.
            if (t_NewPoint.HasCoordinateC() == false)
            {
                t_NewPoint = p_Pt.GetTypedItem();
                t_NewPoint.SetZValue((double)_Elevation);
                t_Corrected = true;
            }
            else
                t_Corrected = false;

            if (AppHost.GetOriginPoint() != null)
                AppHost.GetOriginPoint().TryGetGeometryAlt(t_NewPoint.GetActiveGeometry(), out t_Geometry);
            if (t_Corrected == true)
                t_Geometry.SetCoordinateF(new GCoordinate(GCoordinate.CoordinateType.TypeH));
        }

        // Only a geometry with a D coordinate produces text; otherwise the empty string is
        // returned.
        if (t_Geometry.HasCoordinateD())
        {
            string t_EastingText = GetRule().Format(t_Geometry.GetCoordinateD());
            string t_NorthingText = GetRule().Format(t_Geometry.GetCoordinateE());
            // The first binding writes the D text, then the E text, then the point id with
            // optional height and code. The second writes the id and optional code first, then E
            // before D, with the optional height last.
            if (p_MenuData.GetData().GetBinding() == mx_BackgroundReadBiddingDataTmp)
            {
                string t_PointText = string.Format(CacheDecoder.LookupString(1405718810), GetRule().Format(t_NewPoint.PntId(), ValueFormatter.FormatOptions.Full));
                if (t_Geometry.HasNote())
                    t_PointText += string.Format(CacheDecoder.LookupString(1405718911), GetRule().Format(t_Geometry.GetCoordinateF()));
                if (t_NewPoint.IsPntCodeValid())
                    t_PointText += string.Format(CacheDecoder.LookupString(1405718850), GetRule().Format(t_NewPoint.GetCode()));

                t_Bld.Append(string.Format(CacheDecoder.LookupString(1405718695), t_EastingText, t_NorthingText, t_PointText));
            }
            else
            {
                t_Bld.Append(string.Format(CacheDecoder.LookupString(1405718672), GetRule().Format(t_NewPoint.PntId(), ValueFormatter.FormatOptions.Full)));
                if (t_NewPoint.IsPntCodeValid())
                    t_Bld.Append(string.Format(CacheDecoder.LookupString(1405718720), GetRule().Format(t_NewPoint.GetCode())));

                string t_ElevationText = string.Empty;
                if (t_Geometry.HasNote())
                    t_ElevationText = string.Format(CacheDecoder.LookupString(1405718581), GetRule().Format(t_Geometry.GetCoordinateF()));

                t_Bld.Append(string.Format(CacheDecoder.LookupString(1405718536), t_NorthingText, t_EastingText, t_ElevationText));
            }
        }

        return t_Bld.ToString();
    }

    public override bool TryValidate(ViewContext p_MenuData, IPointData p_Data, out string p_Comment)
    {
        p_Comment = null;
        // In the Begin stage, the First and Cursor phases each return a prompt picked by binding.
        // Any other phase, and any stage other than Begin or Processing, returns true with a null
        // comment.
        if (p_MenuData.GetFormat() == Format.Begin)
        {
            if (p_MenuData.GetPalette() == CursorPhase.First)
            {
                if (p_MenuData.GetData().GetBinding() == mx_BackgroundReadBiddingDataTmp)
                    p_Comment = CacheDecoder.LookupString(1405720487);
                else
                    p_Comment = CacheDecoder.LookupString(1405720530);
                return true;
            }
            if (p_MenuData.GetPalette() == CursorPhase.Cursor)
            {
                if (p_MenuData.GetData().GetBinding() == mx_BackgroundReadBiddingDataTmp)
                    p_Comment = CacheDecoder.LookupString(1405720406);
                else
                    p_Comment = CacheDecoder.LookupString(1405720229);
                return true;
            }
        }
        else if (p_MenuData.GetFormat() == Format.Processing)
        {
            p_Comment = null;
            // Only GPoint data can be described; anything else is logged and makes the call return
            // false.
            if (p_Data is GPoint)
            {
                p_Comment = DescriptionPoint(p_Data as GPoint, p_MenuData);
                return true;
            }

            Logger.Log(CacheDecoder.LookupString(1405720203), p_Data, null, Logger.LogOptions.None);
            return false;
        }
        return true;
    }
}
