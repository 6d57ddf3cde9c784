/// <summary>
/// Dictionary_First and Dictionary_End bracket the real kinds. Ku_SortedAlphabetically shares value
/// 1 with Dictionary_First, so counting from First up to, but not including, End (8) visits all
/// seven kinds.
/// </summary>
public enum DictionaryKind {
    None = 0,

    Dictionary_First,
    Ku_SortedAlphabetically = Dictionary_First,
    Ku_SortedById,
    PostalCodes,
    Obce,
    Okresy,
    Regions,
    RegionPostalCodes,
    Dictionary_End
}
