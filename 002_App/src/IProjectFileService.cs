using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

public interface IProjectFileService
{
	GPathName GetProjectPath();

	void SetProjectPath(GPathName l);

	/// <summary>
	/// Lists project entries under the given path.
	/// </summary>
	List<ProjectEntry> ListEntries(PathName l);

	string ResolvePath(string l, string m, string n);

	bool TryFindFile(string l, string m, string n, string o);

	List<string> ListNames(string l);

	void DeleteFile(string l);
}
