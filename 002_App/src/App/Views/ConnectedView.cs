/*
 * Builds a table of thirteen per-tab handlers for a settings view, then loads the view and
 * attaches two text editors. Each OperationRequest ties a tab control id and a caption looked up
 * by resource number to up to three delegates. As the inline delegates show, the first reads the
 * tab's controls into the user settings and returns whether that succeeded, the second fills the
 * controls from the settings, and the third reacts to commands such as button clicks and selection
 * changes. The table is complete before InitializeComponent runs. After it, the previously
 * selected tab is restored from a static index. All handlers work on the user settings obtained
 * through AppHost.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Settings;

using MeasureFlags = ValueFormatter.ParseOptions;
namespace App.Views
{
	public sealed partial class ConnectedView
	{
		public ConnectedView()
		{
			// The array size must match the highest slot used; index 12 is the last, so adding a
			// tab means enlarging it.
			this.Handlers = new OperationRequest[13];
			// Arguments are, in order: tab id, caption, the apply delegate, the fill delegate and
			// the command delegate. A null leaves that role empty, as the command delegate in
			// slots 1, 4 and 5 and the apply delegate in slot 12.
			this.Handlers[0] = new OperationRequest(ConnectedView.ControlIds.PageGroup100Tab1, ResourceLookup.LookupString(1405754951), new OperationRequest.CancelCheck(this.SaveToSettings), new OperationRequest.CompletionCallback(this.LoadFromSettings), new OperationRequest.ProgressCallback(this.HandleCommand));
			this.Handlers[1] = new OperationRequest(ConnectedView.ControlIds.PageGroup200Tab2, ResourceLookup.LookupString(1405754799), new OperationRequest.CancelCheck(this.ApplyInstrumentSettings), new OperationRequest.CompletionCallback(this.LoadDisplayValues), null);
			this.Handlers[2] = new OperationRequest(ConnectedView.ControlIds.PageGroup300Tab3, ResourceLookup.LookupString(1405754814), new OperationRequest.CancelCheck(this.ReadInstrumentPanel), new OperationRequest.CompletionCallback(this.FillInstrumentPanel), new OperationRequest.ProgressCallback(this.HandleDataChanged));
			this.Handlers[3] = new OperationRequest(ConnectedView.ControlIds.PageGroup1100Tab11, ResourceLookup.LookupString(1405754767), new OperationRequest.CancelCheck(this.ActivateProfile), new OperationRequest.CompletionCallback(this.LoadStartupOptions), new OperationRequest.ProgressCallback(this.HandleCommand2));
			this.Handlers[4] = new OperationRequest(ConnectedView.ControlIds.PageGroup400Tab4, ResourceLookup.LookupString(1405754775), new OperationRequest.CancelCheck(delegate()
			{
				// The reduction settings are marked modified before any field is read, so they
				// stay marked even when parsing fails below.
				ReductionSettings reductions = AppHost.GetUserSettings().GetReductionSettings();
				reductions.SetModified(true);
				MeasureKind formatter = GeometryFactory.GetMeasureKind();
				bool result;
				try
				{
					// Each value is written into the settings as soon as it is read. A failure
					// further down returns false but keeps the earlier fields; for example, a bad
					// precision still leaves the new prefix and the X, Y and Z reductions stored.
					string prefixText = this.GetText(new ControlBinding(ConnectedView.ControlIds.PageGroup401, CoordinateField.Prefix), MeasureFlags.PrefixDefaults, null);
					// The extend-prefix checkbox is stored before the prefix text is parsed, so it
					// is saved even when that parse fails.
					AppHost.GetUserSettings().GetReductionSettings().ExtendPrefixOnReduction = this.IsChecked(ConnectedView.ControlIds.PageGroup401Control1);
					GNumPrefix gnumPrefix;
					// An unparsable prefix ends the apply with false before any coordinate
					// reduction is touched.
					if (!formatter.TryParsePrefix2(prefixText, out gnumPrefix, MeasureFlags.Plain))
					{
						result = false;
					}
					else
					{
						reductions.SetNumberPrefix(gnumPrefix);
						reductions.XCoordReduction = this.GetNumber(new ControlBinding(ConnectedView.ControlIds.PageGroup401, CoordinateField.X), MeasureFlags.Plain);
						reductions.YCoordReduction = this.GetNumber(new ControlBinding(ConnectedView.ControlIds.PageGroup401, CoordinateField.Y), MeasureFlags.Plain);
						reductions.ZCoordReduction = this.GetNumber(new ControlBinding(ConnectedView.ControlIds.PageGroup401, CoordinateField.Z), MeasureFlags.Plain);
						GPntPrec preciseness;
						// Precision, type and origin are each read with the Silent flag; the first
						// one that fails stops the chain and returns false.
						if (!this.TryReadPrecision(ConnectedView.ControlIds.PageGroup401, out preciseness, null, MeasureFlags.Silent))
						{
							result = false;
						}
						else
						{
							reductions.DefaultPrecision = preciseness;
							GPntType type;
							if (!this.TryReadType(ConnectedView.ControlIds.PageGroup401, out type, null, MeasureFlags.Silent))
							{
								result = false;
							}
							else
							{
								reductions.DefaultType = type;
								GPntOrigin origin;
								if (!this.TryReadOrigin(ConnectedView.ControlIds.PageGroup401, out origin, null, MeasureFlags.Silent))
								{
									result = false;
								}
								else
								{
									reductions.DefaultOrigin = origin;
									// The first checked option wins. CW applies if the first
									// control is checked, otherwise CCW if the second is, and
									// Other when neither is.
									if (this.IsChecked(ConnectedView.ControlIds.PageGroup402Control1))
									{
										reductions.Reduction = ReductionSettings.ReductionMode.CW;
									}
									else if (this.IsChecked(ConnectedView.ControlIds.PageGroup402Control2))
									{
										reductions.Reduction = ReductionSettings.ReductionMode.CCW;
									}
									else
									{
										reductions.Reduction = ReductionSettings.ReductionMode.Other;
									}
									// The change notification is raised only on this fully
									// successful path, after every field has been stored.
									EventBus.Raise(NotificationKind.ReductionsChanged, null);
									result = true;
								}
							}
						}
					}
				}
				catch
				{
					// Any exception from reading or parsing becomes a false result instead of
					// leaving the delegate.
					result = false;
				}
				return result;
			}), new OperationRequest.CompletionCallback(this.FillPointPanel), null);
			this.Handlers[5] = new OperationRequest(ConnectedView.ControlIds.PageGroup500Tab5, ResourceLookup.LookupString(1405754878), new OperationRequest.CancelCheck(this.ReadMeasurementPanel), new OperationRequest.CompletionCallback(this.FillMeasurementPanel), null);
			this.Handlers[6] = new OperationRequest(ConnectedView.ControlIds.PageGroup600Tab6, ResourceLookup.LookupString(1405754827), new OperationRequest.CancelCheck(this.ApplySelectedPointCode), new OperationRequest.CompletionCallback(this.FillPointCodeList), new OperationRequest.ProgressCallback(this.HandleFileCommand));
			this.Handlers[7] = new OperationRequest(ConnectedView.ControlIds.PageGroup700Tab7, ResourceLookup.LookupString(1405754834), new OperationRequest.CancelCheck(this.ApplyGeneralOptions), new OperationRequest.CompletionCallback(this.LoadGeneralOptions), new OperationRequest.ProgressCallback(this.HandleGeneralCommand));
			this.Handlers[8] = new OperationRequest(ConnectedView.ControlIds.PageGroup800Tab8, ResourceLookup.LookupString(1405754685), new OperationRequest.CancelCheck(this.ApplyReportSettings), new OperationRequest.CompletionCallback(delegate()
			{
				ReportSettings reports = AppHost.GetUserSettings().GetReportSettings();
				// Seven report dimension flags are mirrored one-to-one into the checkboxes of
				// group 801, each passed as a non-null bool?.
				this.SetChecked(ConnectedView.ControlIds.PageGroup801Control1, new bool?(reports.DimensionEq));
				this.SetChecked(ConnectedView.ControlIds.PageGroup801Control2, new bool?(reports.DimDist));
				this.SetChecked(ConnectedView.ControlIds.PageGroup801Control3, new bool?(reports.DimX));
				this.SetChecked(ConnectedView.ControlIds.PageGroup801Control4, new bool?(reports.DimY));
				this.SetChecked(ConnectedView.ControlIds.PageGroup801Control5, new bool?(reports.DimZ));
				this.SetChecked(ConnectedView.ControlIds.PageGroup801Control6, new bool?(reports.DimRelative));
				this.SetChecked(ConnectedView.ControlIds.PageGroup801Control7, new bool?(reports.DimAbsolute));
			}), new OperationRequest.ProgressCallback(HandleFontCommand));
			this.Handlers[9] = new OperationRequest(ConnectedView.ControlIds.PageGroup900Tab9, ResourceLookup.LookupString(1405754632), new OperationRequest.CancelCheck(this.ReloadLayoutSelection), new OperationRequest.CompletionCallback(this.RefreshLayoutList), new OperationRequest.ProgressCallback(delegate(CommandArgs command)
			{
				// Only a selection change on the layout list refreshes the details; selection
				// changes from other sources are ignored.
				if (command.GetKey() == CommandId.SelectionChanged && command.GetSource() == ConnectedView.ControlIds.PageGroup901Control1)
				{
					this.ShowLayoutDetails(null);
				}
				if (command.GetKey() == CommandId.ButtonClick)
				{
					// The three checks are independent, but each compares against a different
					// button, so one click runs at most one action.
					if (command.GetSource() == ConnectedView.ControlIds.PageGroup902Button1)
					{
						this.SaveLayout();
					}
					if (command.GetSource() == ConnectedView.ControlIds.PageGroup902Button2)
					{
						this.DeleteLayout();
					}
					if (command.GetSource() == ConnectedView.ControlIds.PageGroup902Button3)
					{
						this.NewLayout();
					}
				}
			}));
			this.Handlers[10] = new OperationRequest(ConnectedView.ControlIds.PageGroup1000Tab10, ResourceLookup.LookupString(1405754647), new OperationRequest.CancelCheck(delegate()
			{
				// The report is saved before the report name is touched, so it is stored even if
				// the label below fails to compile.
				this.SaveReport();
				InstrumentSettings display = AppHost.GetUserSettings().GetInstrumentSettings();
				display.SetModified(true);
				// The report name is cleared first. An empty selection, a compile failure or an
				// exception therefore leaves it empty rather than pointing at the previous file.
				display.ReportName = string.Empty;
				string fileName = this.GetSelectedValue(ConnectedView.ControlIds.PageGroup1001Edit1) as string;
				if (string.IsNullOrEmpty(fileName))
				{
					// No file selected counts as a successful apply, with the report name
					// cleared.
					return true;
				}
				try
				{
					// The label file is loaded for the report host and compiled. Only a successful
					// compile copies its header into the report name.
					RecordFormatter result = LabelStorage.LoadLabel(fileName, RecordFormatter.FormatHost.Report);
					if (!result.Compile())
					{
						// A compile failure rejects the apply and leaves the report name empty.
						return false;
					}
					display.ReportName = result.GetHeader();
					ClipboardHelper.CanUseGates();
				}
				catch
				{
					// An exception is only logged. Control then falls through to return true, so
					// the apply still succeeds.
					Logger.Log(ResourceLookup.LookupString(1405754408));
				}
				return true;
			}), new OperationRequest.CompletionCallback(this.RefreshReportList), new OperationRequest.ProgressCallback(this.HandleReportCommand));
			this.Handlers[11] = new OperationRequest(ConnectedView.ControlIds.PageGroup1300Tab13, ResourceLookup.LookupString(1405754750), new OperationRequest.CancelCheck(this.LoadDxfSettings), new OperationRequest.CompletionCallback(delegate()
			{
				DxfSettings dxfsettings = AppHost.GetUserSettings().GetDxfSettings();
				this.SetChecked(ConnectedView.ControlIds.PageGroup1301Control1, new bool?(dxfsettings.CheckAddModelProperties));
				this.SetChecked(ConnectedView.ControlIds.PageGroup1301Control2, new bool?(dxfsettings.RemoveExtDXF));
				this.SetChecked(ConnectedView.ControlIds.PageGroup1301Control3, new bool?(dxfsettings.SetDimLinetype));
				this.SetChecked(ConnectedView.ControlIds.PageGroup1301Control4, new bool?(dxfsettings.SetProperLinetype));
				// The stored value is placed into a resource format, and the result goes through
				// string.Format again with no arguments. That second pass parses it as a format
				// string, so doubled braces collapse to single ones and any remaining placeholder
				// throws FormatException.
				this.SetText(ConnectedView.ControlIds.PageGroup1301Edit1, string.Format(string.Format(ResourceLookup.LookupString(1405754398), dxfsettings.DimLTypePattern), Array.Empty<object>()));
				this.SetText(ConnectedView.ControlIds.PageGroup1301Edit2, string.Format(string.Format(ResourceLookup.LookupString(1405754398), dxfsettings.DimLtypeSpecExpr), Array.Empty<object>()));
				this.SetText(ConnectedView.ControlIds.PageGroup1301Edit3, string.Format(string.Format(ResourceLookup.LookupString(1405754398), dxfsettings.DimLtypeTxtExpr), Array.Empty<object>()));
				// The four linetype names are shown exactly as stored, without formatting.
				this.SetText(ConnectedView.ControlIds.PageGroup1302Edit1, dxfsettings.LtNameCenter);
				this.SetText(ConnectedView.ControlIds.PageGroup1302Edit2, dxfsettings.LtNameHidden);
				this.SetText(ConnectedView.ControlIds.PageGroup1302Edit3, dxfsettings.LtNamePhantom);
				this.SetText(ConnectedView.ControlIds.PageGroup1302Edit4, dxfsettings.LtNameDashdot);
				// This edit uses a different resource format from the three above, with the same
				// two-pass formatting.
				this.SetText(ConnectedView.ControlIds.PageGroup1303Edit10, string.Format(string.Format(ResourceLookup.LookupString(1405754387), dxfsettings.LinetypeTableSystemPattern), Array.Empty<object>()));
				this.SetText(ConnectedView.ControlIds.PageGroup1303Edit1, dxfsettings.LinetypeTableSystemCenterRelLengths);
				this.SetText(ConnectedView.ControlIds.PageGroup1303Edit2, dxfsettings.LinetypeTableSystemPhantomRelLengths);
				this.SetText(ConnectedView.ControlIds.PageGroup1303Edit3, dxfsettings.LinetypeTableSystemDashdotRelLengths);
			}), new OperationRequest.ProgressCallback(this.OnRefresh));
			// This tab has no apply delegate, so nothing from it is written back to the settings.
			this.Handlers[12] = new OperationRequest(ConnectedView.ControlIds.PageGroup1200Tab12, ResourceLookup.LookupString(1405754702), null, new OperationRequest.CompletionCallback(this.RefreshTimestamp), new OperationRequest.ProgressCallback(delegate(CommandArgs command)
			{
				if (command.GetKey() == CommandId.ButtonClick && command.GetSource() == ConnectedView.ControlIds.PageGroup1201Button1)
				{
					// The timestamp text is refreshed whatever EnsureDictionaries returns; only a
					// true result shows the information message.
					bool flag = DictionaryImporter.EnsureDictionaries();
					this.SetTimestampText();
					if (flag)
					{
						AppHost.ShowErrorMessage(LogLevel3.Information, ErrorMessages2.GetMessage45(), null, null, MessageOptions.None);
					}
				}
			}));
			// InitializeComponent runs after the handler table is complete and before any control
			// is resolved, so the controls used below exist.
			this.InitializeComponent();
			// The index is applied only when it falls within the current tab count; an index of 20
			// with fewer tabs is ignored, and the default selection stays.
			if (ConnectedView.lastSelectedIndex >= 0 && ConnectedView.lastSelectedIndex < this.ProfileTabs.Items.Count)
			{
				this.ProfileTabs.SelectedIndex = ConnectedView.lastSelectedIndex;
			}
			// The two editor hosts differ in the severity they are given: Error for the layout
			// editor in group 902, Critical for the one in group 1002.
			this.layoutEditor = new TextEditorHost(this, this.ResolveElement(ConnectedView.ControlIds.PageGroup902Edit1), MessageTypes.Severity.Error);
			this.advancedCommand = new TextEditorHost(this, this.ResolveElement(ConnectedView.ControlIds.PageGroup1002Edit1), MessageTypes.Severity.Critical);
		}

		

		/// <summary>
		/// Indexed by slot, not by tab number: slot 3 holds tab 11 and slot 11 holds tab 13.
		/// </summary>
		private OperationRequest[] Handlers;

		

		private bool isInitialized;

		

		/// <summary>
		/// Looked up once per instance by the field initializer, which runs before the constructor
		/// body.
		/// </summary>
		private readonly string title = ResourceLookup.LookupString(1405771204);

		

		private readonly TextEditorHost layoutEditor;

		

		private readonly TextEditorHost advancedCommand;

		

		/// <summary>
		/// Maps nine tolerance kinds to their edit controls in groups 1101 to 1106; group 1104 has
		/// no entry.
		/// </summary>
		private List<ConnectedView.SettingPair> Entries = new List<ConnectedView.SettingPair>
		{
			new ConnectedView.SettingPair(ToleranceKind.TOL_INTERSECTANGLE, ConnectedView.ControlIds.PageGroup1101Edit1),
			new ConnectedView.SettingPair(ToleranceKind.TOL_OR, ConnectedView.ControlIds.PageGroup1102Edit1),
			new ConnectedView.SettingPair(ToleranceKind.TOL_OR_RAD, ConnectedView.ControlIds.PageGroup1102Edit2),
			new ConnectedView.SettingPair(ToleranceKind.TOL_OR_HEIGHT, ConnectedView.ControlIds.PageGroup1103Edit1),
			new ConnectedView.SettingPair(ToleranceKind.TOL_2DIST, ConnectedView.ControlIds.PageGroup1105Edit1),
			new ConnectedView.SettingPair(ToleranceKind.TOL_TR_ANGLE, ConnectedView.ControlIds.PageGroup1105Edit2),
			new ConnectedView.SettingPair(ToleranceKind.TOL_TR_POS, ConnectedView.ControlIds.PageGroup1105Edit3),
			new ConnectedView.SettingPair(ToleranceKind.TOL_XFORM, ConnectedView.ControlIds.PageGroup1106Edit1),
			new ConnectedView.SettingPair(ToleranceKind.TOL_SCALEFACTOR, ConnectedView.ControlIds.PageGroup1106Edit2)
		};

		

		/// <summary>
		/// Static, so one value is shared by every instance. It starts at 0, and the constructor
		/// reads it to restore the selected tab.
		/// </summary>
		private static int lastSelectedIndex;

		

		private List<ListItem> layoutItems = new List<ListItem>();

		

		private List<ListItem> pendingRemovals = new List<ListItem>();
	}
}
