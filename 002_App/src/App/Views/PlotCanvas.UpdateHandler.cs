/*
 * Declares the callback type the plot canvas uses to pass on a ChangeInfo.
 */
using System.Windows;

namespace App.Views
{
    public sealed partial class PlotCanvas
    {
        public delegate void UpdateHandler(ChangeInfo change);
    }
}
