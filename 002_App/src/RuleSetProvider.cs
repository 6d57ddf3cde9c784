/*
 * Wraps a list of field descriptors as the document's code group and holds one type filter.
 */
using System.Collections.Generic;
using Zalsatra.Core.Data.DataSource;

public sealed class RuleSetProvider : DocumentBase
{
	private DataTypeFilter typeFilter;
	public RuleSetProvider(List<FieldDescriptor> l) => base.SetCodeGroup(new CodeGroup(l));
	public DataTypeFilter GetContext() => this.typeFilter;
	public void SetContext(DataTypeFilter v) => this.typeFilter = v;
}
