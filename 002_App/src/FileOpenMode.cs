/// <summary>
/// Cancel is an alias of OpenCancel, both 0; OpenCreate is 1 and OpenAppend is 2.
/// </summary>
public enum FileOpenMode {
    OpenCancel,
    OpenCreate,
    OpenAppend,
    Cancel = OpenCancel
}
