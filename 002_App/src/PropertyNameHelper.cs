/*
 * Turns a property lambda such as x => x.Name into the string Name. Both overloads pass the lambda
 * body to ExtractPropertyName.
 */
using System;
using System.Linq.Expressions;

internal static class PropertyNameHelper
{
	public static string GetPropertyName<TObject>(this TObject obj, Expression<Func<TObject, object>> pe)
	{
		return PropertyNameHelper.ExtractPropertyName(pe.Body);
	}

	public static string GetPropertyName<TObject>(Expression<Func<TObject, object>> pe)
	{
		return PropertyNameHelper.ExtractPropertyName(pe.Body);
	}

	private static string ExtractPropertyName(Expression pe)
	{
		string text = string.Empty;
		if (pe == null) {
			throw new ArgumentNullException(CacheDecoder.LookupString(1405714849));
		}
		MemberExpression memberExpression = pe as MemberExpression;
		if (memberExpression == null) {
			// A value-type property is wrapped in a Convert node because the lambda returns
			// object, so x => x.Count is unwrapped to reach its member.
			UnaryExpression unaryExpression = pe as UnaryExpression;
			if (unaryExpression != null && unaryExpression.NodeType == ExpressionType.Convert) {
				memberExpression = (unaryExpression.Operand as MemberExpression);
			}
		}
		if (memberExpression != null && memberExpression.Member.MemberType == System.Reflection.MemberTypes.Property) {
			return text + memberExpression.Member.Name;
		}
		// Fields, methods and any other expression end here with an ArgumentException.
		throw new ArgumentException(CacheDecoder.LookupString(1405714868), CacheDecoder.LookupString(1405714918));
	}
}
