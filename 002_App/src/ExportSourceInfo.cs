/*
 * Holds one export source's data source, owning control group, content-type flags and output
 * target. The owner and flags are set at construction, and the data source and target later
 * through setters.
 */
using Zalsatra.Core.Data.DataSource;

public sealed class ExportSourceInfo
{
	private GDataSource mDataSource;
	private ControlGroup mOwner;
	private GDataSource.DataContentsTypes mContentsTypes;
	private ComponentBase mOutputTarget;

	internal ExportSourceInfo(ControlGroup _Owner, GDataSource.DataContentsTypes _ContentsTypes)
	{
		SetOwner(_Owner);
		SetContentsTypes(_ContentsTypes);
	}

	public GDataSource GetDataSource()
	{
		return mDataSource;
	}

	public void SetDataSource(GDataSource _DataSource)
	{
		mDataSource = _DataSource;
	}

	internal ControlGroup GetOwner()
	{
		return mOwner;
	}

	internal void SetOwner(ControlGroup _Owner)
	{
		mOwner = _Owner;
	}

	public GDataSource.DataContentsTypes GetContentsTypes()
	{
		return mContentsTypes;
	}

	public void SetContentsTypes(GDataSource.DataContentsTypes _ContentsTypes)
	{
		mContentsTypes = _ContentsTypes;
	}

	public ComponentBase GetOutputTarget()
	{
		return mOutputTarget;
	}

	public void SetOutputTarget(ComponentBase _OutputTarget)
	{
		mOutputTarget = _OutputTarget;
	}

	/// <summary>
	/// True when any flag in the argument is also set, so a combined argument matches if only one
	/// of its flags is present; a zero argument always returns false.
	/// </summary>
	public bool HasContentsType(GDataSource.DataContentsTypes _ContentsType)
	{
		return (GetContentsTypes() & _ContentsType) != 0;
	}

	/// <summary>
	/// How a page's source slot is bound to its data source.
	/// </summary>
	public enum BindingMode
	{
		None,
		Undefined = None,
		Default,
		Normal,
		Optional,
		Selected,
		Attributes
	}
}
