/*
 * Ties a data source to a grid viewer and to a DataTypeFilter that decides which data types and
 * rows are shown. The constructor subscribes to event bus notifications for the source: content,
 * configuration and code table changes refresh the status and the viewer's scroll range, while
 * selection changes only refresh the status. Index conversions and edits go through the public
 * viewer field, which this class never assigns, so it must be set before those calls.
 * BuildMeasurementLayer walks the source's records into a PointRecorder and shows it in the report
 * manager, and GetItemCount derives a row count from the print header flags.
 */
using System;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/**
 * Kresba dat jedné tabulky. Obsahuje odkazy na datový zdroj
 * a vlastní widget tabulky.
 */
public abstract class DataSourceViewModel : DataSourceView
{
	#region Datove polozky

	/**
	 * Vlastní obsah tabulky (widget).
	 */
	public GridViewer viewer;

	/**
	 * Filtr zobrazovaných datových typů.
	 */
	private DataTypeFilter filter;

	#endregion

	#region Abstraktní metody

	/**
	 * Aktuální kurzor datového zdroje.
	 */
	public abstract CursorIndex GetCursorIndex();

	/**
	 * Nastaví kurzor datového zdroje.
	 *
	 * @param i  Kursor.
	 */
	public abstract void SetCursorIndex( CursorIndex i );

	public abstract Zalsatra.Core.BaseTypes.DataType[] GetDataTypes( DataSourceView l );

	#endregion

	#region Konstrukce

	/**
	 * Konstruktor.
	 *
	 * @param source  Datový zdroj.
	 */
	public DataSourceViewModel( Zalsatra.Core.Data.DataSource.GDataSource source )
		: base( source )
	{
		this.SetDataSource( source );

		// Posluchač událostí.
		EventBus.Subscribe( NotificationKind.DataSourceContentsChanged, this, this.GetDataSource(), OnContentsChanged, 0 );
		// A selection change only redraws and recounts; unlike OnContentsChanged, it leaves the
		// scroll range as it is.
		EventBus.Subscribe( NotificationKind.DataSourceSelectionChanged, this, this.GetDataSource(), ( object sender, ChangeArgs args ) =>
		{
			this.RefreshStatus();
		}, 0 );
		// Configuration and code table changes take the same path as a content change, so all
		// three rebuild the scroll range.
		EventBus.Subscribe( NotificationKind.ConfigurationChanged, this, this.GetDataSource(), OnContentsChanged, 0 );
		EventBus.Subscribe( NotificationKind.CodeTableChanged, this, this.GetDataSource(), OnContentsChanged, 0 );

		// The filter is built from the source's own contents descriptor; GetContents,
		// IsTypeAvailable and IsRowVisible all read it later.
		this.SetSelectionModel( new DataTypeFilter( source.GetContentsDescriptor() ) );
	}

	#endregion

	#region Tridni metody

	public DataTypeFilter GetSelectionModel()
	{
		return filter;
	}

	public void SetSelectionModel( DataTypeFilter l )
	{
		filter = l;
	}

	/**
	 * @{inheritdoc}
	 */
	public override ContentsDescriptor GetContents()
	{
		// The filter itself is handed out as the contents descriptor, so changing the selection
		// model changes what callers see as the contents.
		return this.GetSelectionModel();

	}

	/**
	 * Index aktuálního záznamu.
	 */
	public Zalsatra.Core.BaseTypes.StorageIndex GetStorageIndex()
	{
		// Maps the abstract cursor index to a storage index through the viewer; SetStorageIndex2
		// performs the reverse mapping.
		return viewer.ToStorageIndex( this.GetCursorIndex() );
	}

	/**
	 * Nastaví index aktuálního záznamu.
	 *
	 * @param index  Index záznamu.
	 */
	public void SetStorageIndex2( Zalsatra.Core.BaseTypes.StorageIndex index )
	{
		this.SetCursorIndex( viewer.ToCursorIndex( index ) );
	}

	/// <summary>
	/// Asks the filter whether it allows coordinates for this view's data source.
	/// </summary>
	public bool HasSelection()
		=> this.GetSelectionModel().AllowsCoords( this.GetDataSource() );

	/**
	 * @{inheritdoc}
	 */
	public override void Reset()
	{
		// Načtení záznamů.
		viewer.InitializeScrollRange();

        // Nastaví, aby potom po stisku kursorů hned mohl posouvat záznamy.
        viewer.GetGridControl().Focus();

		// UpdateStatusCounts runs here and again inside RefreshStatus, so the counts are reported
		// twice on a reset.
		this.UpdateStatusCounts();
		this.RefreshStatus();
	}

	/**
	 * Upraví text, který informuje o počtu zobrazených dat.
	 */
	public void UpdateStatusCounts()
	{
		// Any exception from counting or reporting is swallowed, so a status text failure never
		// interrupts Reset or RefreshStatus.
		try
		{
			AppHost.GetReportWriter()
				.ReportText( StatusTypes.StatusKind.ItemsCount, this.GetDataSource().CountItems( DataScope.All ).ToString() );
			AppHost.GetReportWriter()
				.ReportText( StatusTypes.StatusKind.SelectedItemsCount, this.GetDataSource().GetKind().ToString() );
		}
		catch {}
	}

	/// <summary>
	/// Redraws and recounts first, then reloads the scroll range so the grid matches the changed
	/// contents.
	/// </summary>
	public void OnContentsChanged( object l, ChangeArgs m )
	{
		this.RefreshStatus();
		viewer.InitializeScrollRange();
	}

	public void ApplyChange( ClipboardHelper.ClipboardAction op )
	{
		viewer.DeleteOrSelectItem( op );
	}

	public void RefreshView()
	{
		viewer.EditCurrentItem();
	}

	/**
	 * @{inheritdoc}
	 */
	public override void OpenSourceDialog()
	{
		// Works on the host's data source view rather than on this one. If the host is not a
		// DataSourceView, nothing is shown.
		DataSourceView m = (object)AppHost.GetDataSourceHost() as DataSourceView;
		if (m != null)
		{
			Zalsatra.Core.Data.DataSource.GDataSource l = m.GetDataSource();
			ComponentBase dia = null;

			// The kind checks run in this order and the first match picks the dialog; a source
			// that matches none of them opens no dialog.
			if (l.IsCoordinates())
			{
				dia = new ParcelDataPage( m );
			}
			else if (l.IsPolarOnly())
			{
				dia = new PolarMeasurementPage( m );
			}
			else if (l.IsOrthogonalOnly())
			{
				dia = new OrthogonalDataPage( m );
			}
			else if (l.IsLevellingOnly())
			{
				dia = new LevellingPage( m );
			}

			if (dia != null)
			{
				dia.ShowDialog();
			}
		}
	}
	
	public void BuildMeasurementLayer()
	{
		// Stays true until the first observation is written, so a station record writes a trailer
		// to close the previous group, but not before the very first record.
		bool isFirst = true;
		// Read before the loop: when the source has a selection, the cursor below skips unselected
		// records.
		bool selectedOnly = this.GetDataSource().HasSelection();
		PointRecorder recorder = new PointRecorder();

		// The recorder's translator is replaced with its Clone() result before any display
		// settings are changed below.
		recorder.SetTranslator( recorder.GetTranslator().Clone() );
		recorder.GetTranslator().GetDisplaySettings().IsAutoRounded = AppHost.GetUserSettings().GetPrintSettings().PrintAutoRounded;

		// Each print setting ORs one flag into the display mode. P and A are independent, while O
		// is added only together with A, and only when PrintOmitO is off.
		if (AppHost.GetUserSettings().GetPrintSettings().PrintMarkP)
		{
			MeasurementSettings settings = recorder.GetTranslator().GetDisplaySettings();
			settings.DisplayMode = settings.DisplayMode | DisplayFlags.P;
		}

		if (AppHost.GetUserSettings().GetPrintSettings().PrintMarkA)
		{
			MeasurementSettings settings = recorder.GetTranslator().GetDisplaySettings();
			settings.DisplayMode = settings.DisplayMode | DisplayFlags.A;

			if (!AppHost.GetUserSettings().GetPrintSettings().PrintOmitO)
			{
				MeasurementSettings settings2 = recorder.GetTranslator().GetDisplaySettings();
				settings2.DisplayMode = settings2.DisplayMode | DisplayFlags.O;
			}
		}

		// The header record depends on the source kind. A source that is neither coordinates nor
		// polar, orthogonal or levelling returns here, before anything is registered or shown.
		if (this.GetDataSource().IsCoordinates()) // Bodové pole.
		{
			PointExport.WritePointRecord( recorder, this.GetDataSource(), this.GetSelectionModel() );
		}
		else if (this.GetDataSource().IsPolarOrOrthogonalOrLevelling()) // Polohopis.
		{
			PointExport.WriteObservationRecord( recorder, this.GetDataSource(), this.GetSelectionModel() );
		}
		else
		{
			return;
		}

		ItemRegistry.Upsert( recorder );

		// The progress dialog is disposed in the finally block, also when the loop returns early.
		ProgressDialog dView = new ProgressDialog( MessageResources2.nbh(), this.GetDataSource().GetPath() );
		try
		{
			GDataSourceCursor cursor = new GDataSourceCursor( (IFileLocator)this.GetDataSource(), default, null );
			if (selectedOnly)
			{
				cursor.AddSearchFlag( GDataSourceCursor.SearchFlags.SkipUnselected );
			}

			dView.SetCursor( cursor );
			dView.SetStatusKind( StatusTypes.StatusKind.Generic );

			while (cursor.MoveNextFiltered())
			{
				Zalsatra.Core.BaseTypes.GMeasData m;

				if (this.GetDataSource().IsCoordinates()) // Bodové pole.
				{
					GPoint pnt = cursor.GetCoordsObject()?.GetTypedItem();
					// A record without a point ends the whole method. The dialog is still
					// disposed, but the closing trailer and the report manager are skipped.
					if (pnt == null)
					{
						return;
					}

					recorder.AddMeasurement( pnt, default( SurveyTable.UpdateMode ) );
					recorder.FlushRecords( null );
				}
				else // Polohopis.
				{
					m = cursor.GetMeasData()?.GetTypedItem();
					if (m == null)
					{
						return;
					}

					if (m.HasAttribute( DataObjectAttributes.Station ) && !isFirst)
					{
						recorder.WriteTrailer( ActionMode.Next );
					}

					recorder.AddMeasurement( m );
					recorder.FlushRecords( null );
					isFirst = false;
				}

				dView.Step( cursor );
			}
		}
		finally
		{
            dView.Dispose();
		}

		// Closes the last group. This is reached only when the cursor runs out of records.
		recorder.WriteTrailer( ActionMode.Next );
		ReportManager.ShowReportManagerForSource( recorder );
	}

	/**
	 * Zjistí, zda je datový typ zobrazen.
	 *
	 * @param r  Datový typ.
	 */
	public bool IsTypeAvailable( Zalsatra.Core.BaseTypes.DataType l )
	{
		// Specialní řešení pro X a Y (není to šikovné)
		if (l == Zalsatra.Core.BaseTypes.DataType.Y)
		{
			// Y is checked as X, Y2 as X2 and L as B, so each of these pairs is shown or hidden
			// together.
			l = Zalsatra.Core.BaseTypes.DataType.X;
		}

		if (l == Zalsatra.Core.BaseTypes.DataType.Y2)
		{
			l = Zalsatra.Core.BaseTypes.DataType.X2;
		}

		if (l == Zalsatra.Core.BaseTypes.DataType.L)
		{
			l = Zalsatra.Core.BaseTypes.DataType.B;
		}

		// Prec2 counts as available only when X2 or Z2 is allowed, whatever the filter says about
		// Prec2 itself; for example, with only X2 allowed, Prec2 falls through to the final check.
		if (l == Zalsatra.Core.BaseTypes.DataType.Prec2 && !this.GetSelectionModel().IsTypeAllowed( Zalsatra.Core.BaseTypes.DataType.X2 )
		    && !this.GetSelectionModel().IsTypeAllowed( Zalsatra.Core.BaseTypes.DataType.Z2 ))
		{
			return false;
		}

		return this.GetSelectionModel().IsTypeAllowed( l );
	}

	/**
	 * Výběr záznamu zobrazení.
	 *
	 * @param cursor  Kurzor.
	 *
	 */
	public bool IsRowVisible( Zalsatra.Core.Data.DataSource.GDataSourceCursor l )
	{
		// The view's style (the show-hidden command) decides, even when filtering is off: the hidden
		// records are left out in ShowVisible, the others in ShowHidden, none in ShowAll.
		bool hidden = (l.GetAttributes() & Zalsatra.Core.BaseTypes.DataObjectAttributes.Hidden) != 0; // Objekt je skrytý.
		if (filter.GetStyle() == (hidden ? GDataSource.VisibilityMode.ShowVisible : GDataSource.VisibilityMode.ShowHidden))
		{
			return false;
		}

		// Zobrazuji se pouze označené objekty.
		return !filter.FilterEnabled() || (l.GetAttributes() & Zalsatra.Core.BaseTypes.DataObjectAttributes.Selected) != 0;
	}

	/**
	 * @{inheritdoc}
	 */
	public override void RefreshStatus()
	{
		// The viewer may still be null here, in which case only the counts are updated.
		if (viewer != null)
		{
			viewer.RefreshGrid();
		}

		this.UpdateStatusCounts();
	}

	/**
	 * @{inheritdoc}
	 */
	public override void SetStorageIndex( Zalsatra.Core.BaseTypes.StorageIndex l )
	{
		// Unlike SetStorageIndex2, this passes the storage index straight to the viewer without
		// converting it to a cursor index.
		viewer.SelectCursor( l );
	}

	/**
	 * @{inheritdoc}
	 */
	public override int GetItemCount()
	{
		// One row is always counted; RelatedParcel adds a row of its own. Every other set flag
		// takes half a row, rounded up. Example: RelatedParcel plus three other flags gives 1 + 1
		// + 3/2 + 3%2 = 4.
		int rowspan = 1;

		AttributeCatalog.CurveSpec v;
		if (this.GetDataSource().IsCoordinates())
		{
			// Coordinate sources use the point header settings, and every other source uses the
			// measurement header settings.
			v = AppHost.GetUserSettings().GetPrintSettings().PointHeader;
		}
		else
		{
			v = AppHost.GetUserSettings().GetPrintSettings().MeasurementHeader;
		}

		if ((v & AttributeCatalog.CurveSpec.RelatedParcel) != 0)
		{
			 rowspan++;
		} // Souvisejici parcela

		int count = 0;
		// Walks the values obtained by doubling from RelatedParcel up to Last. RelatedParcel
		// itself is skipped in the count because it was already added to rowspan.
		for (AttributeCatalog.CurveSpec vec = AttributeCatalog.CurveSpec.RelatedParcel; vec <= AttributeCatalog.CurveSpec.Last;
		     vec = (AttributeCatalog.CurveSpec)((int)vec << 1))
		{
			if ((vec & AttributeCatalog.CurveSpec.RelatedParcel) == 0 && (v & vec) != 0)
			{
				count++;
			}
		}

		return rowspan + count / 2 + count % 2;
	}

	#endregion
}
