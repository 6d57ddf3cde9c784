/// <summary>
/// The negative values are not tolerances; valid tolerance kinds are numbered from zero upward.
/// </summary>
public enum ToleranceKind {
    TOL_INVALID_TOLERATION = -1,  /* invalid toleration */
    /// <summary>
    /// None is -2 and so differs from TOL_INVALID_TOLERATION at -1.
    /// </summary>
    None = -2,
    TOL_MXY = 0,          /* m_y, m_x < TOL_MXY, pro 1.rad presnost se predpoklada TOL_MXY=0.20 */
    /// <summary>
    /// The determinant limit is the square of the TOL_MXY limit: 0.20 squared gives 0.04.
    /// </summary>
    TOL_MXYDET = 1,       /* det(Cxy) < TOL_MXYDET(2), pro 1.rad presnost se predpoklada TOL_MXYDET=0.04  (TOL_MXY^2)*/
    TOL_2DIST = 2,        /* rozdil mezi dvemi merenymi vzdalenostmi */
    /// <summary>
    /// The _2, _3 and _4 members are further variants of the same tolerance.
    /// </summary>
    TOL_2DIST_2 = 3,      /* rozdil mezi dvemi merenymi vzdalenostmi */
    TOL_INTERSECTANGLE = 4,/* min. velikost prusecneho uhlu */
    TOL_OR_PERP = 5,      /* max. odchylka od kolmice pri orientaci */
    TOL_OR_PERP_2 = 6,    /* max. odchylka od kolmice pri orientaci */
    TOL_OR_RAD = 7,       /* tolerance polomeru strediska */
    TOL_OR_RAD_2 = 8,     /* tolerance polomeru strediska */
    TOL_OR_HEIGHT = 9,    /* tolerance vysky stanoviska */
    TOL_OR_HEIGHT_2 = 10, /* tolerance vysky stanoviska */
    TOL_TR_ANGLE = 11,    /* tolerance odchylky smeru transformace */
    TOL_TR_ANGLE_2 = 12,  /* tolerance odchylky smeru transformace */
    TOL_TR_POS = 13,      /* tolerance pozice transformace */
    TOL_TR_POS_2 = 14,    /* tolerance pozice transformace */
    TOL_XFORM = 15,       /* max. odchylka od pocatku transformace */
    TOL_DIST = 16,        /* max. odchylka od merene vzdalenosti */
    TOL_DIST_2 = 17,        /* max. odchylka od merene vzdalenosti */
    TOL_DIST_3 = 18,      /* max. odchylka od merene vzdalenosti */
    TOL_DIST_4 = 19,      /* tolerance vzdalenosti v navaznosti */
    TOL_SCALEFACTOR = 20,  /* Scale factor */
    TOL_OR = 21           /* max. odchylka od stredniho smeru y v trojici */
}
