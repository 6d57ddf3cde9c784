/*
 * Applies bulk edits to the points of a coordinate data source. Most operations pass a per-point
 * function to ForEachPoint. ForEachPoint asks before working on a partial selection and refuses a
 * source carrying the Selected or Locked attribute flags. It writes back, inside one transaction,
 * each point for which the function returns true. CopyPointAttributes, RebuildCoordinates and
 * ReleaseUnreferenced run their own cursor loops. TryApplyFlag switches coordinate mode around
 * several operations.
 */
using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed partial class SelectionEditor : SourceSearchBase
{
    private int m_moveH;
    private int m_moveV;
    private Actions m_action;
    public SelectionEditor()
    {
    }


    public int GetCurrentIndex()
    {
        return m_moveH;
    }
    public void SetCurrentIndex(int value)
    {
        m_moveH = value;
    }

    public int GetLastIndex()
    {
        return m_moveV;
    }
    public void SetLastIndex(int value)
    {
        m_moveV = value;
    }

    public Actions GetActiveMode()
    {
        return m_action;
    }
    public void SetActiveMode(Actions value)
    {
        m_action = value;
    }

    /// <summary>
    /// Only a CacheableSource supports coordinate mode. Any other source, or null, returns false
    /// without a change.
    /// </summary>
    public bool TryApplyFlag(GDataSource dataSource, bool doEnsureConnectivity)
    {
        CacheableSource cacheableSource = dataSource as CacheableSource;
        if (cacheableSource == null)
        {
            return false;
        }
        return cacheableSource.ApplyCoordinateMode(doEnsureConnectivity);
    }

    /// <summary>
    /// Returns false when nothing ran: a null source, a declined prompt or a flagged source.
    /// Otherwise it returns true, even when a failed Validate ended the loop early. The points
    /// written before that are still flushed and committed.
    /// </summary>
    public bool ForEachPoint(GDataSource dataSource, Func<GPoint, bool> func)
    {
        if (dataSource == null)
        {
            return false;
        }

        // With a selection, only selected records are visited, and the user must confirm when the
        // selection does not cover the whole source.
        bool doOnlySelected = dataSource.HasSelection();
        if (doOnlySelected)
        {
            if (! dataSource.IsAllSelected())
            {
                if (AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.mzu(), null, null, MessageOptions.YesNo) != DialogResult.Yes)
                {
                    return false;
                }
            }
        }

        if (dataSource.HasAttribute(DataObjectAttributes.Selected | DataObjectAttributes.Locked))
        {
            AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.mzt(), null, null, MessageOptions.Ok);
            return false;
        }

        using(ProgressDialog progressIndicator = new ProgressDialog(MessageResources2.nbh(), dataSource.GetPath()))
        {
            GDataSourceCursor measCursor = new GDataSourceCursor(dataSource, GDataSourceCursor.CursorTypes.SearchCursor, null);
            using(IScope genCon = measCursor.GetDataSource().BeginTransaction(null))
            {
                if (doOnlySelected)
                {
                    measCursor.AddSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
                }

                progressIndicator.SetCursor(measCursor);
                progressIndicator.SetStatusKind(StatusTypes.StatusKind.Generic);
        
                // A true return from func means the point changed and is validated back into the
                // source with deferred notification; false leaves the record untouched.
                while (measCursor.Next())
                {
                    progressIndicator.Step(measCursor);

                    GPoint nextPoint = measCursor.GetCoordsObject().GetTypedItem();
                    if (func(nextPoint))
                        if (! measCursor.Validate(nextPoint, genCon, NotifyMode.Deferred, 0))
                            break;
                }

                measCursor.Flush();
                genCon.Commit();
            }
        }

        return true;
    }

    public bool CommitPoints(GDataSource dataSource)
    {
        return ForEachPoint(dataSource, p => { p.GetPrimaryGeometry().ClearPosition(); return true; });
    }

    public bool ApplyAndRefresh(GDataSource dataSource)
    {
        // Coordinate mode is applied, without ensuring connectivity, only when the whole source
        // was processed, that is, when there was no selection.
        bool retVal = ForEachPoint(dataSource, (point) =>
        {
            point.GetSecondaryGeometry().ClearPosition();
            return true;
        });
        if (retVal && (! dataSource.HasSelection()))
        {
            TryApplyFlag(dataSource, false);
        }
        return retVal;
    }

    public bool RemoveZeroPoints(GDataSource dataSource)
    {
        return ForEachPoint(dataSource, p =>
        {
            // Only fixed secondary geometries within 1e-08 of zero in both coordinates are
            // cleared. For example, (5e-09, 0) is cleared, while (0.001, 0) is kept and not
            // rewritten.
            if (p.GetSecondaryGeometry().IsFixed() && MathUtil.IsNearZero((double)p.GetSecondaryGeometry().GetCoordinateA(), 1e-08) && MathUtil.IsNearZero((double)p.GetSecondaryGeometry().GetCoordinateB(), 1e-08))
                { p.GetSecondaryGeometry().ClearPosition(); return true; } return false;
        });
    }

    public bool SwapGeometryNames(GDataSource dataSource)
    {
        // Swaps the two geometries of each point, then swaps the two geometry names so that they
        // follow the data. Both names are read before either is written. The names stay unchanged
        // if ForEachPoint returns false.
        if (ForEachPoint(dataSource, p => { p.SwapGeometries(); return true; }))
        {
            string primaryName = dataSource.GetGeometryNames()[AttributeCatalog.AttributeKind.PrimaryGeometryName];
            string secondaryName = dataSource.GetGeometryNames()[AttributeCatalog.AttributeKind.SecondaryGeometryName];
            dataSource.SetGeometryNameInternal(AttributeCatalog.AttributeKind.PrimaryGeometryName, secondaryName);
            dataSource.SetGeometryNameInternal(AttributeCatalog.AttributeKind.SecondaryGeometryName, primaryName);
            return true;
        }
        return false;
    }

    public bool ResetPointBinding(GDataSource dataSource)
    {
        // Applies coordinate mode with connectivity before the pass. Points with a fixed primary
        // geometry get a copy of it as their secondary geometry.
        TryApplyFlag(dataSource, true);
        return ForEachPoint(dataSource, p =>
        {
            if (p.GetPrimaryGeometry().IsFixed())
            {
                p.SetSecondaryGeometry(p.GetPrimaryGeometry().GetTypedItem());
                return true;
            }
            return false;
        });
    }

    public bool RelinkPoints(GDataSource dataSource)
    {
        return ForEachPoint(dataSource, p =>
        {
            if (p.GetSecondaryGeometry().IsFixed())
            {
                // Stores the fixed secondary geometry at the point's primary index.
                p.SetGeometryAt(p.GetPrimaryIndexValue(), p.GetSecondaryGeometry());
                return true;
            }
            return false;
        });
    }

    public bool FilterByMs(GDataSource dataSource)
    {
        TryApplyFlag(dataSource, true);
        // The helper's return value decides whether the point is written back. The same holds for
        // TryPromoteSecondary and TryNormalizePrecision below.
        return ForEachPoint(dataSource, p => GeometryValidator.NormalizePrecisionFlags(p));
    }

    public bool CheckPointState(GDataSource dataSource)
    {
        return ForEachPoint(dataSource, p => p.TryPromoteSecondary());
    }

    public bool ValidatePoints(GDataSource dataSource)
    {
        return ForEachPoint(dataSource, p => p.TryNormalizePrecision());
    }

    public bool UnlinkFirstEnds(GDataSource dataSource)
    {
        return ForEachPoint(dataSource, (point) =>
        {
            // Clears the primary precision only when IsPrecisionDigit holds. UnlinkSecondEnds does
            // the same for the secondary geometry.
            if (point.GetPrimaryGeometry().GetPrecision().IsPrecisionDigit())
            {
                point.GetPrimaryGeometry().ClearPrecision(); return true;
            }
            return false;
        });
    }

    public bool UnlinkSecondEnds(GDataSource dataSource)
    {
        return ForEachPoint(dataSource, (point) =>
        {
            if (point.GetSecondaryGeometry().GetPrecision().IsPrecisionDigit())
            {
                point.GetSecondaryGeometry().ClearPrecision(); return true;
            }
            return false;
        });
    }

    public bool DetachMarkedPoints(GDataSource dataSource)
    {
        return ForEachPoint(dataSource, (point) =>
        {
            // Auxiliary points lose their primary height, and all other points are left unwritten.
            if (point.IsAuxiliary())
            {
                point.GetPrimaryGeometry().ClearHeight(); return true;
            }
            return false;
        });
    }

    /// <summary>
    /// Copies the active geometry from matching points of the orientation source, looked up by
    /// point id, onto the points of dataSource. Both sources must be a CacheableSource. It repeats
    /// ForEachPoint's prompt and flag check but shows no progress dialog. Coordinate mode is
    /// applied with connectivity both before and after the copy.
    /// </summary>
    public bool CopyPointAttributes(GDataSource dataSource, GDataSource orientationDataSource)
    {
        CacheableSource dataSourceAsMeasSet = dataSource as CacheableSource;
        if (dataSourceAsMeasSet == null)
        {
            return false;
        }

        CacheableSource orientationDataSourceAsMeasSet = orientationDataSource as CacheableSource;
        if (orientationDataSourceAsMeasSet == null)
        {
            return false;
        }

        TryApplyFlag(dataSource, true);

        bool doOnlySelected = dataSourceAsMeasSet.HasSelection();

        if (doOnlySelected)
        {
            if (! dataSourceAsMeasSet.IsAllSelected())
            {
                if (AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.mzu(), null, null, MessageOptions.YesNo) != DialogResult.Yes)
                {
                    return false;
                }
            }
        }

        if (dataSourceAsMeasSet.HasAttribute(DataObjectAttributes.Selected | DataObjectAttributes.Locked))
        {
            AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.mzt(), null, null, MessageOptions.Ok);
            return false;
        }

        GDataSourceCursor measCursor = new GDataSourceCursor(dataSourceAsMeasSet, GDataSourceCursor.CursorTypes.SearchCursor, null);

        if (doOnlySelected)
        {
            measCursor.AddSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
        }

        using (IScope genCon = measCursor.GetDataSource().BeginTransaction(null))
        {
            while (measCursor.Next())
            {
                IKeyedItem pntID = measCursor.GetCurrent().GetId();

                GPoint orientationPoint = orientationDataSourceAsMeasSet.FindPoint(pntID, DrawFlags.Oriented);
                if (orientationPoint != null)
                {
                    GPoint toBeOrientedPoint = measCursor.GetCoordsObject().GetTypedItem();

                    // A record without a point object ends the loop, and the copies made so far
                    // are still committed.
                    if (toBeOrientedPoint == null)
                    {
                        break;
                    }

                    // An orientation point that is not fixed is reported but is still copied.
                    if (! orientationPoint.IsFixed())
                    {
                        ItemUpdater.ReportError(ErrorIds.lev(), orientationPoint.PntId());
                    }

                    toBeOrientedPoint.CopyActiveGeometryFrom(orientationPoint);

                    // Uses final notification, unlike ForEachPoint. A failed Validate ends the
                    // loop, but the transaction is still committed.
                    if (! measCursor.Validate(toBeOrientedPoint, genCon, NotifyMode.Final, 0))
                    {
                        break;
                    }
                }
            }

            genCon.Commit();
        }
        TryApplyFlag(dataSource, true);
        return true;
    }

    /// <summary>
    /// Writes each point that has a position into a new coordinate data source created in the
    /// active document, with its geometries swapped and its secondary geometry reset. No Validate
    /// call writes these changes back to dataSource. Only the selection prompt is shown, with no
    /// flag check.
    /// </summary>
    public bool RebuildCoordinates(GDataSource dataSource)
    {
        CacheableSource dataSourceAsMeasSet = dataSource as CacheableSource;
        if (dataSourceAsMeasSet == null)
        {
            return false;
        }

        GDataSource gPntIdCacheDataSource = AppHost.GetActiveDocument().CreateDataSource(GDataSource.DataContentsTypes.Coords, 0);
        if (gPntIdCacheDataSource == null)
        {
            return false;
        }

        bool doOnlySelected = dataSourceAsMeasSet.HasSelection();
        if (doOnlySelected)
        {
            if (! dataSourceAsMeasSet.IsAllSelected())
            {
                if (AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.mzu(), null, null, MessageOptions.YesNo) != DialogResult.Yes)
                {
                    return false;
                }
            }
        }

        using (ProgressDialog progressIndicator = new ProgressDialog(MessageResources2.nbh(), dataSourceAsMeasSet.GetPath()))
        {
            GDataSourceCursor measCursor = new GDataSourceCursor(dataSourceAsMeasSet, GDataSourceCursor.CursorTypes.SearchCursor, null);
            
            if (doOnlySelected)
            {
                measCursor.AddSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
            }

            if (doOnlySelected)
            {
                measCursor.AddSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
            }

            progressIndicator.SetCursor(measCursor);
            progressIndicator.SetStatusKind(StatusTypes.StatusKind.Generic);

            using (IScope gpIdCon = gPntIdCacheDataSource.BeginTransaction(null))
            {
                CoordinateContext heightsArgs = new CoordinateContext();
                // Batch mode is set once and serves every AddObject call in the loop.
                heightsArgs.SetBatchMode(true);

                while (measCursor.Next())
                {
                    GPoint nextPoint = measCursor.GetCoordsObject().GetTypedItem();
                    if (nextPoint != null)
                    {
                        if (nextPoint.HasPoint())
                        {
                            nextPoint.SwapGeometries();
                            nextPoint.ResetSecondaryGeometry();
                            // A failed add stops the loop, but the points already added are still
                            // committed.
                            if (!gPntIdCacheDataSource.AddObject(nextPoint, gpIdCon, GDataSource.SourceKind.Replace | GDataSource.SourceKind.FromMeasurement, heightsArgs))
                            {
                                break;
                            }
                        }
                    }
                    // Steps for every record, including records without a point, so that the
                    // dialog keeps pace with the cursor.
                    progressIndicator.Step(measCursor);
                }
                gpIdCon.Commit();
            }
            // Called after the transaction has been committed and disposed.
            gPntIdCacheDataSource.NotifyContentsChanged();
        }
        return true;
    }

    /// <summary>
    /// Selects every complete record with a point whose two extended values are not equal. It only
    /// changes the selection, with no transaction and no prompt, and returns false only for a null
    /// source.
    /// </summary>
    public bool ReleaseUnreferenced(GDataSource dataSource)
    {
        if (dataSource == null)
        {
            return false;
        }

        GDataSourceCursor pointCursor = new GDataSourceCursor(dataSource, GDataSourceCursor.CursorTypes.SearchCursor, null);

        while(pointCursor.Next())
        {
            IFullPointRecord gPoint = pointCursor.GetCoordsObject();
            if (gPoint.IsComplete())
            {
                if (gPoint.HasPoint())
                {
                    if (!(gPoint.GetExtendedA().Equals(gPoint.GetExtendedB())))
                    {
                        pointCursor.Select(GDataObject.ElementSelectionStates.Selected, ObjectFlags.None);
                    }
                }
            }
        }
        return true;
    }
}
