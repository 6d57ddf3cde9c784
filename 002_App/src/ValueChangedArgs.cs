using System;


/// <summary>
/// Грома - аргументы события изменения значения
/// </summary>
public sealed class ValueChangedArgs : EventArgs
{
	/// <summary>
	/// Stays null until SetValue is called.
	/// </summary>
	private Object value;


	public ValueChangedArgs()
	{
	}


	public Object GetValue()
	{
		return value;
	}


	public void SetValue(Object v)
	{
		value = v;
	}
}
