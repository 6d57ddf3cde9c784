using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

public sealed partial class ToolTipHelper
{
    public static void HideToolTipWhenDisabled(object sender, ToolTipEventArgs e)
    {
        if (!AppHost.GetUserSettings().GetDisplaySettings().ShowToolTips)
        {
            e.Handled = true;
        }
    }

    public void OnToolTipOpened(object sender, ToolTipEventArgs e)
    {
        AppHost.GetReportWriter().ReportText(StatusTypes.StatusKind.Generic, null);
    }

    public static void SetToolTip(System.Windows.FrameworkElement element, string text, ToolTipHelper.BindingMode mode)
    {
        if (element != null)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                text = text.Replace(CacheDecoder.LookupString(1405717453), CacheDecoder.LookupString(1405749228));
            }
            element.ToolTip = text;
            element.ToolTipOpening += new System.Windows.Controls.ToolTipEventHandler(HideToolTipWhenDisabled);
        }
    }

    public static void SetToolTip(System.Windows.FrameworkElement element, CommandDescriptor command, ToolTipHelper.BindingMode mode)
    {
        if (element == null)
        {
            return;
        }
        if (command == null)
        {
            return;
        }
        SetToolTip(element, command.GetLabel(), mode);
    }
}
