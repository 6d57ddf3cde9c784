/*
 * Static helpers that tie a station adjustment to a page. Its reference A group supplies the
 * station point and signal height, and its reference B group hosts a point list view of
 * observations. AddOrientation wires the adjustment, view and buttons. TryApplyOrientation loads
 * the station, reads one observation, adds it and recomputes. TryAssignData routes incoming data
 * objects to the matching adjustment, and SortByColumn reorders observations. Most paths end in
 * RefreshOrientation, which reloads the view from the adjustment. The page's adjustment list is
 * created lazily.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
// The fields of a point list group under the name this helper gives the binding scope enum.
using PointListField = App.Views.BindingScope;

public static class OrientationHelper
{
    internal static void AddOrientation(PageBase component, DrawingElement element, ControlGroup sourceGroup, ControlGroup listGroup, StationAdjustment adjustment)
    {
        adjustment.SetParent(element);
        if (component.GetAdjustments() == null)
            component.SetAdjustments(new List<StationAdjustment>());

        adjustment.SetListener(component);
        adjustment.SetReferenceA(sourceGroup);
        adjustment.SetReferenceB(listGroup);

        // Without a point list view in the list group, the adjustment keeps its parent, listener
        // and group references but gets no view, bindings or buttons.
        PointListView2 view = component.ResolveElement(typeof(PointListView2), listGroup) as PointListView2;
        if (view != null)
        {
            view.SetCurrentPointSet(adjustment);
            view.BuildOptionItems(adjustment);
            component.RegisterBinding(new ControlBinding(listGroup, PointListField.PolarOrientation), view);
            // The adjustment is registered only when the view resolves, so a failed lookup leaves
            // it invisible to TryAssignData.
            component.GetAdjustments().Add(adjustment);
            // The add button of the list group adds the observation typed in the group's fields to
            // the list, and its remove button removes the chosen row.
            foreach (PointListField type in new[] { PointListField.BtnAddOrientation, PointListField.BtnAdd })
            {
                if (DialogHelper.FindElementByGroup(component, listGroup, type) is ButtonBase add)
                    add.Click += view.OnButtonAdd;
            }
            foreach (PointListField type in new[] { PointListField.BtnRemoveOrientation, PointListField.BtnRemove })
            {
                if (DialogHelper.FindElementByGroup(component, listGroup, type) is ButtonBase remove)
                    remove.Click += view.OnDeleteClick;
            }
        }
        else
        {
            Logger.Log(CacheDecoder.LookupString(1405734243));
        }

        // The list group's Y field and add-orientation button are refreshed whether or not the
        // view was found.
        component.RefreshBindings(new[]
        {
            new ControlBinding(listGroup, PointListField.Y),
            new ControlBinding(listGroup, PointListField.BtnAddOrientation)
        });
    }

    /// <summary>
    /// Reads one observation from the group into state and returns false as soon as any read fails.
    /// Empty X or Y is tolerated only under FixedCoordinates, where the point is hidden instead of
    /// read. Without that flag the point is read with optional parsing.
    /// </summary>
    internal static bool ApplyOrientation(PageBase component, MeasureErrorState state, ControlGroup group, StationAdjustment.FeatureFlag flags, BuildNode node)
    {
        bool skipPoint = false;
        if (component.IsFieldEmpty(group, PointListField.X) || component.IsFieldEmpty(group, PointListField.Y))
        {
            if ((flags & StationAdjustment.FeatureFlag.FixedCoordinates) != 0)
                skipPoint = true;
        }

        if (skipPoint)
        {
            state.AllVisible = false;
            state.SetPointsVisible(false);
        }
        else if (!component.TryReadPoint(group, state.Point(), node, ValueFormatter.ParseOptions.Optional))
        {
            return false;
        }

        if (!component.ReadMeasurement(state.GetMeasData(), group, ComponentBase.ValidationOption.PointId, ValueFormatter.ParseOptions.NoValidation, node))
            return false;

        // Id and code are copied from the measurement after it is read, so they override any id or
        // code the point read set.
        state.Point().SetPntId(state.GetMeasData().PntId());
        state.Point().SetPntCode(state.GetMeasData().GetCode());
        return true;
    }

    /// <summary>
    /// Order matters. Station and height load first, then one observation is read and must be
    /// accepted by AddObservation. Only then is the adjustment recomputed. Any failure returns
    /// false with no computation.
    /// </summary>
    internal static bool TryApplyOrientation(PageBase component, StationAdjustment adjustment, ControlGroup group)
    {
        if (TryLoadHeight(component, adjustment))
        {
            MeasureErrorState state = new MeasureErrorState();
            if (ApplyOrientation(component, state, group, adjustment.GetOptions(), null) && adjustment.AddObservation(state))
            {
                adjustment.Compute();
                return true;
            }
        }
        return false;
    }

    internal static bool TryLoadHeight(PageBase component, StationAdjustment adjustment)
    {
        // A locked adjustment reads its station fields without validation; otherwise they are
        // required.
        ValueFormatter.ParseOptions options = adjustment.GetLocked()
            ? ValueFormatter.ParseOptions.NoValidation
            : ValueFormatter.ParseOptions.Required;

        if (!(component.ResolveElement(typeof(PointListView2), adjustment.GetReferenceB()) is PointListView2))
            return false;

        if (!component.TryReadPoint(adjustment.GetReferenceA(), adjustment.GetStation(), null, options))
            return false;

        // The height is cleared before reading. A failed height read therefore leaves it at
        // default, while the station point read just before is kept.
        adjustment.SetInstrumentHeight(default(GHeight));
        GHeight height;
        if (!component.TryReadHeight(adjustment.GetReferenceA(), PointListField.SignalHeight, out height, null, options))
            return false;

        adjustment.SetInstrumentHeight(height);
        return true;
    }

    /// <summary>
    /// Logs and returns without change when the list group has no point list view.
    /// </summary>
    internal static void RefreshOrientation(PageBase component, StationAdjustment adjustment)
    {
        PointListView2 view = component.ResolveElement(typeof(PointListView2), adjustment.GetReferenceB()) as PointListView2;
        if (view == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405734226));
            return;
        }
        view.LoadPointSet(adjustment);
    }

    /// <summary>
    /// Computes and refreshes even when loading the station or height fails, using whatever the
    /// adjustment already holds.
    /// </summary>
    internal static void ResetOrientation(PageBase component, StationAdjustment adjustment)
    {
        TryLoadHeight(component, adjustment);
        adjustment.Compute();
        RefreshOrientation(component, adjustment);
    }

    /// <summary>
    /// Only the first adjustment whose station or list group equals the given group is handled.
    /// That counts as true even when data is not a measurement and nothing changes. It returns
    /// false when no adjustment matches or none are registered.
    /// </summary>
    internal static bool TryAssignData(PageBase component, GDataObject data, ControlGroup group, KeyBinding2 binding)
    {
        if (component.GetAdjustments() == null)
            return false;

        foreach (StationAdjustment adjustment in component.GetAdjustments())
        {
            if (group != adjustment.GetReferenceB() && group != adjustment.GetReferenceA())
                continue;

            GMeasData measurement = data as GMeasData;
            if (measurement != null)
            {
                // A station-point measurement reloads the adjustment from its data source cursor.
                // The station geometry, id and signal height are then written back to the station
                // group.
                if (measurement.IsStationPoint())
                {
                    GDataSourceCursor cursor = GDataSourceCursor.CursorFromObject(data);
                    if (cursor != null)
                    {
                        StationAdjustment.FromCursor(cursor, binding, adjustment, CalcOptions.None);
                        component.SetPointGeometry(adjustment.GetReferenceA(), adjustment.GetStation());
                        component.SetPrefixAndNum(adjustment.GetReferenceA(), measurement.PntId());
                        component.SetMeasure(new ControlBinding(adjustment.GetReferenceA(), PointListField.SignalHeight), adjustment.GetInstrumentHeight());

                        // Without Deferred, the station is resolved by point id at once, falling
                        // back to an empty point when none is found, then recomputed and redrawn.
                        // With Deferred, a StationChanged event carrying the adjustment is posted
                        // to the page.
                        if ((adjustment.GetOptions() & StationAdjustment.FeatureFlag.Deferred) == 0)
                        {
                            adjustment.SetStation(AppHost.GetMessageHub().ResolvePoint(measurement.PntId(), binding, DrawFlags.None));
                            if (adjustment.GetStation() == null)
                                adjustment.SetStation(new GPoint(GDataObject.CreationOptions.None));

                            component.SetPointGeometry(adjustment.GetReferenceA(), adjustment.GetStation());
                            adjustment.Compute();
                            RefreshOrientation(component, adjustment);
                        }
                        else
                        {
                            BuildNode node = new BuildNode(EventKind.StationChanged, adjustment);
                            node.SetSource(null);
                            component.PostEvent(node);
                        }
                    }
                }
                else if (group == adjustment.GetReferenceB())
                {
                    component.SetMeasureRecord(group, measurement);
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Nothing happens, not even a refresh, for a null binding or column. Text columns compare
    /// ignoring case. An unknown data type sorts as horizontal angle whatever its kind. Kinds
    /// outside the five cases keep the order but still refresh.
    /// </summary>
    internal static void SortByColumn(PageBase component, StationAdjustment adjustment, ColumnBinding binding)
    {
        SortComparers comparers = new SortComparers();
        GridColumn column = binding?.Column;
        if (column == null)
            return;

        comparers.mode = CompareOptions.Default;
        if (column.GetDataType() == ColumnDataType.Text)
            comparers.mode = comparers.mode | CompareOptions.IgnoreCase;

        ColumnKind kind = column.GetKind();
        if (column.GetDataType() == ColumnDataType.Unknown)
            kind = ColumnKind.HzAngle;

        switch (kind)
        {
            case ColumnKind.PntId:
                adjustment.Observations.Sort(comparers.CompareById);
                break;
            case ColumnKind.HzAngle:
                adjustment.Observations.Sort(comparers.CompareHzAngle);
                break;
            case ColumnKind.AngleError:
                adjustment.Observations.Sort(comparers.CompareAngleError);
                break;
            case ColumnKind.DistanceError:
                adjustment.Observations.Sort(comparers.CompareDistanceError);
                break;
            case ColumnKind.HeightError:
                adjustment.Observations.Sort(comparers.CompareHeightError);
                break;
        }

        RefreshOrientation(component, adjustment);
    }

    /// <summary>
    /// Carries the mode set by SortByColumn into each comparer. The id comparer does not use it.
    /// </summary>
    private sealed class SortComparers
    {
        public CompareOptions mode;

        public SortComparers()
        {
        }

        internal int CompareById(MeasureErrorState left, MeasureErrorState right)
        {
            return GPntId.Compare(left.Point().PntId(), right.Point().PntId());
        }

        internal int CompareHzAngle(MeasureErrorState left, MeasureErrorState right)
        {
            return left.GetMeasData().GetHzAngle().CompareTo(right.GetMeasData().GetHzAngle(), mode);
        }

        internal int CompareAngleError(MeasureErrorState left, MeasureErrorState right)
        {
            return left.GetBearing().CompareTo(right.GetBearing(), mode);
        }

        internal int CompareDistanceError(MeasureErrorState left, MeasureErrorState right)
        {
            return left.GetDistanceError().CompareTo3(right.GetDistanceError(), mode);
        }

        internal int CompareHeightError(MeasureErrorState left, MeasureErrorState right)
        {
            return left.GetHeightError().CompareTo4(right.GetHeightError(), mode);
        }
    }
}
