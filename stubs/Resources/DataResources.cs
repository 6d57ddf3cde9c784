/// <summary>
/// Stand-in for the region dictionary tables that the item picker and the region grid load (DataResources),
/// whose texts are not part of the code: like the hidden-string stand-ins, each entry returns its own
/// resource name.
/// </summary>
public static class DataResources
{
    public static string Dictionary_First { get { return nameof(Dictionary_First); } }
    public static string Kp { get { return nameof(Kp); } }
    public static string Kraje { get { return nameof(Kraje); } }
    public static string Ku_x_Kp { get { return nameof(Ku_x_Kp); } }
    public static string Obce { get { return nameof(Obce); } }
    public static string Okresy { get { return nameof(Okresy); } }
}
