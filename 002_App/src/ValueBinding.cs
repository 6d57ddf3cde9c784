using System;

using App.Views;

/// <summary>
/// Грома - источник, тип и ключ привязки значения
/// </summary>
public sealed class ValueBinding
{
	/// <summary>
	/// All three parts are fixed at construction and never change afterwards.
	/// </summary>
	private readonly ElementLocator source;

	private readonly Type propertyType;

	private readonly String key;


	/// <summary>
	/// Конструктор
	/// </summary>
	public ValueBinding(ElementLocator tsi, Type atu, String haa)
	{
		// The constructor argument order (source, type, key) differs from the assignment order
		// here, so check positions when calling.
		this.source = tsi;
		this.key = haa;
		this.propertyType = atu;
	}


	public ElementLocator GetSource()
	{
		return this.source;
	}


	public Type GetPropertyType()
	{
		return this.propertyType;
	}


	public String GetKey()
	{
		return this.key;
	}
}
