using System;

/// <summary>
/// A scope of batch edits: callers commit it (Commit) as their last step inside the using block.
/// </summary>
public interface IScope : IDisposable {
    bool Commit();
}
