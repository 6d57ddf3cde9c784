/// <summary>
/// A data model that a view binds to (ViewBinding.GetModel); GDataSource is one.
/// </summary>
public interface ProjectModel
{
}
