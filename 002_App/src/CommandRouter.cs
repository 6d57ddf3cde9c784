/*
 * Turns text commands into actions in a WPF application and shows progress for long work in a
 * window. ProgressController opens a ProgressWindow when it is built and keeps a minimum, maximum
 * and position for its bar, redrawing only when the rounded percentage changes; closing the window
 * sets the flag IsUpgraded returns. CommandRouter.Execute splits input into a command word and a
 * parameter tail with SplitCommand, matches the word case-insensitively against fixed names and
 * passes the tail to a helper. The static _debug and _recorder fields persist between calls, so
 * settings and the session recorder carry over from one command to the next.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using System.Windows.Threading;
using Microsoft.Win32;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// The window is created and shown in the constructor, so an instance has to be made on a thread
/// that can own WPF windows.
/// </summary>
internal class ProgressController : IStorageSession, IDisposable {
	private ProgressWindow dialog;   // Window
	private Button closeButton;
	private long minimum,
	             maximum,
	             position;
	/// <summary>
	/// Starts at -1 so the first in-range position always redraws, because positions between
	/// minimum and maximum give 0 to 100.
	/// </summary>
	private int lastPercent = -1;

	private string text;

	public ProgressController() {
		this.dialog = new ProgressWindow();
		// Close goes through this handler, whether the user closes the window or Flush calls
		// Close, so IsUpgraded returns true afterwards in both cases.
		this.dialog.Closed += (s, e) => this.OnWindowClose(s, new RoutedEventArgs());
		this.dialog.Show();
	}

	public long GetPosition() {
		return this.position;
	}

	public void SetPosition(long value) {
		this.position = value;
		this.RefreshProgress(this.position);
	}

	public void SetTitle(string value) {
		((Window)this.dialog).Title = value;
	}

	public string GetText() {
		return this.text;
	}

	/// <summary>
	/// Null or empty becomes an empty string; CR and LF each become a space, so "a\r\nb" shows as
	/// "a  b" on one line.
	/// </summary>
	public void SetFileName(string value) {
		if (String.IsNullOrEmpty(value)) {
			this.text = string.Empty;
		} else {
			this.text = value.Replace('\r', ' ').Replace('\n', ' ');
		}

		this.dialog.StatusText.Text = this.text;
		this.dialog.UpdateLayout();
	}

	private bool visible;

	public bool IsOpen() {
		return this.visible;
	}

	/// <summary>
	/// The flag that IsOpen returns is stored before the null check, so it changes even when there
	/// is no dialog whose panel could be toggled.
	/// </summary>
	public void SetReadOnly(bool value) {
		this.visible = value;
		if (this.dialog == null) {
			Logger.Log(CacheDecoder.LookupString(1405756196));
			return;
		}

		this.dialog.SetPanelVisible(value);
	}

	private bool status = false;

	public bool IsUpgraded() {
		return this.status;
	}

	void SetStatus(bool status) {
		this.status = status;
	}

	void OnWindowClose(object sender, RoutedEventArgs e) {
		this.SetStatus(true);
	}

	/// <summary>
	/// A bar without range, for a step whose length is not known.
	/// </summary>
	public void SetIndeterminate(bool value) {
		this.dialog.ProgressIndicator.IsIndeterminate = value;
	}

	/// <summary>
	/// Call this before setting positions: when maximum is not above minimum, RefreshProgress skips
	/// every update and the bar never moves.
	/// </summary>
	public void SetRange(long lMin, long lMax) {
		this.minimum = lMin;
		this.maximum = lMax;

		// Progress bar
		this.dialog.ProgressIndicator.Minimum = lMin;
		this.dialog.ProgressIndicator.Maximum = lMax;
	}

	void RefreshProgress(long curVal) {
		// Calculate the percent
		long spread = this.maximum - this.minimum;
		if (spread > 0) {
			// Rounds half up for positions in range: with minimum 0, maximum 200 and position 101,
			// 50.5 + 0.5 gives 51.
			int p = (int)((curVal - this.minimum) / (double)spread * 100 + 0.5);
			if (p != this.lastPercent) {
				this.dialog.ProgressIndicator.Value = curVal;
				// Invoke blocks until this assignment has run at Background priority on the bar's
				// dispatcher.
				this.dialog.ProgressIndicator.Dispatcher.Invoke(new Func<double>(() => {
					return this.dialog.ProgressIndicator.Value = curVal;
				}), DispatcherPriority.Background);
				this.lastPercent = p;
				AppHost.FlushUiQueue(); // DoEvents
				this.dialog.UpdateLayout();
			}
		}
	}

	public void SetStatusKind(StatusTypes.StatusKind kind = StatusTypes.StatusKind.Generic) { }

	public void Flush() {
		this.dialog.Close();
	}

	/// <summary>
	/// Null text leaves the status line as it is. The position always moves up by one, so after
	/// SetRange(0, n), n calls bring the bar to 100%.
	/// </summary>
	public void SetKey(string text) {
		if (text != null) {
			this.SetFileName(text);
		}

		this.SetPosition(this.GetPosition() + 1);
	}

	public void Dispose() { }
}

public static class CommandRouter {
	static bool _debug = false;
	static PointRecorder _recorder;

	/// <summary>
	/// After trimming, a space at index 0 is impossible, so i &lt;= 0 means there is no space. A
	/// lone word comes back with its case as typed and the result is false. Otherwise " open  a.txt
	/// " gives "OPEN" and "a.txt". Only a space splits, so a tab stays inside the command word.
	/// </summary>
	public static bool SplitCommand(string inFull, out string outCommand, out string optParam) {
		inFull = inFull.Trim();
		int i = inFull.IndexOf(' ');
		if (i <= 0) {
			outCommand = inFull;
			optParam = String.Empty;
			return false;
		}

		outCommand = inFull.Substring(0, i).Trim().ToUpper();
		optParam = inFull.Substring(i + 1).Trim();
		return true;
	}

	public static void PostMessage(string className) {
		MessageBus.Enqueue(new NameHolder(className));
	}

	/// <summary>
	/// Case-insensitive; two nulls compare equal, and null against text does not.
	/// </summary>
	public static bool EqualsIgnoreCase(string a, string b) => String.Compare(a, b, true) == 0;

	/// <summary>
	/// Null never matches, so a missing value counts as false.
	/// </summary>
	public static bool IsTrue(string cmd) {
		if (EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405705630)) || EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405699136)) || EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405705623))) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Logs every input before dispatch. A command that matches no branch falls through to false,
	/// and any exception from a branch or helper is logged and also gives false.
	/// </summary>
	public static bool Execute(string input) {
		try {
			Logger.WriteLog(CacheDecoder.LookupString(1405705706) + input, null);
			string cmd;
			SplitCommand(input, out cmd, out string args);
			if (_debug) {
				AppHost.ShowErrorMessage(LogLevel3.Info, input, null, null, MessageOptions.None);
			}

			if (EqualsIgnoreCase(cmd, DdeConstants.PointCommand)) {
				StationRecord coords = new StationRecord();
				using (IniFile ini = new IniFile()) {
					GPoint origin = new GPoint(GDataObject.CreationOptions.Unknown);
					origin.SetPntCode((GPntCode)HostRouter.GetDefaultLabel());
					coords.SetOrigin(origin);
					// The parsed point starts from the origin set just above, so that origin's
					// label code acts as the default.
					coords.SetOrigin(RecordFormat.ParsePoint(args, coords.GetOrigin(), CacheDecoder.LookupString(1405707080)));
				}

				// True only when dispatch succeeds and the record's instrument is not enabled
				// afterwards.
				return HostRouter.TryDispatch(coords) && !coords.GetInstrument().IsEnabled();
			}
			else if (EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405705720))) {
				Application.Current.Shutdown();
				return true;
			}
			else if (EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405705715))) {
				AppHost.ShowErrorMessage(LogLevel3.Info, CacheDecoder.LookupString(1405705670), null, null, MessageOptions.None);
				return true;
			}
			else if (EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405705514))) {
				// _recorder is passed by ref, so a recorder created or replaced inside is kept for
				// later session commands.
				return ApplySessionCommand(args, ref _recorder);
			}
			else if (EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405705529))) {
				return ShowMessage(args);
			}
			else if (EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405705484))) {
				return LoadSettings(args);
			}
			else if (EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405705478))) {
				// Invoke runs the helper on the UI thread and waits for it, but its result is
				// dropped, so this branch returns true even when opening fails.
				AppHost.GetUiDispatcher().Invoke((Action)(() => OpenDataSource(args)));
				return true;
			}
			else if (EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405705497))) {
				AppHost.GetUiDispatcher().Invoke((Action)(() => ActivateTool(args)));
				return true;
			}
			else if (EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405705580))) {
				IDisplayNamed z = ElementRegistry.FindByName(CacheDecoder.LookupString(1405705573));
				if (z != null) {
					return z.Matches(args);
				}

				AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString236(), null, null, MessageOptions.None);
				// Split never returns null or an empty array, so the follow-up command is built
				// from the first word of args even when args is empty.
				string[] tests_args = args.Split(' ');
				if (tests_args != null && tests_args.Length > 0) {
					Execute(CacheDecoder.LookupString(1405705598) + tests_args[0] + CacheDecoder.LookupString(1405705587));
				}

				return false;
			}
			else if (EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405699148))) {
				IDisplayNamed element = ElementRegistry.FindByName(CacheDecoder.LookupString(1405705536));
				if (element != null) {
					return element.Matches(args);
				}

				return false;
			}
			else if (EqualsIgnoreCase(cmd, CacheDecoder.LookupString(1405705389))) {
				// The handle is attached only when the registry lookup finds the element.
				if (ElementRegistry.FindByName(CacheDecoder.LookupString(1405705536)) != null) {
					return AttachHandle(args);
				}

				return false;
			}
		}
		catch (Exception ex) {
			Logger.Log(CacheDecoder.LookupString(1405705402), input, null, ex, Logger.LogOptions.None);
		}

		return false;
	}

	/// <summary>
	/// Each parsed pair is matched by name; pairs with other names are ignored. A later pair
	/// overrides an earlier one with the same name. Surrounding quotes are removed from values, and
	/// the result is always true.
	/// </summary>
	public static bool LoadSettings(string args) {
		TextParser olc = new TextParser();
		olc.SetWhitespace(CacheDecoder.LookupString(1405705452));
		olc.SetSeparators(CacheDecoder.LookupString(1405705445));
		olc.Parse(args);
		string arg;
		foreach (DisplayName x in olc.GetPairs()) {
			arg = x.GetDetail();
			arg = arg == null ? null : StringExtensions.TrimEnclosingChar(arg, '"');
			if (EqualsIgnoreCase(x.GetBaseName(), CacheDecoder.LookupString(1405705469))) {
				AppState.SetIsEnabled(IsTrue(arg));
			}

			if (EqualsIgnoreCase(x.GetBaseName(), CacheDecoder.LookupString(1405706772))) {
				// The debug flag also makes Execute echo each later input as an info message.
				_debug = IsTrue(arg);
				AppState.DisabledFeatures.Enabled = _debug;
			}
		}

		return true;
	}

	/// <summary>
	/// Needs at least two fields: the first, uppercased, picks the source kind and the second names
	/// the source. When a connection exists the result is true even if OpenSource returned null.
	/// </summary>
	public static bool OpenDataSource(string input) {
		TextParser olc = new TextParser();
		olc.SetWhitespace(CacheDecoder.LookupString(1405707080));
		TextParser args = olc;
		args.SplitFields(input);
		if (args.FieldCount() < 2) {
			return false;
		}

		if (args.GetFields()[0].ToUpper() == CacheDecoder.LookupString(1405705416)) {
			if (args.GetFields().Count < 2) {
				Logger.Log(CacheDecoder.LookupString(1405705439));
				return false;
			}

			if (DatabaseManager.IsConnected()) {
				GDataSource ds = DatabaseManager.OpenSource(args.GetFields()[1]);
				if (ds != null) {
					ds.DiscardChanges();
					AppHost.GetActiveDocument().OpenAccessor(ds, null);
				}

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The tail is split a second time. Only one subcommand is known, and it adds the remaining
	/// text as a row to the point list window.
	/// </summary>
	public static bool ActivateTool(string input) {
		SplitCommand(input, out string cmd, out string args);
		if (cmd.ToUpper() == CacheDecoder.LookupString(1405705225)) {
			PointListView view = AppHost.GetLogger().OpenWindow(typeof(PointListView)) as PointListView;
			if (view != null) {
				view.pointStore.AddRow(args);
				view.UpdateView(null);
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Parses name/value pairs. One pair names the window holder and another gives a hex value, for
	/// example "1A2B" gives 6699. If the value does not parse, the error is logged and the handle
	/// stays zero, and a holder that is found still gets that zero. The result is always true.
	/// </summary>
	public static bool AttachHandle(string input) {
		TextParser im = new TextParser();
		im.SetWhitespace(CacheDecoder.LookupString(1405707080));
		string menuName = string.Empty;
		nint pSender = System.IntPtr.Zero;
		im.Parse(input);
		foreach (DisplayName arg in im.GetPairs()) {
			if (arg.GetBaseName().ToUpper() == CacheDecoder.LookupString(1405705242)) {
				menuName = arg.GetDetail();
			}
			else if (arg.GetBaseName().ToUpper() == CacheDecoder.LookupString(1405705325)) {
				try {
					int ptr = System.Convert.ToInt32(arg.GetDetail(), 16);
					pSender = new System.IntPtr(ptr);
				}
				catch (Exception ex) {
					Logger.Log(CacheDecoder.LookupString(1405705312) + arg.GetDetail(), ex, Logger.LogOptions.None);
				}
			}
		}

		IWindowHandleHolder menu_glist = DragDropHelper.FindWindowHolder(menuName);
		if (menu_glist != null) {
			menu_glist.SetHandle(pSender);
		}

		return true;
	}

	/// <summary>
	/// Returns true and shows a message only when the line value is not blank; the layer value is
	/// optional and is passed with it.
	/// </summary>
	public static bool ShowMessage(string input) {
		TextParser jwx = new TextParser();
		jwx.SetWhitespace(CacheDecoder.LookupString(1405707080));
		jwx.SetSeparators(CacheDecoder.LookupString(1405705445));
		jwx.Parse(input);

		string value;
		string layer = null;
		string line = null;

		foreach (DisplayName arg in jwx.GetPairs()) {
			string parm = arg.GetBaseName().ToUpper();
			value = arg.GetDetail();
			if (value != null) {
				value = StringExtensions.TrimEnclosingChar(value, '"');
			}

			if (parm == CacheDecoder.LookupString(1405705311)) {
				layer = value;
			}

			if (parm == CacheDecoder.LookupString(1405690798)) {
				line = value;
			}
		}

		if (!string.IsNullOrWhiteSpace(line)) {
			AppHost.ShowErrorMessage(LogLevel3.Info, line, layer, null, MessageOptions.None);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Creates and registers the recorder on first use. isNew stops the reset command from
	/// replacing a recorder that was made in this same call.
	/// </summary>
	public static bool ApplySessionCommand(string input, ref PointRecorder docForLoading) {
		bool isNew = false;
		if (docForLoading == null) {
			docForLoading = new PointRecorder();
			ItemRegistry.Upsert(docForLoading);
			isNew = true;
		}

		SplitCommand(input, out string cmd, out var args);
		if (cmd == CacheDecoder.LookupString(1405690785)) {
			ReportManager.ShowReportManagerForSource(docForLoading);
			return true;
		}
		else if (cmd == CacheDecoder.LookupString(1405690804)) {
			ReportManager.OpenReport(docForLoading, ChangeArgs2.None);
			return true;
		}
		else if (cmd == CacheDecoder.LookupString(1405690760)) {
			if (!isNew) {
				// Nev dokument
				docForLoading = new PointRecorder();
				ItemRegistry.Upsert(docForLoading);
			}

			return true;
		}
		else if (cmd == CacheDecoder.LookupString(1405690780) || cmd == CacheDecoder.LookupString(1405690774)) {
			ActionMode DocFlags = ActionMode.None;
			if (cmd == CacheDecoder.LookupString(1405690774)) {
				docForLoading = new PointRecorder();
				ItemRegistry.Upsert(docForLoading);

				DocFlags = ActionMode.NewDocument;
			}

			if (string.IsNullOrWhiteSpace(args)) {
				return false;
			}

			// Strips a leading quote and a matching trailing one: "\"a b\"" becomes "a b" and "\"a
			// b" also becomes "a b". A lone quote is both first and last, so Substring gets length
			// -1 and throws; Execute then logs it and returns false.
			if (args[0] == '\"') {
				int args_len = args.Length;
				if (args[args_len - 1] == '\"') {
					args = args.Substring(1, args_len - 2); // Remove double quote
				}
				else {
					args = args.Substring(1);
				}
			}

			docForLoading.WriteRaw(args, DocFlags);
		}

		return false;
	}
}
