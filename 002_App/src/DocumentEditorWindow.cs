/*
 * Hosts an editor made of two pages, primaryPage and secondaryPage, inside a HostWindow3, and
 * wires every bound command to a handler here. Most handlers first call ClearToggleState. They
 * then hand file work (open, save, add or delete segment) to documentController and refresh the
 * title from its path. A module callback feeds HandleBusyState, whose flag becomes the dirty state
 * that the CanExecute handlers, preview and export code check, while the host's alda.SelectedIndex
 * is switched by OnAddSegment and read by several CanExecute handlers. ConfirmReset guards New and
 * Close by offering to save first, then clears the path and reinitializes both pages.
 */
using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Input;
using App.Views;
using Zalsatra.Core.Io;

public sealed class DocumentEditorWindow : ShellWindow, IDisplayNamed
{
	/// <summary>
	/// Set by the constructor through SetHostWindow; several CanExecute handlers let their command
	/// run whenever this is null.
	/// </summary>
	private HostWindow3 hostWindow;

	public MeasurementSheet primaryPage;

	public ChartView secondaryPage;

	/// <summary>
	/// Shared by every instance of the window; GetFileTypes fills it on first use and returns the
	/// same list afterwards.
	/// </summary>
	public static List<FieldDescriptor> fileTypes;

	public ValueFormatter commandManager = GeometryFactory.GetFormatter().Clone();

	public DataFileManager documentController = new DataFileManager();

	/// <summary>
	/// Flipped by OnToggle and forced back to false by ClearToggleState, which most other handlers
	/// call before doing their own work.
	/// </summary>
	private bool toggleActive;

	private System.Windows.Forms.SaveFileDialog exportDialog;

	/// <summary>
	/// Null until OnActiveSheetChanged first runs, and again whenever the new sheet is not a
	/// DiagramControl; the row, column and edit handlers then do nothing.
	/// </summary>
	private DiagramControl activeDiagram;

	/// <summary>
	/// When no host is passed, creates one, registers this window with it through aldg and keeps it
	/// out of the taskbar. The host is stored and its commands bound before the module is
	/// registered, and it is shown only after all setup is done.
	/// </summary>
	public DocumentEditorWindow(HostWindow3 l = null)
		: base(l)
	{
		DocumentName(CacheDecoder.LookupString(1405798333));
		SetBaseTitle(App.Views.LocalizedStrings2.GetText());
		commandManager.GetDisplaySettings().yed();
		if (l == null)
		{
			l = new HostWindow3();
			l.aldg(this);
			l.ShowInTaskbar = false;
		}
		SetHostWindow(l);
		BindCommands(l);
		// Passes HandleBusyState as the change handler; within this class that handler is the only
		// caller of SetDirty, so this callback decides when the clean-only print and export
		// commands are enabled.
		__n4496bd5d0dffc0be647edab3(new ModuleInfo(ModuleId.MODULE_LEVELLING, (int)LoadOptions.Version, new BoolChangedHandler(HandleBusyState)));
		SaveDocument();
		l.Show();
	}

	public HostWindow3 GetHostWindow()
	{
		return hostWindow;
	}

	public void SetHostWindow(HostWindow3 l)
	{
		hostWindow = l;
	}

	/// <summary>
	/// Builds the list once: a single FieldDescriptor carrying one extension and the prefix text
	/// from ResourceText087. OnExportDrawing passes it to its save dialog.
	/// </summary>
	public List<FieldDescriptor> GetFileTypes()
	{
		if (fileTypes == null)
		{
			List<FieldDescriptor> list = new List<FieldDescriptor>();
			List<FieldDescriptor> list2 = list;
			FieldDescriptor descriptor = new FieldDescriptor();
			descriptor.SetSegments(new FileExtension[1]
			{
				(FileExtension)CacheDecoder.LookupString(1405718436)
			});
			descriptor.SetPrefix(ResourceStrings.ResourceText087());
			list2.Add(descriptor);
			fileTypes = list;
		}
		return fileTypes;
	}

	/// <summary>
	/// SetDirty runs on the caller's thread, but the title refresh goes through
	/// AppHost.RunOnUiThread, so the title is updated on the UI thread even when the module calls
	/// from elsewhere.
	/// </summary>
	public void HandleBusyState(bool l)
	{
		SetDirty(l);
		AppHost.RunOnUiThread(new Action(RefreshWindowTitle));
	}

	public void RefreshWindowTitle()
	{
		UpdateTitle(GetHostWindow(), documentController.GetFilePath());
	}

	/// <summary>
	/// The as-cast leaves activeDiagram null, rather than throwing, when the new sheet's eid() is
	/// not a DiagramControl.
	/// </summary>
	public void OnActiveSheetChanged(object l, DefaultView m)
	{
		activeDiagram = m.eid() as DiagramControl;
	}

	/// <summary>
	/// Copies the one document setting guz.apem into the display settings of both pages through
	/// yco, so both match before OnOpen or OnAddSegment changes page content.
	/// </summary>
	public void ApplyZoomLevel()
	{
		primaryPage.aalf().GetDisplaySettings().yco(documentController.GetSettings().guz.apem);
		secondaryPage.aalf().GetDisplaySettings().yco(documentController.GetSettings().guz.apem);
	}

	private void InsertDefaultRow()
	{
		activeDiagram?.InsertRow(SelectionInfo.SVG, 1);
	}

	private void MaximizeColumn()
	{
		// The column is inserted only while aaln() reports more than one; at exactly 1 the command
		// does nothing.
		if (activeDiagram != null && activeDiagram.aaln() > 1)
		{
			activeDiagram.InsertColumn(FormatOption.Maximize);
		}
	}

	private void UpdateToggleView()
	{
	}

	public void ClearToggleState()
	{
		toggleActive = false;
		UpdateToggleView();
	}

	private void OnOpen(object l, RoutedEventArgs m)
	{
		ClearToggleState();
		ApplyZoomLevel();
		// A null path leaves the choice of file to documentController; the title is refreshed
		// afterwards from whatever path it then holds.
		documentController.OpenFile(null, primaryPage, secondaryPage);
		RefreshWindowTitle();
	}

	private void OnSave(object l, RoutedEventArgs m)
	{
		ClearToggleState();
		// Save and Save As differ only in the last argument: false here, true in OnSaveAs; both
		// start from the current path.
		documentController.SaveFile(documentController.GetFilePath(), primaryPage, secondaryPage, false);
		RefreshWindowTitle();
	}

	private void OnSaveAs(object l, RoutedEventArgs m)
	{
		ClearToggleState();
		documentController.SaveFile(documentController.GetFilePath(), primaryPage, secondaryPage, true);
		RefreshWindowTitle();
	}

	private void OnPrintPreview(object l, RoutedEventArgs m)
	{
		ClearToggleState();
		ShowPrintPreview(secondaryPage);
	}

	/// <summary>
	/// A null ticket is replaced by a default PrintTicket, so ShowPrintPreview can pass null. The
	/// canvas gets a 20-unit border on every side, and SetScale3 receives the width left over: 210
	/// − 20 − 20 = 170. All of this runs inside one ExecutionScope, disposed when the job is
	/// returned.
	/// </summary>
	public static XpsPrintJob CreateXpsDocument(DiagramControl l, PrintTicket m)
	{
		using (new ExecutionScope())
		{
			if (m == null)
			{
				m = new PrintTicket();
			}
			CanvasView canvasView = new CanvasView(l);
			System.Windows.Thickness thickness = new System.Windows.Thickness(20.0, 20.0, 20.0, 20.0);
			canvasView.ecv(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
			l.SetScale3(210.0 - thickness.Left - thickness.Right);
			return XpsPrintJob.fhw(l, canvasView, m);
		}
	}

	/// <summary>
	/// Falls back to a fixed lookup string whenever the current path fails GPathCommonBase.IsValid,
	/// for example after ConfirmReset has cleared the path.
	/// </summary>
	private string GetDocumentTitle()
	{
		string result = CacheDecoder.LookupString(1405798285);
		if (GPathCommonBase.IsValid(documentController.GetFilePath()))
		{
			result = documentController.GetFilePath().aoki().GetPathText();
		}
		return result;
	}

	private void PrintPage(DiagramControl l)
	{
		bool? flag = true;
		ClearToggleState();
		System.Windows.Controls.PrintDialog printDialog = new System.Windows.Controls.PrintDialog();
		bool? flag2 = printDialog.ShowDialog();
		// Printing goes ahead only when the dialog returns true; false and null both skip it.
		if (flag2 == flag && flag2.HasValue)
		{
			using XpsPrintJob printJob = CreateXpsDocument(l, printDialog.PrintTicket);
			// The job is built with the ticket chosen in the dialog; XpsPrintJob.fhx is called on
			// it after printing, before the using block disposes it.
			printDialog.PrintDocument(printJob.fhv.DocumentPaginator, GetDocumentTitle());
			XpsPrintJob.fhx(printJob);
		}
	}

	/// <summary>
	/// A null job skips the viewer. Otherwise the viewer turns fit-to-width on only while the
	/// window is not dirty, and fhx is called on the job once ShowDialog returns.
	/// </summary>
	public void ShowPrintPreview(DiagramControl l)
	{
		using XpsPrintJob printJob = CreateXpsDocument(l, null);
		if (printJob != null)
		{
			DocumentViewerPage2 viewer = new DocumentViewerPage2();
			viewer.SetText(GetDocumentTitle());
			viewer.SetDocument(printJob.fhv);
			viewer.SetFitToWidth(!IsDirty());
			viewer.ShowDialog();
			XpsPrintJob.fhx(printJob);
		}
	}

	public void OnShowDetails(object l, ExecutedRoutedEventArgs m)
	{
		HelpOpener.ShowHelp(GetHostWindow());
	}

	private void OnShowDataView(object l, RoutedEventArgs m)
	{
		ClearToggleState();
		dje_zZA5BFQT9WZ7BRRPKLHK98LR4LAKC5M5DA5SEQZ54EVAZEV97VXMHF_ejd dataView = new dje_zZA5BFQT9WZ7BRRPKLHK98LR4LAKC5M5DA5SEQZ54EVAZEV97VXMHF_ejd(documentController.GetSettings().gva);
		dataView.Show();
	}

	private void OnClose(object l, RoutedEventArgs m)
	{
		// ConfirmReset also clears the path and reinitializes both pages before returning true, so
		// the pages are reset as the host closes; after a cancel or a failed save the host stays
		// open.
		if (ConfirmReset())
		{
			GetHostWindow().Close();
		}
	}

	private void OnFlushPending(object l, RoutedEventArgs m)
	{
		activeDiagram?.FlushPending();
	}

	private void OnCommitEdits(object l, RoutedEventArgs m)
	{
		activeDiagram?.CommitEdits();
	}

	private void OnDiscardEdits(object l, RoutedEventArgs m)
	{
		activeDiagram?.DiscardEdits();
	}

	private void OnInsertRow(object l, RoutedEventArgs m)
	{
		InsertDefaultRow();
	}

	private void OnShowAll(object l, RoutedEventArgs m)
	{
		secondaryPage.aalv(true);
		secondaryPage.aalx(true);
	}

	private void OnHideAll(object l, RoutedEventArgs m)
	{
		secondaryPage.aalv(false);
		secondaryPage.aalx(false);
	}

	private void OnShowResults(object l, RoutedEventArgs m)
	{
		ClearToggleState();
		ResultPage resultPage = new ResultPage(documentController.GetSettings());
		resultPage.Show();
	}

	private void OnAddSegment(object l, RoutedEventArgs m)
	{
		ClearToggleState();
		ApplyZoomLevel();
		// The host's alda index is 0 while AddSegment runs and 1 afterwards, followed by
		// RefreshPage on the secondary page; swapping these steps would run AddSegment with the
		// other index selected.
		GetHostWindow().alda.SelectedIndex = 0;
		documentController.AddSegment(documentController.GetSettings(), primaryPage, secondaryPage);
		GetHostWindow().alda.SelectedIndex = 1;
		RefreshPage(secondaryPage);
	}

	private void OnToggle(object l, RoutedEventArgs m)
	{
		toggleActive = !toggleActive;
		UpdateToggleView();
	}

	private void OnHostCommand(object l, RoutedEventArgs m)
	{
		ClearToggleState();
		GetHostWindow().iic(l, m);
	}

	private void OnExportActivePage(object l, RoutedEventArgs m)
	{
		ClearToggleState();
		// The dialog is created once and shared with OnExportSecondaryPage, so its FileName and
		// Filter persist between uses until overwritten.
		if (exportDialog == null)
		{
			exportDialog = new System.Windows.Forms.SaveFileDialog();
		}
		exportDialog.FileName = documentController.GetFilePath().aoki().GetPathText();
		exportDialog.Filter = CacheDecoder.LookupString(1405812709);
		if (exportDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
		{
			ExportActivePageTo(exportDialog.FileName);
		}
	}

	private void OnExportSecondaryPage(object l, RoutedEventArgs m)
	{
		ClearToggleState();
		if (exportDialog == null)
		{
			exportDialog = new System.Windows.Forms.SaveFileDialog();
		}
		// The file name is replaced only when the path is valid; otherwise the dialog keeps the
		// name from its previous use.
		if (GPathCommonBase.IsValid(documentController.GetFilePath()))
		{
			exportDialog.FileName = documentController.GetFilePath().aoki().GetPathText();
		}
		exportDialog.Filter = CacheDecoder.LookupString(1405798300);
		if (exportDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
		{
			ExportSecondaryPageTo(exportDialog.FileName);
		}
	}

	private void OnExportDrawing(object l, RoutedEventArgs m)
	{
		ClearToggleState();
		// Returns at once when the save dialog is cancelled, and writes nothing when
		// PathUtil.CanCreateFile reports that the chosen file cannot be opened for writing.
		SaveDialogHandler saveHandler = new SaveDialogHandler(DialogBase.DialogKind.Unknown);
		if (!saveHandler.SaveFileFromSource(new CodeGroup(GetFileTypes())))
		{
			return;
		}
		GPathName fileName = saveHandler.kmt();
		if (PathUtil.CanCreateFile(fileName, FileHandle.AccessKind.WriteOnly))
		{
			ImportOptions2 options = new ImportOptions2(secondaryPage);
			options.SetSource(new FileHandle(fileName));
			options.SetUnits(GeometryFactory.GetFormatter().Clone());
			options.SetMapping(documentController.GetSettings().gva.nxk());
			options.eci(LayoutKind.GDAT_SAME_AS_ACQ);
			ImportOptions2 exportOptions = options;
			// ycw is called with 3 for each of X, Y and Z on the display settings of the formatter
			// given to SetUnits.
			exportOptions.GetUnits().GetDisplaySettings().ycw(Zalsatra.Core.BaseTypes.DataType.X, 3);
			exportOptions.GetUnits().GetDisplaySettings().ycw(Zalsatra.Core.BaseTypes.DataType.Y, 3);
			exportOptions.GetUnits().GetDisplaySettings().ycw(Zalsatra.Core.BaseTypes.DataType.Z, 3);
			CanvasView canvasView = new CanvasView(secondaryPage);
			// The canvas is sized 210 by 297 before secondaryPage.Paginate builds the diagram from
			// it; that diagram, not secondaryPage itself, is what BorderDrawer renders.
			canvasView.ecu().qot().yuu(new Size(210.0, 297.0));
			DiagramControl diagram = secondaryPage.Paginate(canvasView);
			BorderDrawer drawer = new BorderDrawer(diagram, exportOptions, new ExportSettings(exportOptions));
			drawer.Render(diagram, exportOptions);
		}
	}

	private void CanExecuteWhenClean(object l, CanExecuteRoutedEventArgs m)
	{
		m.CanExecute = !IsDirty();
	}

	/// <summary>
	/// Dirty always disables the command. Otherwise, with a host, it is enabled only when
	/// alda.SelectedIndex is at least 1 (index 0 disables it, 1 or 2 enables it); without a host it
	/// is enabled.
	/// </summary>
	private void CanExportResult(object l, CanExecuteRoutedEventArgs m)
	{
		if (IsDirty())
		{
			m.CanExecute = false;
		}
		else if (GetHostWindow() != null)
		{
			m.CanExecute = GetHostWindow().alda.SelectedIndex >= 1;
		}
		else
		{
			m.CanExecute = true;
		}
	}

	private void CanAlwaysExecute(object l, CanExecuteRoutedEventArgs m)
	{
		m.CanExecute = true;
	}

	/// <summary>
	/// Same tab test as CanExportResult but without the dirty check, so these commands stay
	/// available while dirty.
	/// </summary>
	private void CanExecuteOnResultTab(object l, CanExecuteRoutedEventArgs m)
	{
		if (GetHostWindow() != null)
		{
			m.CanExecute = GetHostWindow().alda.SelectedIndex >= 1;
		}
		else
		{
			m.CanExecute = true;
		}
	}

	public void BindCommands(Window l)
	{
		BindCommand(l, AppCommands3.Command01, OnShowDetails, CanAlwaysExecute, Key.F1, ModifierKeys.None);
		// New asks a Yes/No/Cancel question; only Yes goes on to ConfirmReset, which may ask a
		// second question about unsaved changes, and its result is not used.
		BindCommand(l, ApplicationCommands.New, delegate
		{
			ClearToggleState();
			DialogResult answer = AppHost.ShowErrorMessage(LogLevel3.Question, LocalizedStrings2.GetFirstText(), null, null, MessageOptions.YesNoCancel);
			if (answer == DialogResult.Yes)
			{
				ConfirmReset();
			}
		}, CanAlwaysExecute, Key.N, ModifierKeys.Control);
		BindCommand(l, ApplicationCommands.Open, OnOpen, CanAlwaysExecute, Key.O, ModifierKeys.Control);
		BindCommand(l, ApplicationCommands.Save, OnSave, CanAlwaysExecute, Key.S, ModifierKeys.Control);
		BindCommand(l, ApplicationCommands.SaveAs, OnSaveAs, CanAlwaysExecute);
		BindCommand(l, ApplicationCommands.Print, delegate
		{
			ClearToggleState();
			PrintPage(secondaryPage);
		}, CanExecuteWhenClean, Key.P, ModifierKeys.Control);
		BindCommand(l, ApplicationCommands.PrintPreview, OnPrintPreview, CanAlwaysExecute, Key.L, ModifierKeys.Control);
		BindCommand(l, AppCommands3.Command01, OnShowDetails, CanAlwaysExecute);
		BindCommand(l, AppCommands3.Command04, OnShowDataView, CanAlwaysExecute);
		BindCommand(l, AppCommands3.Command53, delegate
		{
			ClearToggleState();
			documentController.DeleteSegmentAt(primaryPage);
		}, delegate(object y, CanExecuteRoutedEventArgs m)
		{
			if (GetHostWindow() != null)
			{
				m.CanExecute = GetHostWindow().alda.SelectedIndex < 1;
			}
			else
			{
				m.CanExecute = true;
			}
		});
		BindCommand(l, AppCommands3.Command54, OnHostCommand, CanAlwaysExecute);
		BindCommand(l, AppCommands3.Command03, OnAddSegment, CanAlwaysExecute, Key.F4, ModifierKeys.None);
		BindCommand(l, AppCommands3.aico, OnToggle, CanAlwaysExecute);
		BindCommand(l, AppCommands3.Command07, OnInsertRow, CanAlwaysExecute, Key.Insert, ModifierKeys.Control);
		BindCommand(l, AppCommands3.Command08, delegate
		{
			MaximizeColumn();
		}, CanAlwaysExecute, Key.Delete, ModifierKeys.Control);
		BindCommand(l, AppCommands3.dje_zDEHYG3X8TZERPVZ_ejd, OnShowAll, CanExecuteOnResultTab);
		BindCommand(l, AppCommands3.Command37, OnHideAll, CanExecuteOnResultTab);
		BindCommand(l, AppCommands3.Command38, delegate
		{
			// Inverts the current aalu() state and applies it to both aalv and aalx, the same pair
			// OnShowAll and OnHideAll set to true or false; for example, aalu() true sets both to
			// false.
			bool value = !secondaryPage.aalu();
			secondaryPage.aalv(value);
			secondaryPage.aalx(value);
		}, CanExecuteOnResultTab);
		BindCommand(l, AppCommands3.Command43, OnShowResults, CanAlwaysExecute);
		BindCommand(l, AppCommands3.aidx, delegate
		{
			ClearToggleState();
			TryExportActivePage();
		}, CanExportResult);
		BindCommand(l, AppCommands3.aidy, delegate
		{
			ClearToggleState();
			TryExportSecondaryPage();
		}, CanExecuteWhenClean);
		BindCommand(l, AppCommands3.Command49, OnExportActivePage, CanExportResult);
		BindCommand(l, AppCommands3.Command50, OnExportSecondaryPage, CanExecuteWhenClean);
		BindCommand(l, AppCommands3.Command51, OnExportDrawing, CanExecuteWhenClean);
	}

	public void OnWindowLoaded(HostWindow3 l)
	{
		new System.Windows.Interop.WindowInteropHelper(l).Handle.ToInt64();
		primaryPage.NativeHandle();
		secondaryPage.NativeHandle();
		secondaryPage.aalc(0.92);
		NativeMethods2.SetFocus(primaryPage.NativeHandle());
		l.Visibility = Visibility.Visible;
		RefreshPage(primaryPage);
	}

	/// <summary>
	/// Refuses while dirty and returns false without calling the sink. Otherwise the sink calls run
	/// in a fixed order: one opening call, two per diagram (aakz() first, then abjh), then two
	/// closing calls, the last with true. An empty array still gets the opening and closing calls.
	/// </summary>
	private bool ExportPages(IDocumentSink l, DiagramControl[] m)
	{
		if (IsDirty())
		{
			return false;
		}
		l.__n816c2f707bdec17184931b90();
		DiagramControl[] array = m;
		foreach (DiagramControl diagram in array)
		{
			l.__n57a97503f54100c4b2073c38(diagram.aakz());
			l.abjh(null, diagram);
		}
		l.__n1f744d030c86d975c803a199();
		l.__n00c49ce709f5ee715be7a776(true);
		return true;
	}

	/// <summary>
	/// Returns false while dirty, otherwise the result of Prepare on a one-element array holding
	/// PageRegistry.mqf(). TryExportSecondaryPage does the same with secondaryPage and a different
	/// lookup string.
	/// </summary>
	public bool TryExportActivePage()
	{
		if (IsDirty())
		{
			return false;
		}
		BatchExecutor executor = new BatchExecutor();
		executor.writer = new ExportOptions2();
		executor.hjh(CacheDecoder.LookupString(1405812607));
		return executor.Prepare(new DiagramControl[] { PageRegistry.mqf() });
	}

	public bool TryExportSecondaryPage()
	{
		if (IsDirty())
		{
			return false;
		}
		BatchExecutor executor = new BatchExecutor();
		executor.writer = new ExportOptions2();
		executor.hjh(CacheDecoder.LookupString(1405812564));
		return executor.Prepare(new DiagramControl[] { secondaryPage });
	}

	public bool ExportActivePageTo(string l)
	{
		// The sink is created and given the path through abiy before ExportPages checks the dirty
		// flag, so a dirty window still builds a sink but exports nothing and returns false.
		IDocumentSink sink = new DocumentSaver();
		sink.abiy(l);
		return ExportPages(sink, new DiagramControl[] { PageRegistry.mqf() });
	}

	public bool ExportSecondaryPageTo(string l)
	{
		IDocumentSink sink = new DocumentSaver();
		sink.abiy(l);
		return ExportPages(sink, new DiagramControl[] { secondaryPage });
	}

	public void RefreshPage(DiagramControl l)
	{
		// Focus moves first, then PageRegistry receives the native handle through mqe and the
		// control through mqg; OnWindowLoaded, OnAddSegment and ConfirmReset all finish with this
		// call.
		NativeMethods2.SetFocus(l.NativeHandle());
		PageRegistry.mqe(l.NativeHandle());
		PageRegistry.mqg(l);
	}

	public bool HasUnsavedChanges()
	{
		// True when the settings' gvc() is true or either page reports IsLocked(); for example,
		// gvc() false with the primary page unlocked and the secondary locked gives true. Only
		// when all three are false is there nothing to save.
		if (!documentController.GetSettings().gvc() && !primaryPage.IsLocked())
		{
			return secondaryPage.IsLocked();
		}
		return true;
	}

	public bool SaveDocuments()
	{
		return documentController.SaveFile(documentController.GetFilePath(), primaryPage, secondaryPage, false);
	}

	/// <summary>
	/// CanOpenPath, CanCreateNew and Matches accept every input; none inspects its argument.
	/// </summary>
	public bool CanOpenPath(GPathName l)
	{
		return true;
	}

	public bool CanCreateNew()
	{
		return true;
	}

	public override bool Matches(string l)
	{
		return true;
	}

	private bool ConfirmReset()
	{
		// With no unsaved changes the reset happens without asking. Otherwise No resets without
		// saving, Yes saves first and returns false if SaveDocuments fails, and Cancel returns
		// false; any other answer falls out of the switch and resets.
		if (HasUnsavedChanges())
		{
			switch (AppHost.ShowErrorMessage(LogLevel3.Question, LocalizedStrings2.GetFourthText(), null, null, MessageOptions.YesNoCancel))
			{
			case DialogResult.No:
				break;
			case DialogResult.Yes:
				if (!SaveDocuments())
				{
					return false;
				}
				break;
			case DialogResult.Cancel:
				return false;
			}
		}
		// The path is cleared before the title refresh, so the title reflects the empty path; then
		// both pages are reinitialized and the primary page is refreshed and focused.
		documentController.SetFilePath(new GPathName());
		CanCreateNew();
		RefreshWindowTitle();
		primaryPage.InitializeSheet();
		secondaryPage.Initialize();
		RefreshPage(primaryPage);
		return true;
	}
}
