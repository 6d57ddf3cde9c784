using System;

public interface IRecordItem
{
	DocumentHandle GetStatus();

	bool IsReady();

	string GetName();

	DateTime GetDate();

	void SetParent(IRecordItem l);

	string GetVersion();

	void SetLabel(string l);

	string GetText();
}
