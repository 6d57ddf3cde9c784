using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

public interface IFileLocator
{
	GPathName GetPath();

	bool IsValid();

	string GetName();
}
