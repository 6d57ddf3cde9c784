using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;


/// <summary>
/// Грома - данные точки с ошибкой превышения
/// </summary>
public sealed class PointHeightInfo : PointRecord5
{
	/// <summary>
	/// Грома - ошибка превышения
	/// </summary>
	private GHeight heightError;


	/// <summary>
	/// The height error starts at the GHeight default until SetHeight is called.
	/// </summary>
	public PointHeightInfo():base()
	{
	}


	/// <summary>
	/// Грома - ошибка превышения
	/// </summary>
	public GHeight GetHeight()
	{
		return heightError;
	}


	/// <summary>
	/// Грома - ошибка превышения
	/// </summary>
	public void SetHeight(GHeight v)
	{
		heightError = v;
	}



	#region GDataSourceCursor




	/// <summary>
	/// Only the point id and the height error are answered here; every other column goes to the
	/// base record.
	/// </summary>
	public override object ReadValue(ColumnKind Param)
	{
		switch (Param)
		{
			case ColumnKind.PntId:
				// Returns the raw id value rather than the point wrapper.
				return Point().PntId();

			case ColumnKind.HeightError:
				return GetHeight();

			default:
				return base.ReadValue(Param);
		}
	}	

	#endregion GDataSourceCursor
}
