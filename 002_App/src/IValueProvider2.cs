using System;

/// <summary>
/// Display width settings of one kind of value (FieldDescriptor2): integer digits, decimals,
/// extra places and scale, each unset (null) when the kind takes them from its defaults.
/// </summary>
public interface IValueProvider2
{
	int? GetOptionalIntegerDigits();

	/// <summary>Computes the integer digits when no fixed number is set.</summary>
	Func<int> GetIntCallback();

	int? GetOptionalCount();

	int? GetOptionalIndex();

	double? GetOptionalDoubleValue();
}
