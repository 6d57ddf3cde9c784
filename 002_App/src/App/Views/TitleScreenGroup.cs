/*
 * Builds the title screen view, then restyles its version text with a style resource looked up at
 * runtime.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    public sealed partial class TitleScreenGroup : ViewBase
    {
        public TitleScreenGroup()
        {
            this.InitializeComponent();

            // Must follow InitializeComponent, which creates VersionText; a missing key gives null
            // instead of throwing.
            VersionText.Style = (Style)TryFindResource("iop_t5gcghmhbajzfiti6mjjykgcilmq7iaj85og0u");
        }
    }
}
