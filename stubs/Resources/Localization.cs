namespace Zalsatra.Shared
{
    /// <summary>
    /// Stand-in for the program's localized resource texts (Zalsatra.Shared.Localization), whose texts
    /// are not part of the code: like the hidden-string stand-ins, each entry returns its own resource
    /// name, so equal keys still compare equal.
    /// </summary>
    public static class Localization
    {
        public static string CAPTION000007 { get { return nameof(CAPTION000007); } }
        public static string CAPTION000008 { get { return nameof(CAPTION000008); } }
        public static string CAPTION000017 { get { return nameof(CAPTION000017); } }
        public static string CAPTION000022 { get { return nameof(CAPTION000022); } }
        public static string CAPTION000185 { get { return nameof(CAPTION000185); } }
        public static string UnassignedString { get { return nameof(UnassignedString); } }
    }
}
