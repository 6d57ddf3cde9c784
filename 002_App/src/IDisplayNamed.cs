public interface IDisplayNamed
{
	string GetDisplayName();

	ModuleInfo GetSettings();

	void SetSettings(ModuleInfo l);

	bool CanClose();

	bool Matches(string l);
}
