using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;

namespace App.Views
{
    /// <summary>
    /// The window of the GPS coordinate module (MainWindow, MODULE_GP): a ribbon with the stay-on-top
    /// button (OnTopButton, the SetOnTop command MainWindow binds) above the pages (PagesTabControl).
    /// The 25 sheets the module's engine draws on (MainWindow.ToolbarItem01..25, one DiagramControl
    /// in a border each) stand on the pages: the first three pages hold the setting sheets, the pages
    /// from index 3 on the six data sheets 14, 16, 21, 23, 24, 25 (the export set; MainWindow switches
    /// to page 3 and makes sheet 14 active). Once the window has its handle, MainWindow hands the
    /// sheets to the engine (InitializeRibbonLayout). The sheets' labels are not in the sources.
    /// </summary>
    public sealed class MainWindow7 : Window
    {
        private static readonly int[][] PageSheets = new int[][]
        {
            new int[] { 1, 2, 3, 4, 5, 6, 7 },
            new int[] { 8, 9, 10, 11, 12, 13, 15 },
            new int[] { 17, 18, 19, 20, 22 },
            new int[] { 14 },
            new int[] { 16 },
            new int[] { 21 },
            new int[] { 23 },
            new int[] { 24 },
            new int[] { 25 },
        };

        public readonly TabControl PagesTabControl = new TabControl();
        public readonly RibbonButton OnTopButton = new RibbonButton();
        private global::MainWindow viewModel;

        public MainWindow7()
        {
            Width = 1000;
            Height = 700;
            OnTopButton.Command = CommandIds.SetOnTop;

            Ribbon ribbon = new Ribbon();
            RibbonTab tab = new RibbonTab();
            RibbonGroup group = new RibbonGroup();
            group.Items.Add(OnTopButton);
            tab.Items.Add(group);
            ribbon.Items.Add(tab);

            DockPanel root = new DockPanel();
            DockPanel.SetDock(ribbon, Dock.Top);
            root.Children.Add(ribbon);
            root.Children.Add(PagesTabControl);
            Content = root;
            Loaded += new RoutedEventHandler(OnLoaded);
        }

        public global::MainWindow GetViewModel()
        {
            return viewModel;
        }

        public void SetViewModel(global::MainWindow value)
        {
            viewModel = value;
        }

        /// <summary>
        /// Renews the ribbon after the module's state changed (MainWindow.RefreshRibbon): the
        /// commands' enabled states are asked again.
        /// </summary>
        public void SaveState()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>Builds the pages with their sheets and hands them to the module (it needs the window's handle).</summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (viewModel == null || PagesTabControl.Items.Count > 0)
            {
                return;
            }
            DiagramControl[] s = new DiagramControl[26];
            foreach (int[] sheets in PageSheets)
            {
                UniformGrid page = new UniformGrid();
                foreach (int number in sheets)
                {
                    Border border = new Border();
                    page.Children.Add(border);
                    s[number] = new DiagramControl(border, string.Empty);
                }
                TabItem item = new TabItem();
                item.Content = page;
                PagesTabControl.Items.Add(item);
            }
            global::MainWindow m = viewModel;
            m.ToolbarItem01 = s[1]; m.ToolbarItem02 = s[2]; m.ToolbarItem03 = s[3]; m.ToolbarItem04 = s[4]; m.ToolbarItem05 = s[5];
            m.ToolbarItem06 = s[6]; m.ToolbarItem07 = s[7]; m.ToolbarItem08 = s[8]; m.ToolbarItem09 = s[9]; m.ToolbarItem10 = s[10];
            m.ToolbarItem11 = s[11]; m.ToolbarItem12 = s[12]; m.ToolbarItem13 = s[13]; m.ToolbarItem14 = s[14]; m.ToolbarItem15 = s[15];
            m.ToolbarItem16 = s[16]; m.ToolbarItem17 = s[17]; m.ToolbarItem18 = s[18]; m.ToolbarItem19 = s[19]; m.ToolbarItem20 = s[20];
            m.ToolbarItem21 = s[21]; m.ToolbarItem22 = s[22]; m.ToolbarItem23 = s[23]; m.ToolbarItem24 = s[24]; m.ToolbarItem25 = s[25];
            viewModel.InitializeRibbonLayout(this);
        }
    }
}
