using System;

public static class UiDispatcher
{
	/// <summary>
	/// Action wrapper that targets the UI thread.
	/// </summary>
	/// <param name="l">Action to invoke.</param>
	public static void RunOnUiThread( Action l )
	{
		// Runs inline on the UI thread, since Invoke from that thread would be unnecessary; other
		// threads block until the action finishes.
		if (System.Windows.Application.Current.Dispatcher.CheckAccess())
		{
			l();
		}
		else
		{
			System.Windows.Application.Current.Dispatcher.Invoke( l );
		}
	}
}
