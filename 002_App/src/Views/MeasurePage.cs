/*
 * Runs a modeless measurement page around one MeasureSession. The constructor wires key bindings,
 * events and a transform-mode combo box whose items map to session transform modes by index.
 * InitializeMeasurement seeds a polar data source with a station and loads the session parameters
 * from it. Events redraw the preview, the store button copies the entered point into the
 * parameters before creating a result, and PageState picks the visible buttons and whether inputs
 * are cleared.
 */
using System.Linq;
using System.Windows;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace Views
{
	public sealed partial class MeasurePage : PageBase
	{
		private PageState state;
		/// <summary>
		/// Both strings are resolved once per instance and returned unchanged by GetPageKey and
		/// GetPageTypeName.
		/// </summary>
		private readonly string pageKey = StringLookup.Get(-1417733358);
		private readonly string pageTypeName = StringLookup.Get(-1417733372);
		internal readonly MeasureSession session = new MeasureSession();

		/// <summary>
		/// Shared by all instances: the transform combo box, the point row and the store button,
		/// each bound to its property id with no options.
		/// </summary>
		private static readonly BindingSet bindings = new BindingSet(new BindingItem[]
		{
			new BindingItem(PageProperties.ControlBinding, PropertyIds.TransformModeId(), BindingOptions.BindingOption.None),
			new BindingItem(PageProperties.PointBinding, PropertyIds.PointInputId(), BindingOptions.BindingOption.None),
			new BindingItem(PageProperties.Button1Binding, PropertyIds.StoreButtonId(), BindingOptions.BindingOption.None)
		});

		public MeasurePage()
		{
			InitializeComponent();
			// Runs before the session is registered, so a new page starts with Clear and Report
			// shown and OK hidden.
			SetState(PageState.Standalone);
			RegisterSession(session);
			session.GetSetup().GetParameters().SetOptions(MeasureParameters.Options.Transformation);
			this.AddKeyBinding(new KeyBinding(PageProperties.OriginKey, BindingPriority.High));
			SetDefaultKey(PageProperties.PointKey);
			MeasureParameters parameters = session.GetSetup().GetParameters();
			// ORs KeepOrigin into the options read back instead of replacing them with a plain
			// SetOptions call.
			parameters.SetOptions(parameters.GetOptions() | MeasureParameters.Options.KeepOrigin);
			MeasureEvents.Attach(this, session, PageProperties.PointKey, PageProperties.OriginKey, session.GetSetup().GetParameters());
			// Item order fixes the combo indices 0, 1 and 2, which the switch below and
			// ApplyTransformMode both rely on.
			AddItem(PageProperties.ControlBinding, LocalizedStrings.GetLocalizedText048());
			AddItem(PageProperties.ControlBinding, LocalizedStrings.GetLocalizedText049());
			AddItem(PageProperties.ControlBinding, LocalizedStrings.GetLocalizedText047());
			// For example, a stored LSAdjustment selects index 2, which ApplyTransformMode maps
			// back to LSAdjustment. Any other mode is logged and no index is selected.
			switch (AppContext.GetSettings().GetMeasureSettings().TransformMode)
			{
				case MeasureSession.TransformMode.Xform_Identity:
					SetSelectedIndex(PageProperties.ControlBinding, 0);
					break;
				case MeasureSession.TransformMode.Xform_Similarity:
					SetSelectedIndex(PageProperties.ControlBinding, 1);
					break;
				case MeasureSession.TransformMode.LSAdjustment:
					SetSelectedIndex(PageProperties.ControlBinding, 2);
					break;
				default:
					Logger.Error(StringLookup.Get(-1417733329));
					break;
			}
			// The point row starts hidden, and RefreshStatus shows it once the session status
			// carries PointVisible.
			SetVisibility(PageProperties.PointBinding, Visibility.Collapsed);
		}

		public override string GetPageKey()
		{
			return pageKey;
		}

		public override PageInfo.PageFlags GetPageFlags()
		{
			return PageInfo.PageFlags.Modeless;
		}

		public override string GetPageTypeName()
		{
			return pageTypeName;
		}

		public override bool InitializeMeasurement(int mode)
		{
			// Resets the page-level data sources before a new polar source is created and given
			// one station record with point number 5001.
			DataSourceFactory.Reset(this, DataSourceFactory.ResetMode.Page);
			GDataSource dataSource = DataSourceFactory.Create(GDataSource.DataContentsTypes.Polar, StringLookup.Get(-1417733251));
			StationRecord station = new StationRecord();
			station.SetId(new GPntId(5001));
			station.SetAttributes(DataObjectAttributes.Station);
			dataSource.Add(station);
			MeasureContext context = new MeasureContext();
			// Indexing with [0] needs the station record to hold at least one measurement, or it
			// throws.
			MeasureParameters.Load(station.GetMeasurements()[0], context, session.GetSetup().GetParameters(), ExecuteFlags.None);
			// Disables the column whose target point number is 5004 and hides the one numbered 29.
			// First throws if either column is missing.
			session.GetSetup().GetParameters().Columns.Where(c => c.GetDefinition().GetTarget().GetId().GetNumber() == 5004).First().IsEnabled = false;
			session.GetSetup().GetParameters().Columns.Where(c => c.GetDefinition().GetTarget().GetId().GetNumber() == 29).First().IsVisible = false;
			ShowStation(PageProperties.PointKey, session.GetSetup().GetParameters().GetStation());
			SetHeight(PageProperties.PointKey, ControlNames.SignalHeight, session.GetSetup().GetParameters().GetSignalHeight());
			UpdatePreview(null);
			return true;
		}

		public override BindingSet GetBindings()
		{
			return bindings;
		}

		public PageState GetState()
		{
			return state;
		}

		/// <summary>
		/// Only Embedded and Standalone change button visibility, and any other state leaves it as
		/// it was. Embedded also resets the dialog mode to Default.
		/// </summary>
		public void SetState(PageState value)
		{
			state = value;
			if (state == PageState.Embedded)
			{
				SetMode(DialogMode.Default);
				SetVisibility(PageProperties.OkButtonBinding, Visibility.Visible);
				SetVisibility(PageProperties.ClearButtonBinding, Visibility.Collapsed);
				SetVisibility(PageProperties.ReportButtonBinding, Visibility.Collapsed);
			}
			if (state == PageState.Standalone)
			{
				SetVisibility(PageProperties.OkButtonBinding, Visibility.Collapsed);
				SetVisibility(PageProperties.ClearButtonBinding, Visibility.Visible);
				SetVisibility(PageProperties.ReportButtonBinding, Visibility.Visible);
			}
		}

		public void ConnectSession()
		{
			MeasureParameters parameters = session.GetSetup().GetParameters();
			parameters.SetOwner(this);
			parameters.SetPointKey(PageProperties.PointKey);
			parameters.SetOriginKey(PageProperties.OriginKey);
		}

		public void ShowPointHeight(GPntId pointId, GHeight height)
		{
			SetPointId(PageProperties.PointKey, pointId);
			SetHeight(PageProperties.PointKey, ControlNames.SignalHeight, height);
		}

		/// <summary>
		/// Only measurement data changes redraw the preview, and every change returns true.
		/// </summary>
		internal override bool OnDataChanged(ProjectObject data, DataKey key, ChangeSource source, ChangeArgs args = null)
		{
			if (data is GMeasData)
			{
				UpdatePreview(null);
			}
			return true;
		}

		/// <summary>
		/// The checks are separate ifs, so the event kinds are tested one after another. Every
		/// match except the store button only redraws the preview.
		/// </summary>
		internal override void OnSessionEvent(CommandArgs args)
		{
			if (args.GetKind() == CellKind.Button)
			{
				if (args.GetBinding() == PageProperties.PointBinding)
				{
					UpdatePreview(null);
				}
				if (args.GetBinding() == PageProperties.Button1Binding)
				{
					// If no point id can be read, nothing is stored and no result is created.
					if (!TryStorePoint(args))
					{
						return;
					}
					MeasureResult result = session.CreateResult(session.GetSetup().GetParameters());
					// CreateResult may return null, and then no result is added.
					if (result != null)
					{
						AppContext.GetResults().AddResult(result);
					}
				}
			}
			if (args.GetKind() == CellKind.Cleared)
			{
				UpdatePreview(null);
			}
			if (args.GetKind() == CellKind.ComboBox && args.GetBinding() == PageProperties.ControlBinding)
			{
				UpdatePreview(null);
			}
			if (args.GetKind() == CellKind.Updated)
			{
				UpdatePreview(null);
			}
		}

		/// <summary>
		/// Returns false before touching the session if the point id cannot be read. Otherwise it
		/// writes the id into the station and the signal height into the parameters.
		/// </summary>
		internal bool TryStorePoint(CommandArgs args)
		{
			GPntId pointId;
			if (!TryGetPointId(PageProperties.PointKey, out pointId, args, FormatStyle.LookupFlags.All))
			{
				return false;
			}
			session.GetSetup().GetParameters().GetStation().SetId(pointId);
			session.GetSetup().GetParameters().SetSignalHeight(GetHeight(PageProperties.PointKey, ControlNames.SignalHeight, null, FormatStyle.LookupFlags.All));
			return true;
		}

		/// <summary>
		/// An unknown index is logged and returns false without storing the point. For a known
		/// index the mode is set first, so it stays set even if storing the point then fails.
		/// </summary>
		internal override bool ApplyTransformMode(CommandArgs args)
		{
			switch (GetSelectedIndex(PageProperties.ControlBinding))
			{
				case 0:
					session.GetSetup().SetTransformMode(MeasureSession.TransformMode.Xform_Identity);
					break;
				case 1:
					session.GetSetup().SetTransformMode(MeasureSession.TransformMode.Xform_Similarity);
					break;
				case 2:
					session.GetSetup().SetTransformMode(MeasureSession.TransformMode.LSAdjustment);
					break;
				default:
					Logger.Error(StringLookup.Get(-1417733263));
					return false;
			}
			if (!TryStorePoint(args))
			{
				return false;
			}
			return true;
		}

		internal override void OnDeactivate(CommandArgs args)
		{
			// Embedded pages keep their origin and point input on deactivation, and every other
			// state clears both.
			if (GetState() != PageState.Embedded)
			{
				ClearInput(PageProperties.OriginKey);
				ClearInput(PageProperties.PointKey);
			}
		}

		internal override void ShowCoordinates(CommandArgs args)
		{
			ShowField(PageProperties.PointKey, ControlNames.X);
			ShowField(PageProperties.PointKey, ControlNames.Y);
			ShowField(PageProperties.PointKey, ControlNames.Z);
		}

		/// <summary>
		/// Turns the highlight and the preview off before running. StorePoint is ORed in after
		/// Report is set, so a standalone page with a visible point row requests both.
		/// </summary>
		internal override bool SaveValues(CommandArgs args)
		{
			Highlighter.Show(null);
			session.GetSetup().GetParameters().SetPreview(false);
			if (GetState() == PageState.Standalone)
			{
				session.SetFlags(ExecuteFlags.Report);
			}
			if (IsVisible(PageProperties.PointBinding))
			{
				MeasureSession current = session;
				current.SetFlags(current.GetFlags() | ExecuteFlags.StorePoint);
			}
			bool succeeded = session.Run(args);
			// The station is committed only after a successful run that produced a result, while
			// the events are updated in every case.
			if (succeeded && session.HasResult())
			{
				session.GetSetup().GetParameters().CommitStation();
			}
			MeasureEvents.Update(this, session.GetSetup().GetParameters());
			return succeeded;
		}

		internal override void RefreshStatus(CommandArgs args)
		{
			// Takes the station from the session status rather than the parameters. The
			// PointVisible flag then decides whether the point row is shown.
			ShowStation(PageProperties.PointKey, session.GetStatus().GetStation());
			MeasureEvents.Update(this, session.GetSetup().GetParameters());
			if ((session.GetStatus().GetFlags() & MeasureSession.SessionFlags.PointVisible) != 0)
			{
				SetVisibility(PageProperties.PointBinding, Visibility.Visible);
				return;
			}
			SetVisibility(PageProperties.PointBinding, Visibility.Collapsed);
		}

		public override void ApplyLayout(LayoutInfo layout)
		{
			session.ApplyLayout(layout);
			UpdatePreview(null);
		}

		internal override CommandResult GetAccessMode(CommandArgs args)
		{
			return CommandResult.Always;
		}

		/// <summary>
		/// ControlBinding and PointBinding share the Control1 name but differ by key.
		/// Button1Binding shares ControlKey with the combo box, and the three dialog buttons share
		/// ButtonKey and differ only by control name.
		/// </summary>
		internal sealed class PageProperties : ColumnKeyBase
		{
			internal static readonly DataKey OriginKey = new DataKey(0);
			internal static readonly DataKey ControlKey = new DataKey(2);
			internal static readonly DataKey PointKey = new DataKey(1);
			internal static readonly DataKey ButtonKey = new DataKey(20);
			internal static readonly PropertyBinding ControlBinding = new PropertyBinding(ControlKey, ControlNames.Control1);
			internal static readonly PropertyBinding PointBinding = new PropertyBinding(PointKey, ControlNames.Control1);
			internal static readonly PropertyBinding OkButtonBinding = new PropertyBinding(ButtonKey, ControlNames.BtnOk);
			internal static readonly PropertyBinding ClearButtonBinding = new PropertyBinding(ButtonKey, ControlNames.BtnClearDialog);
			internal static readonly PropertyBinding ReportButtonBinding = new PropertyBinding(ButtonKey, ControlNames.BtnShowReport);
			internal static readonly PropertyBinding Button1Binding = new PropertyBinding(ControlKey, ControlNames.Button1);
		}
	}
}
