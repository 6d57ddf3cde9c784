namespace Ralralia.CYLERIX.OBVINO.UITablet.VirGIn.CHM.Modeling.Properties
{
    /// <summary>
    /// Stand-in for the resource texts of the modeling product (its Properties.Resources), whose
    /// texts are not part of the code: like the hidden-string stand-ins, each entry returns its own
    /// resource name; the three label_ entries are format texts, so their stand-ins keep one "{0}"
    /// after the name and the value formatted into them still shows.
    /// </summary>
    public static class Resources
    {
        public static string header_dlgmdl009 { get { return nameof(header_dlgmdl009); } }
        public static string helpuri_dlgmdl009 { get { return nameof(helpuri_dlgmdl009); } }
        public static string label_CalcTheStartAngle { get { return nameof(label_CalcTheStartAngle) + " {0}"; } }
        public static string label_CurveLen { get { return nameof(label_CurveLen) + " {0}"; } }
        public static string label_KeyCgAddAngle { get { return nameof(label_KeyCgAddAngle) + " {0}"; } }
    }
}
