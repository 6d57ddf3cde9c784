using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// The content panel of a ToggleablePanel: the part that is collapsed when the panel is not
    /// expanded.
    /// </summary>
    public sealed class dje_z7RNU8VF63T6UT4KGXVXK38MNBEMS3VM6YZ62VALX_ejd : StackPanel
    {
    }
}
