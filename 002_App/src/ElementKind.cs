/// <summary>
/// ELEM_END is zero and marks that no element exists; the rest follow in order from one.
/// </summary>
internal enum ElementKind {
    ELEM_END = 0,         /* prvek neexistuje */
    ELEM_STRAIGHT,        /* prvek je primka */
    ELEM_ARC,             /* prvek je kruhovy oblouk */
    ELEM_CLOTHOID,        /* prvek je klotoida */
    ELEM_PARABOLA,
    ELEM_BLOSS,
}
