/*
 * Code-behind for the main shell window. The constructor stores itself as the static instance and
 * moves AppContext through its startup phases. It then builds the ribbon and menu panels, sets up
 * drag-and-drop and event-bus handlers, and finally reopens sheets. OnLoaded picks the start or
 * editor layout and may run the startup-file routine. Later handlers keep the ribbon tabs, menus,
 * toolbars, toggle buttons and command sources in step with the current document and the
 * application state. Shared state is the Panels list, the command router and the two DataKeys that
 * OnDrop uses to route dropped data.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using Zalsatra.Core.Io;

namespace Views
{
    /// <summary>
    /// Interaction logic for MainWindow4.xaml
    /// </summary>
    public sealed partial class MainWindow4 : WindowBase, IShellCommands, IPageHost
    {
        /// <summary>
        /// Registered with WindowPlacementService under BindingPriority.DataGridName in the
        /// constructor; OnDrop compares the drop target's key with it using == to decide whether a
        /// data-source payload is taken.
        /// </summary>
        private readonly DataKey dataGridKey = new DataKey(0);
        /// <summary>
        /// Registered under BindingPriority.PipeName; a drop whose target key equals this one is
        /// read as a GPoint and applied to the page editor.
        /// </summary>
        private readonly DataKey pointKey = new DataKey(101);

        #region "global property"

        /// <summary>
        /// The constructor adds the ribbon controller first and then the menu controller;
        /// OnPagesChanged passes the page collection to every entry.
        /// </summary>
        public System.Collections.Generic.List<IPanel> Panels = new System.Collections.Generic.List<IPanel>();

        /// <summary>
        /// Set at the very start of the constructor, before the Disposing check, so GetInstance
        /// returns the window even when construction stops early.
        /// </summary>
        static MainWindow4 instance = null;

        #endregion
        /// <summary>
        /// Returns null until a MainWindow4 is constructed or SetInstance is called; each later
        /// construction replaces the stored window.
        /// </summary>
        public static MainWindow4 GetInstance()
        {
            return instance;
        }
        public static void SetInstance(MainWindow4 mw)
        {
            instance = mw;
        }
        public MainWindow4()
        {
            // Done first so that code called from the rest of the constructor can reach this
            // window through GetInstance.
            SetInstance(this);

            // In the Disposing state the constructor returns before InitializeComponent, so the
            // named controls, the command router and all event handlers are never set up.
            if (AppContext.cmh() == AppContext.ag.Disposing)
                return;

            AppContext.coo(this);
            aru.qqz(this);

            Logger.qtk(StringLookup.lih(-1417955881), null);

            // Startup phase reported before the XAML controls exist; OnLoaded later reports
            // AppContext.ag.Loaded.
            AppContext.cmi(AppContext.ag.PreComponentInitialized);

            if (akr.aks.ofk())
                awd.rxl();

            // Readonly, so it can only be assigned here; HandleCommand and HandleExecutedCommand
            // forward to it, and it stays null if the constructor returned early.
            commandRouter = new CommandRouter(this);
            Logger.qtk(StringLookup.lih(-1417955847), null);

            AppContext.cnl(this);
            AppContext.cmq(this);

            Logger.qtk(StringLookup.lih(-1417956070), null);

            AppContext.cnh(new qk());

            Logger.qtk(StringLookup.lih(-1417956041), null);

            AppContext.cnj(new ban());

            Logger.qtk(StringLookup.lih(-1417956017), null);
            Logger.qtk(StringLookup.lih(-1417955979), null);
            Logger.qtk(StringLookup.lih(-1417956196), null);

            // The same directory is passed to three DeviceInfo setters; OpenStartupFile later
            // replaces the rdf/rdh values for a while and then restores them.
            GPathName exedir = DeviceInfo.rdc(AppContext.coc().tdt());
            DeviceInfo.rdh(exedir.GetFullPath());
            DeviceInfo.rdf(exedir);
            DeviceInfo.rcy(exedir);

            Logger.qtk(StringLookup.lih(-1417956164), null);

            FormatterRegistry.phq();
            Logger.qtk(StringLookup.lih(-1417956133), null);

            // Creates the XAML-named controls; every line after this may use PageEditor,
            // MainRibbon, PreviewGrid and the other named elements.
            this.InitializeComponent();

            Logger.qtk(StringLookup.lih(-1417956108), null);

            if (this.PageEditor == null)
                Logger.qtn(StringLookup.lih(-1417956342));
            AppContext.cmx(this.PageEditor);
            this.PageEditor.RefreshControls();
            AppContext.cmz(new gu(this));
            ux.iqi(this);
            AppContext.cow();
            AppContext.cnb(new ec());
            wk.jat();
            bcy.war();
            EventBus.ctu(bfn.MetadataChanged, null);
            SessionState.ros();
            Logger.qtk(StringLookup.lih(-1417956260), null);

            btf.aaxg();
            Logger.qtk(StringLookup.lih(-1417956235), null);
            Logger.qtk(StringLookup.lih(-1417958521), null);

            agc.mnx();
            Logger.qtk(StringLookup.lih(-1417958436), null);

            AppContext.cms(new bpg(AppContext.cmk().prc().aaoe(StringLookup.lih(-1417713790))));
            AppContext.cmr().zve();
            Logger.qtk(StringLookup.lih(-1417958418), null);
            Logger.qtk(StringLookup.lih(-1417958651), null);

            // Each controller is bound to its host control and a list control, and is then added
            // to Panels so that page changes reach it.
            RibbonPanelController ribbonPanel = new RibbonPanelController(MainRibbon);
            ribbonPanel.__nc00ee0e971ec5f287742451e(PageListBox);
            Panels.Add(ribbonPanel);

            Logger.qtk(StringLookup.lih(-1417958619), null);

            MenuController menuPanel = new MenuController(MainMenu);
            menuPanel.__nc00ee0e971ec5f287742451e(MenuItem1);
            Panels.Add(menuPanel);

            Logger.qtk(StringLookup.lih(-1417958592), null);

            // ban.tmc must run before ban.tmb() is used, because the next three lines register,
            // configure and start the object that tmb returns.
            ban.tmc(qf.gyf(this));
            AppContext.cnd(ban.tmb());
            ban.tme(PreviewGrid);
            ban.tmb().myx();

            // These registrations attach the two keys that OnDrop later reads back from the drop
            // target through CommandSourceHelper.akao.
            WindowPlacementService.ooo(this, new KeyBinding(dataGridKey, BindingPriority.DataGridName));
            WindowPlacementService.ooo(this, new KeyBinding(pointKey, BindingPriority.PipeName));
            // Needed for Drop to fire; DragEnter sets the Copy effect only when file-drop data is
            // present and leaves the effect unchanged otherwise.
            this.AllowDrop = true;

            this.Loaded += new System.Windows.RoutedEventHandler(OnLoaded);

            this.DragEnter += (l, m) =>
            {
                if ((m.Data.GetDataPresent(System.Windows.DataFormats.FileDrop)))
                    m.Effects = System.Windows.DragDropEffects.Copy;
            };
            this.Drop += this.OnDrop;

            Logger.qtk(StringLookup.lih(-1417958758), null);
            // The pages are loaded and pushed to the panels once before the subscription, so the
            // handler only sees later changes; OnClosing removes the same handler.
            this.RefreshPages();
            ban.tmb().mys.pjt().CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.OnPagesChanged);

            Logger.qtk(StringLookup.lih(-1417958734), null);
            // Each of the four handlers is registered with this window as its owner, and OnClosing
            // later passes the same window to EventBus.ctt.
            EventBus.cts(bfn.CodeTableChanged, this, null, new EventHandler<DataSourceEventArgs>(this.UpdateToggleState), 0);

            EventBus.cts(bfn.ConfigurationFileChanged, this, null, new EventHandler<DataSourceEventArgs>(this.OnConfigurationChanged), 0);
            EventBus.cts(bfn.CheckGraphicsWindowChanged, this, null, new EventHandler<DataSourceEventArgs>(this.UpdateGraphicsCommands), 0);
            EventBus.cts(bfn.ReportManagerWindowChanged, this, null, new EventHandler<DataSourceEventArgs>(this.UpdateReportCommands), 0);

            hs.eqi(new sm());
            hs.eqi(new Zalsatra.Core.Daemons.Watchdog());

            // The callback gets a bool, passes it to hv.erv, and then calls AppContext.cox.
            AppContext.coj(new bif(bvh.MODULE_MAIN, (int)b.AppInfo.eqt, new aca((bool l) =>
            {
                hv.erv(l);
                AppContext.cox();
            })));

            // The bool result is ignored, so startup continues whether or not the library and its
            // export could be loaded.
            InvokeNativeExport(StringLookup.lih(-1417681680));
            bfd.wvx();
            aml.ors(new anr());
            aml.ort();

            // Runs last, after panels, handlers and services are registered.
            this.ReopenSheets();
            Logger.qtl(StringLookup.lih(-1417958713));
        }

        /// <summary>
        /// Resolves the library name to a path via AppContext.cmk().pri(), loads it, looks up a
        /// fixed export name and calls it as a no-argument cdecl function that returns an int. It
        /// returns false as soon as the module or the export handle is IntPtr.Zero; in the
        /// missing-export case the module is not passed back to NativeLibrary. It returns true only
        /// after the call, passing the module handle back to NativeLibrary and logging the result.
        /// Being static, it needs no window instance.
        /// </summary>
        public static bool InvokeNativeExport(string libraryName)
        {
            Logger.qtk(string.Concat(StringLookup.lih(-1417958678), libraryName, StringLookup.lih(-1417681555)), null);
            IntPtr module = NativeLibrary.dje_z9SUJ5ZYUFB2E2SQ_ejd(AppContext.cmk().pri().aaoe(new PathSegment(libraryName)).aojz());
            if (module == IntPtr.Zero)
                return false;
            IntPtr export = NativeLibrary.dje_zZNZZXZ4D94S7DJQ_ejd(module, StringLookup.lih(-1417958906));
            if (export == IntPtr.Zero)
                return false;
            int result = Marshal.GetDelegateForFunctionPointer<NativeIntDelegate>(export)();
            NativeLibrary.dje_z4QJ2XYEP5568ZLA_ejd(module);
            Logger.qtk(string.Format(StringLookup.lih(-1417958866), libraryName, result), null);
            return true;
        }

        /// <summary>
        /// ajsw runs before the switch. Start shows StartGrid, and any other LayoutMode value shows
        /// EditorGrid, so exactly one of the two grids is visible afterwards.
        /// </summary>
        public void ApplyLayoutMode(ajp.LayoutMode op)
        {
            ajsw();
            if (op == ajp.LayoutMode.Start)
            {
                this.EditorGrid.Visibility = System.Windows.Visibility.Collapsed;
                this.StartGrid.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.EditorGrid.Visibility = System.Windows.Visibility.Visible;
                this.StartGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        #region "EventHandler"
        private readonly CommandRouter commandRouter;
        /// <summary>
        /// Public entry points for routed and executed commands; each forwards the sender and
        /// arguments unchanged to the router.
        /// </summary>
        public void HandleCommand(object sender, RoutedEventArgs e)
        {
            commandRouter.sqo(sender, e);
        }
        public void HandleExecutedCommand(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            commandRouter.ssu(sender, e);
        }
        #endregion



        /// <summary>
        /// Forces a render and layout pass, then three times queues an empty action at
        /// ApplicationIdle priority. Dispatcher.Invoke waits until that action runs, so the
        /// higher-priority work already queued gets processed first. A 150 ms sleep follows each
        /// round, which blocks the UI thread for at least 450 ms in total.
        /// </summary>
        private void PumpDispatcher()
        {
            this.InvalidateVisual();
            this.UpdateLayout();
            System.Windows.Threading.DispatcherPriority prty = System.Windows.Threading.DispatcherPriority.ApplicationIdle;
            for (int i = 0; i < 3; i++)
            {
                this.Dispatcher.Invoke(() =>
                {
                }, prty);
                System.Threading.Thread.Sleep(150);
            }
        }

        /// <summary>
        /// Returns at once unless aak.ktp() is true. It keeps the current DeviceInfo.rcq() path,
        /// switches rdf/rdh to a fixed path, clears two flags, reports the Normal state and
        /// maximizes the window. When aak.ktt() holds, it also runs a label pass at 600×600 and
        /// then maximizes again. At the end it restores the saved path and reports Normal again.
        /// </summary>
        public void OpenStartupFile()
        {
            if (!aak.ktp())
                return;
            GPathName cmdufpath = new Zalsatra.Core.Io.GPathName(StringLookup.lih(-1417958793));

            // Captured before rdf/rdh are overwritten so that the same path can be put back at the
            // end of the method.
            GPathName docfpath = DeviceInfo.rcq();
            DeviceInfo.rdf(cmdufpath);
            DeviceInfo.rdh(cmdufpath.GetFullPath());

            AppContext.coc().tdv().apei = false;
            AppContext.coc().tdv().apec = false;
            AppContext.cmw().OnStateChanged(nc.nd.Normal);
            AppContext.cni().__n102c9aad5617fb6449599fca();
            this.WindowState = WindowState.Maximized;
            amv.ote();
            PumpDispatcher();

            if (aak.ktt())
            {
                this.PageEditor.InitializeLabels();
                // Width and Height only take effect on screen in the Normal state, so the state is
                // changed before the 600×600 size is set.
                this.WindowState = WindowState.Normal;
                this.Width = 600;
                this.Height = 600;
                PumpDispatcher();
                this.ProgressView.albw();
                this.WindowState = WindowState.Maximized;
            }

            DeviceInfo.rdf(docfpath);
            DeviceInfo.rdh(docfpath.GetFullPath());

            AppContext.cmw().OnStateChanged(nc.nd.Normal);
        }

        /// <summary>
        /// The layout is chosen on the window returned by AppContext.cmp(): Start when apej is
        /// true, Editor otherwise. Passing nulls to UpdateRibbonVisibility collapses every
        /// document-specific tab, menu item and toolbar until a document becomes current.
        /// </summary>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            AppContext.cmp().ApplyLayoutMode(
                AppContext.coc().tdv().apej ? ajp.LayoutMode.Start : ajp.LayoutMode.Editor);
            this.ajst();
            ban.tmb().__n3eef196bb769f86135f53e24(uv.Initial, null, null);
            AppContext.cne().hhk(null);
            AppContext.cne().hhm(AppContext.coc().tei().aown);
            AppContext.cmi(AppContext.ag.Loaded);

            this.UpdateToggleState(null, null);
            this.UpdateRibbonVisibility(null, null);
            if (aak.ktp())
                OpenStartupFile();
        }

        /// <summary>
        /// When the ribbon's first visual child is a Grid, its first row height is set to 0; any
        /// other child type leaves the ribbon unchanged.
        /// </summary>
        private void OnRibbonLoaded(object sender, RoutedEventArgs e)
        {
            if (System.Windows.Media.VisualTreeHelper.GetChild(sender as UIElement, 0) is System.Windows.Controls.Grid dg)
            {
                dg.RowDefinitions[0].Height = new System.Windows.GridLength(0);
            }
        }
        /// <summary>
        /// Opens the path hbi() of each entry from AppContext.cns().yju() for which both hbm() and
        /// hbo() are false; the other three arguments are always null.
        /// </summary>
        void ReopenSheets()
        {
            foreach (qt t in AppContext.cns().yju())
            {
                if (!t.hbm() && !t.hbo())
                    AppContext.cne().him(new Zalsatra.Core.Io.GPathName(t.hbi()),
                             null, null, null);
            }
        }

        /// <summary>
        /// Both toggle buttons take the same agc.mns().fsk() value, and neither is touched when
        /// RibbonToggleButton1 is null.
        /// </summary>
        public void UpdateToggleState(object sender, DataSourceEventArgs ev)
        {
            if (RibbonToggleButton1 != null)
            {
                RibbonToggleButton1.IsChecked = agc.mns().fsk();
                this.PreviewToggleButton.IsChecked = agc.mns().fsk();
            }
        }

        /// <summary>
        /// Collects the command sources tied to BindingCatalog.Binding60 and applies a single
        /// bjy.yfl() result, read once before the loop, to each of them.
        /// </summary>
        public void UpdateGraphicsCommands(object sender, DataSourceEventArgs ev)
        {
            System.Collections.Generic.IEnumerable<System.Windows.Input.ICommandSource> sources = CommandSourceHelper.akau(this, BindingCatalog.Binding60);
            bool v = bjy.yfl();
            foreach (System.Windows.Input.ICommandSource o in sources)
            {
                CommandSourceHelper.akax(o, v);
            }
        }

        /// <summary>
        /// Same pattern as UpdateGraphicsCommands, using BindingCatalog.Binding72 and bgf.xim().
        /// </summary>
        public void UpdateReportCommands(object sender, DataSourceEventArgs ev)
        {
            System.Collections.Generic.IEnumerable<System.Windows.Input.ICommandSource> sources = CommandSourceHelper.akau(this, BindingCatalog.Binding72);
            bool v = bgf.xim();
            foreach (System.Windows.Input.ICommandSource o in sources)
            {
                CommandSourceHelper.akax(o, v);
            }
        }

        public void OnConfigurationChanged(object sender, DataSourceEventArgs ev)
        {
            this.RefreshPages();
        }

        /// <summary>
        /// Reloads the page collection from DeviceInfo.rcq(), then calls OnPagesChanged directly so
        /// the panels update even if no CollectionChanged event is raised.
        /// </summary>
        public void RefreshPages()
        {
            ban.tmb().mys.pju(DeviceInfo.rcq());
            this.OnPagesChanged(null, null);
        }

        /// <summary>
        /// AppContext.col(e) decides whether shutdown goes ahead; when it returns false, nothing is
        /// torn down. The page handler is removed before ban.tmb() is disposed, and
        /// AppContext.com() runs last.
        /// </summary>
        void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            if (!AppContext.col(e))
                return;
            Logger.qtk(StringLookup.lih(-1417959019), null);

            ban.tmb().myw();

            // bfi.wwr receives AppContext.cne().hhv(); when bfi.wwn() is false, ban's
            // __n5edfa6a304b21e1a48845961 is called with null, and bfi.wwq runs in both cases.
            bfi.wwr(AppContext.cne().hhv());
            if (!bfi.wwn())
                ban.tmb().__n5edfa6a304b21e1a48845961(null);
            bfi.wwq();

            Logger.qtk(StringLookup.lih(-1417958982), null);

            ik legsm = new ik();
            legsm.etw(afa.afb.Shutdown);
            DeviceInfo.rcw().lna(legsm);
            DeviceInfo.rcw().lnh(AppContext.coc().tej(), null);
            DeviceInfo.rcw().lnh(AppContext.coc().tei(), null);
            DeviceInfo.rcw().lnh(AppContext.coc().ten(), null);
            // A new delegate still removes the handler added in the constructor, because delegates
            // compare equal by target and method.
            ban.tmb().mys.pjt().CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.OnPagesChanged);
            AppContext.cni().__n102c9aad5617fb6449599fca();
            ViewModelInitializer.okg();
            this.PageEditor.UnregisterListeners();
            this.ProgressView.alby();
            ban.tmb().Dispose();
            EventBus.ctt(this);
            AppContext.com();

        }
        /// <summary>
        /// Only the anxn() results are compared for the early return. A switch between two
        /// documents whose anxn() values match, such as both false, leaves the tabs, menus and
        /// toolbars as they were.
        /// </summary>
        public void UpdateRibbonVisibility(IDocumentBase previous, IDocumentBase current)
        {
            if (previous != null && current != null &&
                previous.__n416250851e43c4a2c3f49286().anxn() == current.__n416250851e43c4a2c3f49286().anxn())
                return;

            // Records whether a document-specific tab was selected before they are all collapsed,
            // so the selection can move to the tab that becomes visible.
            bool iare = (this.RibbonTab3.IsSelected || this.RibbonTab4.IsSelected || this.RibbonTab5.IsSelected
                       || this.RibbonTab6.IsSelected || this.RibbonTab7.IsSelected);

            // Everything is collapsed first and then at most one group is shown. The first true
            // check wins, in the order anzc, anzh, anzj, anzl, anzn; the anzn case shows only
            // RibbonTab7. With a null current document everything stays collapsed.
            this.MenuItem3.Visibility = System.Windows.Visibility.Collapsed;
            this.MenuItem4.Visibility = System.Windows.Visibility.Collapsed;
            this.MenuItem5.Visibility = System.Windows.Visibility.Collapsed;
            this.MenuItem6.Visibility = System.Windows.Visibility.Collapsed;
            this.ToolBar2.Visibility = System.Windows.Visibility.Collapsed;
            this.ToolBar3.Visibility = System.Windows.Visibility.Collapsed;
            this.ToolBar4.Visibility = System.Windows.Visibility.Collapsed;
            this.ToolBar5.Visibility = System.Windows.Visibility.Collapsed;
            this.RibbonTab3.Visibility = System.Windows.Visibility.Collapsed;
            this.RibbonTab4.Visibility = System.Windows.Visibility.Collapsed;
            this.RibbonTab5.Visibility = System.Windows.Visibility.Collapsed;
            this.RibbonTab6.Visibility = System.Windows.Visibility.Collapsed;
            this.RibbonTab7.Visibility = System.Windows.Visibility.Collapsed;
            this.ToolBar2.Visibility = System.Windows.Visibility.Collapsed;
            this.ToolBar3.Visibility = System.Windows.Visibility.Collapsed;

            if (current != null)
            {
                if (current.__n416250851e43c4a2c3f49286().anzc())
                {
                    this.MenuItem3.Visibility = System.Windows.Visibility.Visible;
                    this.RibbonTab3.Visibility = System.Windows.Visibility.Visible;
                    this.ToolBar2.Visibility = System.Windows.Visibility.Visible;
                    if (iare)
                        this.RibbonTab3.IsSelected = true;
                }
                else if (current.__n416250851e43c4a2c3f49286().anzh())
                {
                    this.MenuItem4.Visibility = System.Windows.Visibility.Visible;
                    this.RibbonTab4.Visibility = System.Windows.Visibility.Visible;
                    this.ToolBar3.Visibility = System.Windows.Visibility.Visible;
                    if (iare)
                        this.RibbonTab4.IsSelected = true;
                }
                else if (current.__n416250851e43c4a2c3f49286().anzj())
                {
                    this.MenuItem5.Visibility = System.Windows.Visibility.Visible;
                    this.RibbonTab5.Visibility = System.Windows.Visibility.Visible;
                    this.ToolBar4.Visibility = System.Windows.Visibility.Visible;
                    if (iare)
                        this.RibbonTab5.IsSelected = true;
                }
                else if (current.__n416250851e43c4a2c3f49286().anzl())
                {
                    this.MenuItem6.Visibility = System.Windows.Visibility.Visible;
                    this.RibbonTab6.Visibility = System.Windows.Visibility.Visible;
                    this.ToolBar5.Visibility = System.Windows.Visibility.Visible;
                    if (iare)
                        this.RibbonTab6.IsSelected = true;
                }
                else if (current.__n416250851e43c4a2c3f49286().anzn())
                {
                    this.RibbonTab7.Visibility = System.Windows.Visibility.Visible;
                    if (iare)
                        this.RibbonTab7.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Ignores its arguments, so it can be called directly with nulls, as RefreshPages does.
        /// </summary>
        void OnPagesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            foreach (IPanel u in Panels)
                u.__naf83e518914a7659166176e5(ban.tmb().mys);
        }

        /// <summary>
        /// Accepts every drop request, whatever the arguments.
        /// </summary>
        public bool CanDrop(bei name, System.Windows.DataObject ano, BindingPriority priority, System.Windows.IInputElement target)
        {
            return true;
        }

        /// <summary>
        /// amz.owr sees every drop first. The target key then decides the payload: a data-grid
        /// target with the data-source format passes a GDataSource to AppContext.cne().hhk, and a
        /// point target with the point format passes anct().anni() of the GPoint to
        /// PageEditor.ApplyParcelNumber. A sender that is not a DependencyObject reaches akao as
        /// null.
        /// </summary>
        public void OnDrop(object sender, System.Windows.DragEventArgs e)
        {
            amz.owr(sender, e);
            System.Windows.IDataObject dataObject = e.Data;
            DataKey dropKey = CommandSourceHelper.akao(sender as System.Windows.DependencyObject);

            if (dropKey == dataGridKey &&
                dataObject.GetDataPresent(StringLookup.lih(-1417713333)))
            {

                Zalsatra.Core.Data.DataSource.GDataSource dataSource = (Zalsatra.Core.Data.DataSource.GDataSource)dataObject.GetData(StringLookup.lih(-1417713333));
                AppContext.cne().hhk(dataSource);
            }

            if (dropKey == pointKey &&
                dataObject.GetDataPresent(StringLookup.lih(-1417713171)))
            {

                Zalsatra.Core.BaseTypes.GPoint pt = (Zalsatra.Core.BaseTypes.GPoint)dataObject.GetData(StringLookup.lih(-1417713171));
                this.PageEditor.ApplyParcelNumber(pt.anct().anni());

            }
        }

        /// <summary>
        /// Signature of the native export that InvokeNativeExport calls: no arguments, an int
        /// result and the cdecl calling convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int NativeIntDelegate();
    }
}
