using System;
using Zalsatra.Extensions.Gp.Properties;

namespace Views
{
public sealed partial class RibbonWindow : ThemedWindowBase
{
    private RibbonViewModel viewModel;

    private readonly string layoutKey = string.Empty;

    private readonly string settingsKey = StringLookup.GetString(-1417903598);

    public RibbonWindow()
    {
        InitializeComponent();
        UpdateCustomContent (false);
        UpdateCOMContent (false);
        try
        {
            if (Zalsatra.Extensions.Gp.Properties.Settings.Default.Left >= 0.0 && Zalsatra.Extensions.Gp.Properties.Settings.Default.Top >= 0.0 && Zalsatra.Extensions.Gp.Properties.Settings.Default.Height > 50.0 && Zalsatra.Extensions.Gp.Properties.Settings.Default.Width > 50.0)
            {
                Top = Zalsatra.Extensions.Gp.Properties.Settings.Default.Top;
                Left = Zalsatra.Extensions.Gp.Properties.Settings.Default.Left;
                Height = Zalsatra.Extensions.Gp.Properties.Settings.Default.Height;
                Width = Zalsatra.Extensions.Gp.Properties.Settings.Default.Width;
                if (Zalsatra.Extensions.Gp.Properties.Settings.Default.Maximized)
                {
                    WindowState = System.Windows.WindowState.Maximized;
                }
            }
        } catch { }
    }

    internal static readonly string LayoutCategory = StringLookup.GetString(-1417705478);

    private static readonly string PlacementSection = StringLookup.GetString(-1417879814);

    public override string GetLayoutKey ()
    {
        return layoutKey;
    }

    public override string GetSettingsKey ()
    {
        return settingsKey;
    }

    public RibbonViewModel GetViewModel ()
    {
        return viewModel;
    }

    public void SetViewModel (RibbonViewModel model)
    {
        viewModel = model;
    }

    public void SaveLayout ()
    {
        if (GetViewModel () != null)
        {
            RibbonHelper.StoreLayout (GetViewModel () .GetLayoutState ());
        }
    }

    internal override void OnLayoutLoading (CommandArgs args)
    {
        TelemetryScope.Begin ();
        if (GetViewModel () == null)
        {
            SetViewModel (new RibbonViewModel (this));
            ViewModelInitializer.Initialize (GetViewModel ());
        }
        SaveLayout ();
    }

    public override void OnRefreshLayout (CommandArgs args)
    {
        base.OnRefreshLayout (args);
        GetViewModel () .Refresh ();
    }

    public void SaveWindowPlacement ()
    {
        WindowPlacementService.LayoutData data = WindowPlacementService.Capture (this);
        string value = string.Format (StringLookup.GetString(-1417879989), (int)DpiHelper.ToScalePercent (data.GetDpi ()), data.Left, data.Top, data.Left + data.GetWidth (), data.Top + data.GetHeight (), data.IsMaximized () ? 1 : 0);
        DeviceInfo.WriteValue (PlacementSection, LayoutCategory, value);
    }

    public override bool OnLayoutClosing (CommandArgs args)
    {
        if (!RibbonHelper.ConfirmClose ())
        {
            return false;
        }
        try
        {
            if (WindowState == System.Windows.WindowState.Maximized)
            {
                Zalsatra.Extensions.Gp.Properties.Settings.Default.Top = RestoreBounds.Top;
                Zalsatra.Extensions.Gp.Properties.Settings.Default.Left = RestoreBounds.Left;
                Zalsatra.Extensions.Gp.Properties.Settings.Default.Height = RestoreBounds.Height;
                Zalsatra.Extensions.Gp.Properties.Settings.Default.Width = RestoreBounds.Width;
                Zalsatra.Extensions.Gp.Properties.Settings.Default.Maximized = true;
            }
            else
            {
                Zalsatra.Extensions.Gp.Properties.Settings.Default.Top = Top;
                Zalsatra.Extensions.Gp.Properties.Settings.Default.Left = Left;
                Zalsatra.Extensions.Gp.Properties.Settings.Default.Height = Height;
                Zalsatra.Extensions.Gp.Properties.Settings.Default.Width = Width;
                Zalsatra.Extensions.Gp.Properties.Settings.Default.Maximized = false;
            }
            Zalsatra.Extensions.Gp.Properties.Settings.Default.Save ();
        } catch { }
        TelemetryScope.End ();
        return true;
    }

    private void OnMainTabFocused (object sender, System.Windows.RoutedEventArgs e)
    {
        if (CommandGate.IsActive (GetViewModel ().Command3))
        {
            GetViewModel () .Activate (GetViewModel () .Command3);
            return;
        }
        if (CommandGate.IsActive (GetViewModel ().Command6))
        {
            GetViewModel () .Activate (GetViewModel () .Command6);
            return;
        }
        if (CommandGate.IsActive (GetViewModel ().Command7))
        {
            GetViewModel () .Activate (GetViewModel () .Command7);
            return;
        }
        if (CommandGate.IsActive (GetViewModel ().Command8))
        {
            GetViewModel () .Activate (GetViewModel () .Command8);
            return;
        }
        GetViewModel () .Activate (GetViewModel () .Command1);
    }

    private void OnNestedTabFocused (object sender, System.Windows.RoutedEventArgs e)
    {
        GetViewModel () .Activate (GetViewModel () .Command7);
        GetViewModel () .Activate (GetViewModel () .Command8);
    }

    private void OnSecondaryTabFocused (object sender, System.Windows.RoutedEventArgs e)
    {
        if (CommandGate.IsActive (GetViewModel ().Command11))
        {
            GetViewModel () .Activate (GetViewModel () .Command11);
            return;
        }
        GetViewModel () .Activate (GetViewModel () .Command9);
    }

    private void OnTab3Focused (object sender, System.Windows.RoutedEventArgs e)
    {
        if (CommandGate.IsActive (GetViewModel ().Command14))
        {
            GetViewModel () .Activate (GetViewModel () .Command14);
            return;
        }
        if (CommandGate.IsActive (GetViewModel ().Command15))
        {
            GetViewModel () .Activate (GetViewModel () .Command15);
            return;
        }
        GetViewModel () .Activate (GetViewModel () .Command16);
    }

    private void OnTab4Focused (object sender, System.Windows.RoutedEventArgs e)
    {
        GetViewModel () .Activate (GetViewModel () .Command17);
    }

    private void OnTab5Focused (object sender, System.Windows.RoutedEventArgs e)
    {
        GetViewModel () .Activate (GetViewModel () .Command19);
    }

    private void OnTab6Focused (object sender, System.Windows.RoutedEventArgs e)
    {
        GetViewModel () .Activate (GetViewModel () .Command21);
    }

    private void OnTab7Focused (object sender, System.Windows.RoutedEventArgs e)
    {
        GetViewModel () .Activate (GetViewModel () .Command23);
    }

    private void OnTab8Focused (object sender, System.Windows.RoutedEventArgs e)
    {
        GetViewModel () .Activate (GetViewModel () .Command24);
    }

    private void OnTab9Focused (object sender, System.Windows.RoutedEventArgs e)
    {
        GetViewModel () .Activate (GetViewModel () .Command25);
    }

    private RibbonCommand CreateCommand (System.Windows.Controls.Border border, string name)
    {
        RibbonCommand command = RibbonCommand.Create (border, name);
        command.SetHandler (new RenderHost.CommandHandler (RibbonHelper.HandleCommand));
        return command;
    }

    private void InitializeStep1 ()
    {
        GetViewModel () .Command1 = CreateCommand (PanelBorder1, StringLookup.GetString(-1417928006));
        GetViewModel () .Command2 = CreateCommand (PanelBorder2, StringLookup.GetString(-1417928030));
        GetViewModel () .Command3 = CreateCommand (PanelBorder3, StringLookup.GetString(-1417927937));
        GetViewModel () .Command4 = CreateCommand (PanelBorder4, StringLookup.GetString(-1417927958));
        GetViewModel () .Command6 = CreateCommand (PanelBorder6, StringLookup.GetString(-1417928180));
        GetViewModel () .Command7 = CreateCommand (PanelBorder7, StringLookup.GetString(-1417928130));
        SecondaryTabs.SelectedIndex = 1;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep2 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    private void InitializeStep2 ()
    {
        GetViewModel () .Command5 = CreateCommand (PanelBorder5, StringLookup.GetString(-1417928147));
        SecondaryTabs.SelectedIndex = 0;
        TertiaryTabs.SelectedIndex = 1;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep3 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    private void InitializeStep3 ()
    {
        GetViewModel () .Command8 = CreateCommand (PanelBorder8, StringLookup.GetString(-1417928115));
        MainTabs.SelectedIndex = 1;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep4 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    private void InitializeStep4 ()
    {
        GetViewModel () .Command9 = CreateCommand (PanelBorder9, StringLookup.GetString(-1417928080));
        GetViewModel () .Command11 = CreateCommand (PanelBorder11, StringLookup.GetString(-1417928295));
        GetViewModel () .Command10 = CreateCommand (PanelBorder10, StringLookup.GetString(-1417928312));
        GetViewModel () .Command12 = CreateCommand (PanelBorder12, StringLookup.GetString(-1417928286));
        DetailTabs.SelectedIndex = 1;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep5 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    private void InitializeStep5 ()
    {
        GetViewModel () .Command13 = CreateCommand (PanelBorder13, StringLookup.GetString(-1417928242));
        DetailTabs.SelectedIndex = 0;
        MainTabs.SelectedIndex = 2;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep6 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    private void InitializeStep6 ()
    {
        GetViewModel () .Command14 = CreateCommand (PanelBorder14, StringLookup.GetString(-1417928206));
        GetViewModel () .Command15 = CreateCommand (PanelBorder15, StringLookup.GetString(-1417928417));
        GetViewModel () .Command16 = CreateCommand (PanelBorder16, StringLookup.GetString(-1417928392));
        MainTabs.SelectedIndex = 3;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep7 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    private void InitializeStep7 ()
    {
        GetViewModel () .Command17 = CreateCommand (PanelBorder17, StringLookup.GetString(-1417928365));
        GetViewModel () .Command18 = CreateCommand (PanelBorder18, StringLookup.GetString(-1417928336));
        MainTabs.SelectedIndex = 4;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep8 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    private void InitializeStep8 ()
    {
        GetViewModel () .Command19 = CreateCommand (PanelBorder19, StringLookup.GetString(-1417928521));
        GetViewModel () .Command20 = CreateCommand (PanelBorder20, StringLookup.GetString(-1417928488));
        MainTabs.SelectedIndex = 5;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep9 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    private void InitializeStep9 ()
    {
        GetViewModel () .Command21 = CreateCommand (PanelBorder21, StringLookup.GetString(-1417928477));
        GetViewModel () .Command22 = CreateCommand (PanelBorder22, StringLookup.GetString(-1417928682));
        MainTabs.SelectedIndex = 6;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep10 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    private void InitializeStep10 ()
    {
        GetViewModel () .Command23 = CreateCommand (PanelBorder23, StringLookup.GetString(-1417726364));
        MainTabs.SelectedIndex = 7;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep11 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    private void InitializeStep11 ()
    {
        GetViewModel () .Command24 = CreateCommand (PanelBorder24, StringLookup.GetString(-1417928642));
        MainTabs.SelectedIndex = 8;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep12 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    private void InitializeStep12 ()
    {
        GetViewModel () .Command25 = CreateCommand (PanelBorder25, StringLookup.GetString(-1417928659));
        GetViewModel () .Attach (this);
        MainTabs.SelectedIndex = 0;
    }

    private void OnWindowLoaded (object sender, System.Windows.RoutedEventArgs e)
    {
        Visibility = System.Windows.Visibility.Hidden;
        base.Dispatcher.BeginInvoke (new Action (() => InitializeStep1 ()), System.Windows.Threading.DispatcherPriority.ContextIdle, null);
    }

    public void ResizeHostToContent (System.Windows.Controls.Border border, System.Windows.Size size)
    {
        double scaleX = 1.0;
        double scaleY = 1.0;
        System.Windows.PresentationSource source = System.Windows.PresentationSource.FromVisual (this);
        if (source != null)
        {
            scaleX = source.CompositionTarget.TransformToDevice.M11;
            scaleY = source.CompositionTarget.TransformToDevice.M22;
        }
        border.Width = size.Width;
        border.Height = size.Height;
        if (border.Child != null)
        {
            SurfaceHelper.MoveWindow (((RenderHost)(object)border.Child).GetHandle (), 0, 0, (int)(border.Width * scaleX), (int)(border.Height * scaleY), true);
        }
    }

    public void OnPanelBorder1Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder1, e.NewSize);
    }

    public void OnPanelBorder2Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder2, e.NewSize);
    }

    public void OnPanelBorder3Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder3, e.NewSize);
    }

    public void OnPanelBorder5Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder5, e.NewSize);
    }

    private void OnPanelBorder6Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder6, e.NewSize);
    }

    private void OnPanelBorder7Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder7, e.NewSize);
    }

    public void OnPanelBorder8Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder8, e.NewSize);
    }

    public void OnPanelBorder4Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder4, e.NewSize);
    }

    public void OnPanelBorder9Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder9, e.NewSize);
    }

    public void OnPanelBorder10Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder10, e.NewSize);
    }

    public void OnPanelBorder11Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder11, e.NewSize);
    }

    public void OnPanelBorder13Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder13, e.NewSize);
    }

    public void OnPanelBorder12Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder12, e.NewSize);
    }

    private void OnPanelBorder17Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder17, e.NewSize);
    }

    public void OnPanelBorder18Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder18, e.NewSize);
    }

    public void OnPanelBorder19Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder19, e.NewSize);
    }

    private void OnPanelBorder20Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder20, e.NewSize);
    }

    public void OnPanelBorder14Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder14, e.NewSize);
    }

    public void OnPanelBorder15Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder15, e.NewSize);
    }

    public void OnPanelBorder16Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder16, e.NewSize);
    }

    public void OnPanelBorder21Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder21, e.NewSize);
    }

    public void OnPanelBorder22Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder22, e.NewSize);
    }

    public void OnPanelBorder23Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder23, e.NewSize);
    }

    public void OnPanelBorder24Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder24, e.NewSize);
    }

    private void OnPanelBorder25Resized (object sender, System.Windows.SizeChangedEventArgs e)
    {
        ResizeHostToContent (PanelBorder25, e.NewSize);
    }
}
}
