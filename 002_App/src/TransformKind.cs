/// <summary>
/// The members are implicitly numbered from zero, so reordering them changes their values.
/// </summary>
internal enum TransformKind {
    XF_NONE,     /* prazdna transformace */
    XF_IDENT,    /* jednotkova matice */
    XF_ISOTROPIC, /* izotropni */
    XF_ANISOTROPIC, /* anizotropni */
    XF_AFFINITY,   /* obecna afinni transformace */
    XF_USER,       /* uzivatelem definovana transformace */
}
