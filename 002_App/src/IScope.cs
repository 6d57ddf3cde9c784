using System;

/// <summary>
/// Lets callers check whether the scope has already been disposed.
/// </summary>
public interface IScope : IDisposable {
    bool IsDisposed();
}
