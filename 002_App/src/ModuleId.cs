/// <summary>
/// Main modules are numbered implicitly from zero, and submodules start at 16.
/// </summary>
public enum ModuleId {
    MODULE_MAIN = 0,
    MODULE_NET,
    MODULE_GDMLINK,
    MODULE_ARC,
    MODULE_PLANE,         /* Planimetrie */
    MODULE_DIGIT,         /* Digitalizace */
    MODULE_LINK,          /* Sitove pripojeni */
    MODULE_GP,            /* zadavani souradnic z GPS */
    MODULE_GRAPHICS,
    MODULE_LEVELLING,     /* Nivelace */
    MODULE_LIMIT,
    /// <summary>
    /// The explicit 16 leaves a gap after MODULE_LIMIT, so new main modules can be added without
    /// shifting the submodule values.
    /// </summary>
    SUBMODULE_GRAPH_PU = 16,
    SUBMODULE_GRAPH_ZVYR,
    SUBMODULE_GRAPH_EXP,
    SUBMODULE_GRAPH_VB,
    SUBMODULE_LIMIT
}
