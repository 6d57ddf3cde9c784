/*
 * Hosts every open document as a child window inside a WPF.MDI container that AttachMdiContainer
 * places in a given grid, so that call must come before any method that touches mdiContainer.
 * CreateChildWindow builds a wrapper for each document, fills it according to the document's type,
 * and records it in the inherited AppWindows list, which the lookup methods search. Adding or
 * removing a child, or any data source change, rebuilds the window list in the main window's menu
 * and ribbon split button. A title change on the active child updates the current document, the
 * status counts and the ribbon. SaveWindowList and OpenDocuments store and restore the open
 * windows through the configuration.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

using ICSharpCode.AvalonEdit;

using Views;

/// <summary>
/// Each document maps to one MdiChildWrapper in AppWindows; the lookups match by reference and
/// return the first hit.
/// </summary>
public sealed class MdiWorkspaceHost : DocumentWorkspace
{
    /// <summary>
    /// Stays null until AttachMdiContainer runs; RebuildWindowMenus, CreateChildWindow,
    /// RemoveChildWindow, ArrangeChildren and the title-change handler all dereference it.
    /// </summary>
    private WPF.MDI.MdiContainer mdiContainer;
    /// <summary>
    /// Main window whose MenuItem8 and RibbonSplitButton1 are refilled by RebuildWindowMenus, which
    /// does nothing while this is null.
    /// </summary>
    private MainWindow4 ribbonTarget;

    public MdiWorkspaceHost(MainWindow4 ribbonHandler)
    {
        ribbonTarget = ribbonHandler;

        // TextBoxにて、リターンキー・上下キー押下でフォーカスを移動する
        EventManager.RegisterClassHandler(typeof(TextBox), Keyboard.KeyDownEvent, new KeyEventHandler(curTextBoxBase_KeyDown));
        // Class handlers apply to every TextBox in the process, not only to those in this
        // workspace. Focus and double-click share one handler, so either action selects the whole
        // text.
        EventManager.RegisterClassHandler(typeof(TextBox), Keyboard.GotKeyboardFocusEvent, new RoutedEventHandler(curTextBoxBase_GotKeyboardFocus));
        EventManager.RegisterClassHandler(typeof(TextBox), Control.MouseDoubleClickEvent, new RoutedEventHandler(curTextBoxBase_GotKeyboardFocus));

        // データソース可変時
        EventBus.Subscribe(BusEvents.DataSourceChanged, this, null, new EventHandler<DataSourceEventArgs>(OnDataSourceChanged), 0);
    }

    /// <summary>
    /// Removes only the bus subscription; WPF has no call to unregister the TextBox class handlers
    /// added in the constructor, so they remain.
    /// </summary>
    public override void Dispose()
    {
        EventBus.Unsubscribe(this);
    }

    // テキストボックスのフォーカス時にテキストをすべて選択
    #region curTextBoxBase_GotKeyboardFocus
    private static void curTextBoxBase_GotKeyboardFocus(Object sender, RoutedEventArgs e)
    {
        // Senders that are not a TextBox are ignored.
        if (sender is TextBox tb)
        {
            tb.SelectAll();
        }
    }
    #endregion
    // アプリケーション全体のキー押下時の挙動
    #region curTextBoxBase_KeyDown
    private void curTextBoxBase_KeyDown(Object sender, KeyEventArgs e)
    {
        try
        {
            // Despite its name, this is true only when the box does NOT accept Return, so
            // multi-line boxes keep their own Enter and arrow behaviour. A non-TextBox sender
            // makes this line throw, and the empty catch below ignores it.
            bool isAcceptsReturn = (sender as TextBox).AcceptsReturn == false;
            
            if (e.Key == Key.Return && isAcceptsReturn)
            {
                // Handled takes the result of the focus move, so if focus could not move, the key
                // still reaches the TextBox.
                e.Handled = FocusableUtil.FocusNext();
            }
            else if (e.Key == Key.Down && isAcceptsReturn)
            {
                // Both arrows call MoveDown, and the direction argument picks the way: Next for
                // Down, Previous for Up.
                e.Handled = FocusableUtil.MoveDown(FocusNavigationDirection.Next);
            }
            else if (e.Key == Key.Up && isAcceptsReturn)
            {
                e.Handled = FocusableUtil.MoveDown(FocusNavigationDirection.Previous);
            }
        }
        catch { }
    }
    #endregion

    // データソースが可変されたとき、メニューを作り直す
    #region OnDataSourceChanged
    public void OnDataSourceChanged(Object sender, DataSourceEventArgs e)
    {
        // The sender and arguments are ignored; any data source change rebuilds the whole window
        // list.
        RebuildWindowMenus();
    }
    #endregion

    // コンテナ作成時
    #region AttachMdiContainer
    public override void AttachMdiContainer(Grid anchor)
    {
        // MDIコンテナの作成
        mdiContainer = new WPF.MDI.MdiContainer();
        // The container is added to the caller's grid, and the two subscriptions that follow keep
        // the window menus and the active document in step with it.
        anchor.Children.Add(mdiContainer);

        // 子追加時にメニューの順番が変更
        mdiContainer.Children.CollectionChanged +=
            (o, m) => { RebuildWindowMenus(); };

        // 子Window切替時
        mdiContainer.MdiChildTitleChanged += curMainContainer_MdiChildTitleChanged;
    }
    #endregion

    // MdiChild から StdAppWindow の関連付け
    #region FindStdAppWindow
    private MdiChildWrapper FindStdAppWindow(Object mdiChildObj)
    {
        // MdiChild から StdAppWindow の関連付け
        if (mdiChildObj is WPF.MDI.MdiChild mdiChild)
        {
            // Matches the wrapper whose Container is this exact MdiChild instance and returns null
            // when none does.
            return AppWindows
                    .Where(p => (p as MdiChildWrapper).Container == mdiChild)
                    .FirstOrDefault()
                as MdiChildWrapper;
        }

        // ドキュメントから StdAppWindow の関連付け
        if (mdiChildObj is IDocument document)
        {
            // An MdiChild is checked before an IDocument, and any other argument, including null,
            // yields null.
            return FindWrapperFor(document) as MdiChildWrapper;
        }

        return null;
    }
    #endregion
    #region FindWrapperFor
    public override IChildWrapper FindWrapperFor(IDocumentBase document)
    {
        // Matches on reference equality of BasicInstSet; a matching wrapper that is not an
        // MdiChildWrapper also comes back as null.
        return AppWindows
            .Where(p => p.BasicInstSet == document)
            .FirstOrDefault() as MdiChildWrapper;
    }
    #endregion

    // 子Windowが閉じられたとき
    #region curMdiChild_Closed
    private void curMdiChild_Closed(Object sender, EventArgs e)
    {
        // If no wrapper matches, for example once RemoveChildWindow has dropped it from
        // AppWindows, the close saves nothing.
        var appwindow = FindStdAppWindow(sender);
        if (appwindow != null)
        {
            DocumentStore.SaveAndRelease(appwindow.BasicInstSet);
        }
    }
    #endregion
    // 子Windowを閉じるとき
    #region curMdiChild_Closing
    private void curMdiChild_Closing(Object sender, RoutedEventArgs e)
    {
        // With other event args, ce is null and the close cannot be cancelled.
        WPF.MDI.ClosingEventArgs ce = e as WPF.MDI.ClosingEventArgs;

        // StopEdit runs on every close of a child whose document has a data source; the close is
        // cancelled only when it returns false.
        var appwindow = FindStdAppWindow(sender);

        // 編集中の編集ボックスが開いていれば、閉じようとしない
        if (appwindow != null && appwindow.BasicInstSet.GetDataSource() != null && !appwindow.BasicInstSet.GetDataSource().StopEdit())
        {
            if (ce != null)
            {
                ce.Cancel = true;
            }
            return;
        }
    }
    #endregion

    // 最前面のWindow切り替え時
    #region curMainContainer_MdiChildTitleChanged
    private void curMainContainer_MdiChildTitleChanged(Object sender, RoutedEventArgs e)
    {
        // Reads the document that was current before this switch; it is passed to the ribbon as
        // the old document, and Activate is called on it rather than on the new one.
        IDocument activeDocument = AppContext.GetActiveDocument() as IDocument;

        // appwindow の切り替え
        var activeWindow = AppWindows.Where(p => (p as MdiChildWrapper).Container == mdiContainer.ActiveMdiChild).FirstOrDefault() as MdiChildWrapper;
        IDocument newDocument = null;

        if (activeDocument != null)
        {
            activeDocument.Activate();
        }

        // No wrapper matches when ActiveMdiChild is null or unknown. The current document is then
        // cleared, and both status counts are set to an empty string.
        if (activeWindow == null)
        {
            AppContext.SetCurrentDocument(null);

            // ステータス情報のクリア
            AppContext.CurDataViewHolder().SetCount(DataViewHolder.CountName.ItemsCount, String.Empty);
            AppContext.CurDataViewHolder().SetCount(DataViewHolder.CountName.SelectedItemsCount, String.Empty);
        }
        else
        {
            newDocument = activeWindow.BasicInstSet;
            AppContext.SetCurrentDocument(activeWindow.BasicInstSet);
            // The filter display is set only for the newly active document.
            newDocument.SetFilterDisplay();
        }

        // リボンの表示を切り替える
        ribbonTarget.UpdateRibbonVisibility(activeDocument, newDocument);
    }
    #endregion

    // 子Windowの Title を更新する
    #region UpdateChildTitle
    public override void UpdateChildTitle(IDocument instset, int seg)
    {
        // When no window hosts the document, the title update is skipped; seg is passed straight
        // to SegmentTitleText.
        var appwindow = FindStdAppWindow(instset);

        if (appwindow != null)
        {
            appwindow.Container.Title = instset.SegmentTitleText(seg);
        }
    }
    #endregion

    // 子Window から ウィンドウ位置情報を取得
    #region CaptureChildState
    public DpiHelper CaptureChildState(IChildWrapper child)
    {
        // Records only position and size, not WindowState, unlike CaptureWindowState. For a
        // non-MDI wrapper it reports with an empty message and returns null.
        var tempAppWindow = child as MdiChildWrapper;

        if (tempAppWindow == null)
        {
            ErrorReporter.Report(@"", child, null, ErrorReporter.ReportOptions.None);
            return null;
        }

        DpiHelper container = new DpiHelper();
        container.Layout = new WindowPlacementService.LayoutData();
        container.Layout.Left = tempAppWindow.Container.Position.X;
        container.Layout.Top = tempAppWindow.Container.Position.Y;
        container.Layout.Width = tempAppWindow.Container.Width;
        container.Layout.Height = tempAppWindow.Container.Height;

        return container;
    }
    #endregion

    // ドキュメントから ウィンドウ情報を取得
    #region CaptureWindowState
    public override DpiHelper CaptureWindowState(IDocument instset)
    {
        IChildWrapper child = FindWrapperFor(instset);
        var tempAppWindow = child as MdiChildWrapper;

        if (tempAppWindow == null)
        {
            ErrorReporter.Report(@"", child, null, ErrorReporter.ReportOptions.None);
            return null;
        }

        DpiHelper container = new DpiHelper();
        container.Layout = new WindowPlacementService.LayoutData();

        container.Layout.WindowState = tempAppWindow.Container.WindowState;

        // For a minimized or maximized child, the saved bounds come from originalDimension,
        // alongside the stored state; a normal child stores its live Position, Width and Height.
        if (container.Layout.WindowState == WindowState.Minimized || container.Layout.WindowState == WindowState.Maximized)
        {
            container.Layout.Left = tempAppWindow.Container.originalDimension.Left;
            container.Layout.Top = tempAppWindow.Container.originalDimension.Top;
            container.Layout.Width = tempAppWindow.Container.originalDimension.Width;
            container.Layout.Height = tempAppWindow.Container.originalDimension.Height;
        }
        else
        {
            container.Layout.Left = tempAppWindow.Container.Position.X;
            container.Layout.Top = tempAppWindow.Container.Position.Y;
            container.Layout.Width = tempAppWindow.Container.Width;
            container.Layout.Height = tempAppWindow.Container.Height;
        }

        // Coords documents also record the full names of the document and link table they use.
        if (instset is CoordsDocument coords)
        {
            container.useDocument = coords.LinkParamTable.UseDocumentName.BaseFullNameStr;
            container.useLinkTable = coords.LinkParamTable.UseLinkTableName().BaseFullNameStr;
        }

        return container;
    }
    #endregion

    #region StdAppWindow の初期化
    #region 座標データの初期化
    /// <summary>
    /// Builds a grid with a star-sized row 0. Only when the data contents type is Coords does it
    /// add an auto-sized row 1 holding IntroPointCoordsControl. The view and its toolbar anchor get
    /// no row, so both sit in row 0, with the toolbar added later and drawn above the view.
    /// </summary>
    public void AttachCoordsView(CoordsDocument instset, DpiHelper container, MdiChildWrapper tempAppWindow)
    {
        tempAppWindow.View = new CoordsView(instset);
        // The new view is attached to the link parameter table right after creation, before it is
        // placed in the grid.
        instset.LinkParamTable.AttachView(tempAppWindow.View);

        Grid anchor = new Grid();
        anchor.Focusable = false;
        RowDefinition rowDefinition1 = new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) };
        anchor.RowDefinitions.Add(rowDefinition1);
        if (instset.GetDataSource().DataContentsType == GDataSource.DataContentsTypes.Coords)
        {
            RowDefinition rowDefinition2 = new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) };
            anchor.RowDefinitions.Add(rowDefinition2);

            // IntroPointCoordsControl
            var introPointCoordsControl = new IntroPointCoordsControl(instset);
            introPointCoordsControl.IsEnabled = true;
            introPointCoordsControl.IsTabStop = true;
            introPointCoordsControl.SetValue(Grid.RowProperty, 1);

            anchor.Children.Add(introPointCoordsControl);
            // Initialize is called only after the control has been added to the grid.
            introPointCoordsControl.Initialize(instset);
        }

        anchor.Children.Add(tempAppWindow.View);
        anchor.Children.Add(tempAppWindow.View.AppToolbar.AnchorControl);


        tempAppWindow.Container.Content = anchor;
        // The close hooks go on before the wrapper joins AppWindows, the same order used for text
        // and deferred documents.
        tempAppWindow.Container.Closed += curMdiChild_Closed;
        tempAppWindow.Container.Closing += curMdiChild_Closing;

        // The wrapper is registered only after its content is built, so lookups do not find a
        // half-built window.
        AppWindows.Add(tempAppWindow);
    }
    #endregion

    // ドキュメントが選択されたとき
    #region OnDocumentSelected
    public override void OnDocumentSelected(IDocumentBase document)
    {
        // If document is not an IDocument, the cast gives null, RefreshChildLayout finds no window
        // and does nothing, and the event is still published with the original argument.
        RefreshChildLayout(document as IDocument);
        EventBus.Publish(BusEvents.ActiveDataViewChanged, document);
    }
    #endregion
    #region RefreshChildLayout
    public override void RefreshChildLayout(IDocument instset)
    {
        var appwindow = FindStdAppWindow(instset);
        if (appwindow != null)
        {
            appwindow.Refresh();
        }
    }
    #endregion

    #region Texteditor の初期化
    /// <summary>
    /// Builds a fresh menu for each editor: two items, a separator, then five more. Each item only
    /// binds a command, so its enabled state follows that command's CanExecute.
    /// </summary>
    public void CreateEditorContextMenu(TextEditor AEditor)
    {
        // コンテキストメニュー
        ContextMenu TextEditor_ContextMenu = new ContextMenu();
        {
            MenuItem item = new MenuItem();
            item.Header = LocalizedStrings2.ResourceString074;
            item.Command = BindingCatalog.Binding08;
            TextEditor_ContextMenu.Items.Add(item);
        }
        {
            MenuItem item = new MenuItem();
            item.Header = LocalizedStrings2.ResourceString071;
            item.Command = BindingCatalog.Binding09;
            TextEditor_ContextMenu.Items.Add(item);
        }

        TextEditor_ContextMenu.Items.Add(new Separator());
        {
            MenuItem item = new MenuItem();
            item.Header = LocalizedStrings2.ResourceString067;
            item.Command = BindingCatalog.Binding10;
            TextEditor_ContextMenu.Items.Add(item);
        }
        {
            MenuItem item = new MenuItem();
            item.Header = EditStrings.CutText();
            item.Command = BindingCatalog.Binding11;
            TextEditor_ContextMenu.Items.Add(item);
        }
        {
            MenuItem item = new MenuItem();
            item.Header = EditStrings.PasteText();
            item.Command = BindingCatalog.Binding12;
            TextEditor_ContextMenu.Items.Add(item);
        }
        {
            MenuItem item = new MenuItem();
            item.Header = LocalizedStrings2.ResourceString070;
            item.Command = BindingCatalog.Binding14;
            TextEditor_ContextMenu.Items.Add(item);
        }
        {
            MenuItem item = new MenuItem();
            item.Header = LocalizedStrings2.ResourceString068;
            item.Command = BindingCatalog.Binding15;
            TextEditor_ContextMenu.Items.Add(item);
        }

        AEditor.ContextMenu = TextEditor_ContextMenu;
    }
    /// <summary>
    /// The data source must be a TextDocumentData. Otherwise it reports and returns before setting
    /// content, adding close hooks or registering the wrapper.
    /// </summary>
    public void AttachTextEditor(EditorDocument instset, DpiHelper container, MdiChildWrapper tempAppWindow, EditorKind kind)
    {
        var textData = instset.GetDataSource() as TextDocumentData;
        if (textData == null)
        {
            ErrorReporter.Report(@"", instset.GetDataSource(), null, ErrorReporter.ReportOptions.None);
            return;
        }

        // TextEditor の初期化
        textData.Editor = new TextEditor();
        // The new editor is stored on both the data source and the wrapper.
        tempAppWindow.Editor = textData.Editor;

        if (container != null)
        {
            // The only setting taken from container is whether line numbers are shown; a null
            // container keeps the editor default.
            textData.Editor.ShowLineNumbers = container.showLineNumbers;
        }
        
        instset.Editor.HorizontalAlignment = HorizontalAlignment.Stretch;
        instset.Editor.VerticalAlignment = VerticalAlignment.Stretch;
        instset.Editor.Padding = new Thickness(2, 2, 2, 2);

        CreateEditorContextMenu(instset.Editor);

        // OnTextChanged is attached only after LoadText, so it is not subscribed while the text is
        // loaded.
        instset.LoadText(null, null);
        instset.Editor.TextChanged += instset.OnTextChanged;

        // 種類の決定
        if (kind == EditorKind.Auto)
        {
            // Only Auto is resolved from the data identifier. TextDocument passes PlainText and
            // skips this; FileDocument passes Auto.
            kind = instset.ResolveEditorKind(textData.GetIdentifier());
        }

        // The controller is built after the kind is final, so it always gets a concrete kind.
        instset.Controller = new EditorController(null, instset.Editor, kind);

        Grid anchor = new Grid();
        RowDefinition rowDefinition = new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) };
        anchor.RowDefinitions.Add(rowDefinition);
        anchor.Children.Add(instset.Editor);

        tempAppWindow.Container.Content = anchor;

        tempAppWindow.Container.Closed += curMdiChild_Closed;
        tempAppWindow.Container.Closing += curMdiChild_Closing;

        AppWindows.Add(tempAppWindow);

        // At this point the wrapper is already in AppWindows.
        EventBus.Publish(BusEvents.DataSourceContentsChanged, instset.GetDataSource());
    }
    public void AttachTextDocument(TextDocument instset, DpiHelper container, MdiChildWrapper tempAppWindow)
    {
        AttachTextEditor(instset, container, tempAppWindow, EditorKind.PlainText);
    }
    public void AttachFileDocument(FileDocument instset, DpiHelper container, MdiChildWrapper tempAppWindow)
    {
        AttachTextEditor(instset, container, tempAppWindow, EditorKind.Auto);
    }
    #endregion
    #region 遅延ドキュメントの初期化
    public void AttachDeferredDocument(DeferredDocument instset, DpiHelper container, MdiChildWrapper tempAppWindow)
    {
        // The deferred document builds its own content. Only when Attach returns true are the
        // close hooks wired and the wrapper registered.
        if (instset.Attach(container, tempAppWindow, EditorKind.Auto))
        {
            tempAppWindow.Container.Closed += curMdiChild_Closed;
            tempAppWindow.Container.Closing += curMdiChild_Closing;

            AppWindows.Add(tempAppWindow);
        }
    }
    #endregion
    #endregion
    // 子Windowを新規作成
    #region CreateChildWindow
    public override void CreateChildWindow(IDocument instset, DpiHelper container)
    {
        // コンテナ、MDI子 Windows の作成
        MdiChildWrapper tempAppWindow = new MdiChildWrapper();
        // The document is set first, because FindWrapperFor and FindStdAppWindow match on
        // BasicInstSet.
        tempAppWindow.BasicInstSet = instset;

        var mdiChild = new WPF.MDI.MdiChild();
        // Default width is 600, and height is left to the child unless a saved layout supplies it.
        mdiChild.Width = 600;

        // ウィンドウ位置を指定できる
        if (DpiHelper.Exists(container))
        {
            // コンテナの座標指定
            mdiChild.Position = new Point(container.Layout.Left, container.Layout.Top);
            // With a saved layout, position, width and height all come from it; without one, only
            // the 600 width applies.
            mdiChild.Width = container.Layout.Width;
            mdiChild.Height = container.Layout.Height;
        }

        // 新しい MdiChild を container に指定
        tempAppWindow.Container = mdiChild;

        // ドキュメントの型によって分岐
        if (instset is CoordsDocument)
        {
            // The checks run in this order, and the first matching type decides the content.
            AttachCoordsView(instset as CoordsDocument, container, tempAppWindow);
        }
        else if (instset is TextDocument)
        {
            AttachTextDocument(instset as TextDocument, container, tempAppWindow);
        }
        else if (instset is FileDocument)
        {
            AttachFileDocument(instset as FileDocument, container, tempAppWindow);
        }
        else if (instset is DeferredDocument)
        {
            AttachDeferredDocument(instset as DeferredDocument, container, tempAppWindow);
        }
        else
        {
            ErrorReporter.Report(@"ここに該当しない Data.DataSource.DataSource は作成できません。");
        }

        // ウィンドウ状態を決める
        if (container?.Layout != null)
        {
            // The saved state is applied before the child joins the container, and only when a
            // layout exists.
            mdiChild.InitialWindowState = container.Layout.WindowState;
        }

        // Adding the child fires the container's CollectionChanged, which rebuilds the window
        // menus with this child's title.
        mdiContainer.Children.Add(mdiChild);
    }
    #endregion

    // 子 Windowを閉じた時
    #region RemoveChildWindow
    public override void RemoveChildWindow(IDocument instset)
    {
        // tempfiles を掃除
        FileService.CleanupTempFiles(instset.GetDataSource(), GetUriType(instset));

        // 変更を書き込む
        if (!AppContext.CommandLineMode && instset.GetDataSource() is TextDataSource)
        {
            (instset.GetDataSource() as TextDataSource).WriteBack();
        }

        // リストから Window を削除
        var appwindow = FindStdAppWindow(instset);
        // Temp-file cleanup and the write-back above run even when no window is found; the
        // write-back is skipped in command-line mode.
        if (appwindow != null)
        {
            AppWindows.Remove(appwindow);
            // Removing the child fires CollectionChanged, so the menus are rebuilt without it.
            mdiContainer.Children.Remove(appwindow.Container);
            if (appwindow.View != null)
            {
                // View is set only for coords windows, so only those are released here.
                appwindow.View.Release();
                appwindow.View = null;
            }
        }
    }
    #endregion


    #region 開いている子Windowから、対応するメニューを作成
    /// <summary>
    /// Clears both targets, then adds the fixed entries (two commands, a separator, three commands,
    /// a separator), followed by one entry per child in container order to both the menu and the
    /// split button.
    /// </summary>
    public void RebuildWindowMenus()
    {
        if (ribbonTarget == null) { return; }

        ribbonTarget.MenuItem8.Items.Clear();
        ribbonTarget.RibbonSplitButton1.Items.Clear();

        ribbonTarget.MenuItem8.Items.Add(new MenuItem()
        {
            Header = LocalizedStrings2.GetResourceString139(),
            Command = AppCommands.MenuNewCommand,
        });
        ribbonTarget.MenuItem8.Items.Add(new MenuItem()
        {
            Header = LocalizedStrings2.ResourceString140,
            Command = AppCommands.RoutedCommand29,
        });

        ribbonTarget.MenuItem8.Items.Add(new Separator());

        ribbonTarget.MenuItem8.Items.Add(new MenuItem()
        {
            Header = LocalizedStrings2.ResourceString143,
            Command = AppCommands.RoutedCommand26,
        });

        ribbonTarget.MenuItem8.Items.Add(new MenuItem()
        {
            Header = LocalizedStrings2.ResourceString142,
            Command = AppCommands.RoutedCommand25,
        });

        ribbonTarget.MenuItem8.Items.Add(new MenuItem()
        {
            Header = LocalizedStrings2.ResourceString138,
            Command = AppCommands.RoutedCommand27,
        });

        ribbonTarget.MenuItem8.Items.Add(new Separator());

        for (int i = 0; i < mdiContainer.Children.Count; i++)
        {
            // あるコンテナを固定する
            var fixcontainer = mdiContainer.Children[i];

            // The title is copied when the menu is built, so a later title change appears only
            // after the next rebuild.
            MenuItem item = new MenuItem
            {
                Header = fixcontainer.Title
            };
            item.Click += (o, m) => {
                fixcontainer.Focus();
            };
            ribbonTarget.MenuItem8.Items.Add(item);


            // リボンのメニューにも登録
            var rbitem = new System.Windows.Controls.Ribbon.RibbonMenuItem()
            {
                Header = fixcontainer.Title,
            };
            rbitem.Click += (o, m) => {
                fixcontainer.Focus();
            };
            ribbonTarget.RibbonSplitButton1.Items.Add(rbitem);
        }
    }
    #endregion
    #region 主コマンドの実行
    public void RunPrimaryCommand()
    {
        // Passes straight to the shell commands held by AppContext.
        AppContext.ShellCommands.RunPrimary();
    }
    #endregion

    #region ArrangeChildren
    public override void ArrangeChildren(DocumentWorkspace.MultiWindowSettings settings)
    {
        // The three supported settings map to container layouts; any other value is only reported.
        switch (settings)
        {
            case DocumentWorkspace.MultiWindowSettings.TileHorizontally:
                mdiContainer.MdiLayout = WPF.MDI.MdiLayout.TileHorizontal;
                break;
            case DocumentWorkspace.MultiWindowSettings.TileVertically:
                mdiContainer.MdiLayout = WPF.MDI.MdiLayout.TileVertical;
                break;
            case DocumentWorkspace.MultiWindowSettings.Cascade:
                mdiContainer.MdiLayout = WPF.MDI.MdiLayout.Cascade;
                break;
            default:
                ErrorReporter.Report(@"ここに該当しない設定は登録できません。", settings, null, ErrorReporter.ReportOptions.None);
                break;
        }
        
    }
    #endregion
    #region HandleDocumentEmpty
    /// <summary>
    /// No action is taken when a document becomes empty.
    /// </summary>
    public override void HandleDocumentEmpty(IDocument bis)
    {
    }
    #endregion

    #region ウィンドウ一覧をファイルに保存する
    /// <summary>
    /// Always returns true. Without a config, the local device config is used.
    /// </summary>
    public override bool SaveWindowList(CurConfigFileParam config = null)
    {
        if (config == null)
        {
            config = DeviceInfo.LocalConfig;
        }

        // 開いているウィンドウから設定の更新
        int index = 0;
        foreach (IChildWrapper kc in AppWindows)
        {
            // Projects are skipped, and a null data source counts as not a project. The index
            // advances only for saved entries, so slots stay contiguous: with three windows where
            // the middle one is a project, they save at 0 and 1, and the count passed on is 2.
            if (kc.BasicInstSet.GetDataSource() == null || !kc.BasicInstSet.GetDataSource().IsProject())
            {
                SaveContainerInfo(kc.BasicInstSet, index, config);
                index++;
            }
        }

        // index now equals the number of windows saved.
        DeviceInfo.UpdateConfig(config, RootName, AppName, index);

        return true;
    }
    #endregion
    #region ウィンドウ一覧をファイルから開く
    public override bool OpenDocuments(OpenCommandTypes opentype = OpenCommandTypes.UseOpenFileDialog, CurConfigFileParam config = null, DpiHelper container = null)
    {
        if (config == null)
        {
            config = DeviceInfo.LocalConfig;
        }

        DpiHelper newcontainerInfo;
        // True only when the OpenIsWarning bit is NOT set in opentype. In that case the config
        // flag is set before loading and cleared once loading finishes. A flag still set at the
        // start means the previous load never finished, so a warning is shown, the flag is
        // cleared, and nothing opens.
        bool isOpenIsWarning = (opentype & OpenCommandTypes.OpenIsWarning) == 0;

        // 前回の読み込みが完了していなければワーニング表示
        if (isOpenIsWarning && ConfigManager.GetFlag(config, ConfigManager.ConfigFlags.OpenIsWarning))
        {
            ConfigManager.SetFlag(config, ConfigManager.ConfigFlags.OpenIsWarning, false);
            AppContext.ShowMessage(LogSeverity.Warning, RuleFactory.CreateOpenWarning(), null, null, MessageOptions.None);
            return true;
        }

        if (isOpenIsWarning)
        {
            ConfigManager.SetFlag(config, ConfigManager.ConfigFlags.OpenIsWarning, true);
        }

        if ((opentype & OpenCommandTypes.UseOpenFileDialog) != 0)
        {
            // If a file is chosen and loads as a project, the flag is cleared and the saved window
            // list is skipped; otherwise control falls through to restoring the list.
            GPathName ar = FileService.GetLoadFileName();
            if (GPathCommonBase.IsFile(ar))
            {
                // システム情報を保存しているファイルの時
                var request = new GRequestFromPKFirst();
                request.SetPKFirstv(GDataSource.DataContentsTypes.Project);
                DpiHelper newcontainer = new DpiHelper();
                if (AppContext.FileLoader.DataLoad(ar, null, request, newcontainer) != null)
                {
                    if (isOpenIsWarning)
                    {
                        ConfigManager.SetFlag(config, ConfigManager.ConfigFlags.OpenIsWarning, false);
                    }
                    return true;
                }
            }
        }

        int index = 0;
        newcontainerInfo = null;
        // Tries indexes 0, 1, 2 and so on, stopping at the first index for which OpenContainerInfo
        // returns null. With two saved windows, the calls use 0, 1 and 2.
        do
        {
            newcontainerInfo = OpenContainerInfo(index, opentype, RootName, config, container);
            
            if (newcontainerInfo != null && newcontainerInfo.Layout.WindowState == WindowState.Maximized)
            {
                // A restored maximized layout is normalized once the window has been opened.
                newcontainerInfo.NormalizeWindowState();
            }
            index++;
        }
        while (newcontainerInfo != null);

        // The flag is cleared after the loop, and the method always reports success.
        if (isOpenIsWarning)
        {
            ConfigManager.SetFlag(config, ConfigManager.ConfigFlags.OpenIsWarning, false);
        }

        return true;
    }
    #endregion
}
