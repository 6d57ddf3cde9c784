/// <summary>
/// Entry collection read as AlignmentElement items: the indexer casts with as, yielding null for
/// other entries, and AssignIndices sets each entry's level to its position, counting from 0.
/// </summary>
public sealed class EditLog : EntryCollection
{
    public EditLog()
    {
    }

    public AlignmentElement this[int i]
    {
        get {
            return this.GetEntries()[i] as AlignmentElement;
        }
    }

    public void AssignIndices()
    {
        for (int i = 0; i < this.GetEntries().Count; i++)
        {
            this[i].SetLevel(i);
        }
    }
}
