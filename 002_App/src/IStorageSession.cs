using System;

/// <summary>
/// Disposable, so callers must dispose the session to release it.
/// </summary>
public interface IStorageSession : IDisposable
{
	long GetPosition();

	void SetPosition(long l);

	void SetTitle(string l);

	void SetFileName(string l);

	bool IsOpen();

	void SetReadOnly(bool l);

	bool IsUpgraded();

	/// <summary>
	/// Sets a range given by two long values.
	/// </summary>
	void SetRange(long l, long m);

	void SetKey(string l);

	void SetStatusKind(StatusTypes.StatusKind l);

	void Flush();
}
