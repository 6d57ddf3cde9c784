/*
 * Starts the WPF application with a startup page from a string lookup and runs host initialization
 * when the Startup event fires.
 */
using System;
using System.Windows;

namespace App.Views
{
    public sealed partial class LauncherApplication : Application
    {
        public LauncherApplication()
        {
            StartupUri = new Uri(CacheDecoder.LookupString(1405800163), UriKind.Relative);
        }

        private void OnApplicationStartup(object sender, StartupEventArgs e)
        {
            AppHost.InitializeApplication();
        }
    }
}
