using System;
using System.Windows;
using System.Windows.Controls;
namespace App.Views
{
    public partial class ElementEditorPage : PageBase
    {
    }
}
