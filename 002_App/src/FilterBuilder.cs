using System;
using System.Collections.Generic;

/// <summary>
/// The file formats (export or read filters) that one exporter or reader offers, with how it
/// writes (one file per object or one for all) and the content handler type it works with.
/// </summary>
public sealed class FilterBuilder
{
	private readonly List<BindingDescriptor> filters = new List<BindingDescriptor>();
	private ExportService.ExportGranularity granularity;
	private Type entityType;

	public FilterBuilder()
	{
	}

	public void SetOwner(ExportService.ExportGranularity value)
	{
		this.granularity = value;
	}

	public ExportService.ExportGranularity GetGranularity()
	{
		return this.granularity;
	}

	public void SetEntityType(Type value)
	{
		this.entityType = value;
	}

	public Type GetEntityType()
	{
		return this.entityType;
	}

	public void AddFilter(BindingDescriptor descriptor)
	{
		this.filters.Add(descriptor);
	}

	/// <summary>The formats in the order they were added.</summary>
	public List<BindingDescriptor> GetFilters()
	{
		return this.filters;
	}
}
