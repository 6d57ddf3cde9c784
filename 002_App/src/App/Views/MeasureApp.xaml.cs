/*
 * Connects the WPF application's startup, exit and unhandled exceptions to a bootstrap singleton
 * and a logger. The constructor initializes the bootstrap with this application before OnStartup
 * and OnAppExit forward to its instance.
 */
using System.Windows;

namespace App.Views
{
	public sealed partial class MeasureApp : Application
	{
		public MeasureApp()
		{
			AppBootstrap.Initialize(StartupContext.Russian, this);
			System.AppDomain.CurrentDomain.UnhandledException += new System.UnhandledExceptionEventHandler(OnUnhandledException);
		}
		
		public void OnStartup(object sender, System.Windows.StartupEventArgs e)
		{
			AppBootstrap.GetInstance().OnStartup(sender, e);
		}
		
		private void OnAppExit(object sender, System.Windows.ExitEventArgs e)
		{
			AppBootstrap.GetInstance().OnExit(sender, e);
		}
		
		private static void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			Logger.Log(CacheDecoder.LookupString(1405706900) + global::LocalizedStrings.ResourceString180(), sender, e.Exception, Logger.LogOptions.None);
		}

		private static void OnUnhandledException(object sender, System.UnhandledExceptionEventArgs e)
		{
			// ExceptionObject is cast with as, so a thrown object that is not an Exception is
			// logged as null.
			Logger.Log(CacheDecoder.LookupString(1405706985) + global::LocalizedStrings.ResourceString180(), sender, e.ExceptionObject as System.Exception, Logger.LogOptions.None);
		}
	}
}
