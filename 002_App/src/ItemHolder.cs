/// <summary>
/// Holds one ClearMode, reachable only through its private get/set pair.
/// </summary>
public sealed class ItemHolder {
	private ClearMode mode;
	public ItemHolder() {
	}
	private ClearMode GetMode() {
		return this.mode;
	}
	private void SetMode(ClearMode value) {
		this.mode = value;
	}
}
