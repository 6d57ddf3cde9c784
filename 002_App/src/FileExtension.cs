/// <summary>
/// Wraps a string value and, when it is built, puts a prefix string from CacheDecoder.LookupString
/// in front of it unless the value already starts with that prefix. Instances compare and hash
/// case-insensitively under the invariant culture, and the implicit conversion from string goes
/// through the same constructor.
/// </summary>
public sealed class FileExtension
{
    private string path;
    public FileExtension (string value)
    {
        // Null or empty values are stored unchanged. The starts-with check is ordinal, so a prefix
        // that differs only in case gets added again.
        if (! string.IsNullOrEmpty (value) && ! value.StartsWith (CacheDecoder.LookupString (1405703273), System.StringComparison.Ordinal)) { value = CacheDecoder.LookupString (1405703273) + value; }
        // SetPath adds no prefix, so a value set through it later is stored exactly as given.
        SetPath (value);
    }
    public string GetPath ()
    {
        return path;
    }
    public void SetPath (string value)
    {
        path = value;
    }
    public string GetPathValue ()
    {
        return GetPath ();
    }
    public static implicit operator FileExtension (string value)
    {
        return new FileExtension (value);
    }
    public override bool Equals (object obj)
    {
        FileExtension other = obj as FileExtension;
        if ((object) other == null) { return false; }
        return string.Equals (GetPath (), other.GetPath (), System.StringComparison.InvariantCultureIgnoreCase);
    }
    public override int GetHashCode ()
    {
        // A null path hashes to 0, so two instances with null paths, which Equals treats as equal,
        // also share a hash.
        if (GetPath () == null) { return 0; }
        return System.StringComparer.InvariantCultureIgnoreCase.GetHashCode (GetPath ());
    }
    public static bool operator == (FileExtension left, FileExtension right)
    {
        // The casts to object stop these null checks from calling this operator again.
        if ((object) left == null && (object) right == null) { return true; }
        if ((object) left == null || (object) right == null) { return false; }
        return left.Equals (right);
    }
    public static bool operator != (FileExtension left, FileExtension right)
    {
        return ! (left == right);
    }
    public override string ToString ()
    {
        return GetPath ();
    }
}
