/// <summary>
/// Composes a display name: the base name alone when the detail is blank, otherwise the base name,
/// a cached separator and the detail.
/// </summary>
public sealed class DisplayName
{
	private readonly string baseName;
	private readonly string detail;

	public DisplayName(string name, string company)
	{
		this.baseName = name;
		this.detail = company;
	}

	public string GetBaseName()
	{
		return this.baseName;
	}

	public string GetDetail()
	{
		return this.detail;
	}

	public string Compose()
	{
		if (string.IsNullOrWhiteSpace(this.GetDetail())) {
			return this.GetBaseName();
		}
		return this.GetBaseName() + CacheDecoder.LookupString(1405705445) + this.GetDetail();
	}
}
