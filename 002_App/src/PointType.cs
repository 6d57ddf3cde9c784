/// <summary>
/// -1 marks an undefined type; TYPE_FREE is 3, between the fixed kinds.
/// </summary>
public enum PointType {
    TYPE_NONE = -1,      /* undefined */
    TYPE_FIXED = 0,      /* fixation */
    TYPE_FIXX = 1,       /* fixation */
    TYPE_FIXY = 2,       /* fixation */
    TYPE_FREE = 3,       /* free */
    TYPE_FIXDIR = 4,     /* fixation */
    TYPE_HELMERT = 5     /* helmert transformation */
}
