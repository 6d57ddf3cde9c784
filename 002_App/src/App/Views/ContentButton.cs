/*
 * Wraps the host element from the base control: the caption text and click handlers go to it when
 * that element is a ButtonBase, and are otherwise ignored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace App.Views;

public abstract class ContentButton : StatefulControl
{
	private string buttonText;

	public override string Caption
	{
		get
		{
			return buttonText;
		}
		set
		{
			// The text is stored even without a ButtonBase host, so the getter still returns it.
			buttonText = value;
			if (GetHostElement() is ButtonBase buttonBase)
			{
				buttonBase.Content = value;
			}
		}
	}

	protected ContentButton()
	{
	}

	public void AddClickHandler(RoutedEventHandler handler)
	{
		if (GetHostElement() is ButtonBase buttonBase)
		{
			buttonBase.Click += handler;
		}
	}

	public void RemoveClickHandler(RoutedEventHandler handler)
	{
		if (GetHostElement() is ButtonBase buttonBase)
		{
			buttonBase.Click -= handler;
		}
	}
}
