public interface IWindowHandleHolder
{
	string GetTitle();

	/// <summary>
	/// Native window handle, stored as a pointer-sized integer.
	/// </summary>
	nint GetHandle();

	void SetHandle(nint l);

	bool HitTest(BindingMode l, System.Drawing.Point m);

	IStateHost GetOwner();

	/// <summary>
	/// SetOwner and ReleaseOwner report through their bool result whether the ownership change took
	/// effect.
	/// </summary>
	bool SetOwner(IFullPointRecord l, IStateHost m);

	bool ReleaseOwner(IStateHost l);
}
