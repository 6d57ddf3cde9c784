/*
 * Declares a page class deriving from ViewBase whose only added behavior is a constructor that
 * builds its content from the paired markup.
 */
using System.Data.Odbc;
using System.Data.SQLite;
using System.IO.Packaging;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon.Primitives;
using System.Windows.Media.Effects;
using static System.Windows.Forms.AxHost;

namespace Views
{
    /// <summary>
    /// Interaction logic for XamlPage.xaml
    /// </summary>
    public sealed partial class XamlPage : App.Views.ViewBase
    {
        public XamlPage()
        {
            // Named elements from the markup exist only after this call, so any constructor code
            // added later must follow it.
            InitializeComponent();
        }
    }
}
