/// <summary>
/// Holds four ResultState groups, A to D, and summarises them. HasPrimary means any group is
/// accepted, HasSecondary means any is rejected, and HasTertiary means any is unset while none is
/// rejected. GetStatusMessage checks these in the order rejected, unset, accepted, and falls back
/// to a default message.
/// </summary>
public sealed class GroupState {
	private ResultState groupA = new ResultState();
	private ResultState groupB = new ResultState();
	private ResultState groupC = new ResultState();
	private ResultState groupD = new ResultState();
	public GroupState() {
	}
	public ResultState GetGroupA() {
		return this.groupA;
	}
	public void SetGroupA(ResultState value) {
		this.groupA = value;
	}
	public ResultState GetGroupB() {
		return this.groupB;
	}
	public void SetGroupB(ResultState value) {
		this.groupB = value;
	}
	public ResultState GetGroupC() {
		return this.groupC;
	}
	public void SetGroupC(ResultState value) {
		this.groupC = value;
	}
	public ResultState GetGroupD() {
		return this.groupD;
	}
	public void SetGroupD(ResultState value) {
		this.groupD = value;
	}
	public bool HasPrimary() {
		return this.GetGroupA().IsAccepted() || this.GetGroupB().IsAccepted() || this.GetGroupC().IsAccepted() || this.GetGroupD().IsAccepted();
	}
	public bool HasSecondary() {
		return this.GetGroupA().IsRejected() || this.GetGroupB().IsRejected() || this.GetGroupC().IsRejected() || this.GetGroupD().IsRejected();
	}
	public bool HasTertiary() {
		// Example: with A unset and B rejected this is false, because any rejection outranks unset
		// groups.
		return (this.GetGroupA().IsUnset() || this.GetGroupB().IsUnset() || this.GetGroupC().IsUnset() || this.GetGroupD().IsUnset()) && !this.HasSecondary();
	}
	public void CopyFrom(GroupState other) {
		// Merges each of other's groups into the existing group objects instead of replacing them;
		// other must not be null.
		this.GetGroupA().MergeState(other.GetGroupA());
		this.GetGroupB().MergeState(other.GetGroupB());
		this.GetGroupC().MergeState(other.GetGroupC());
		this.GetGroupD().MergeState(other.GetGroupD());
	}
	public string GetStatusMessage() {
		// Example: with A accepted and B unset the unset message wins, because HasTertiary is
		// checked before HasPrimary.
		if (this.HasSecondary()) {
			return CacheDecoder.LookupString(1405687850);
		}
		if (this.HasTertiary()) {
			return CacheDecoder.LookupString(1405687870);
		}
		if (this.HasPrimary()) {
			return CacheDecoder.LookupString(1405687823);
		}
		return CacheDecoder.LookupString(1405709008);
	}
}
