/// <summary>
/// Five independent collections, each created empty. The setters replace a whole collection rather
/// than copying into it.
/// </summary>
public sealed class CoordinateBuffers {
    private EntryCollection primaryBuffer = new EntryCollection();
    private EntryCollection secondaryBuffer = new EntryCollection();
    private EntryCollection tertiaryBuffer = new EntryCollection();
    private EntryCollection quaternaryBuffer = new EntryCollection();
    private EntryCollection quinaryBuffer = new EntryCollection();
    public CoordinateBuffers() {
    }
    public EntryCollection PrimaryBuffer {
        get { return primaryBuffer; }
        set { primaryBuffer = value; }
    }
    public EntryCollection SecondaryBuffer {
        get { return secondaryBuffer; }
        set { secondaryBuffer = value; }
    }
    public EntryCollection TertiaryBuffer {
        get { return tertiaryBuffer; }
        set { tertiaryBuffer = value; }
    }
    public EntryCollection QuaternaryBuffer {
        get { return quaternaryBuffer; }
        set { quaternaryBuffer = value; }
    }
    public EntryCollection QuinaryBuffer {
        get { return quinaryBuffer; }
        set { quinaryBuffer = value; }
    }
}
