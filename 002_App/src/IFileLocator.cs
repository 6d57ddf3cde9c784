using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

public interface IFileLocator
{
	GPathName GetPath();

	bool IsUnnamed();

	string GetName();
}
