using System;
using Zalsatra.Core.BaseTypes;

public interface IPointData
{
	IKeyedItem GetId();

	GPntCode GetCode();

	GPntType GetType();

	string GetNote();

	GPntCode GetCodeAlt();

	bool IsEnabled();

	bool IsSelected { get; }

	bool IsLocked();

	bool IsStationPoint();

	bool IsOrientationPoint();

	/// <summary>
	/// Returns whether the point matches the given attribute filter.
	/// </summary>
	bool MatchesFilter(AttributeFilter l);

	DataObjectAttributes GetAttributes();

	bool HasAttribute(DataObjectAttributes l);

	/// <summary>
	/// Temporary attributes are a separate flag set from the persistent DataObjectAttributes.
	/// </summary>
	bool HasTemporaryAttribute(DataObjectTemporaryAttributes l);

	bool IsTemporary();

	GDbId GetDbId();

	StorageIndex GetStorageIndex();

	GStorageEngineId GetEngineId();

	DateTime GetCreatedAt();

	DateTime GetModifiedAt();

	DateTime GetObserved();

	GDataObject GetTypedItem();
}
