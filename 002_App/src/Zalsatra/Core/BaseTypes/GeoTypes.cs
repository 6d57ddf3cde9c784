namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// Constants of the point types.
    /// </summary>
    public static class GeoTypes
    {
        /// <summary>
        /// Written between the prefix and the number of a point id in its plain text (GPntId.ToString).
        /// </summary>
        public const string GNumPrefixSeparator = ".";
    }
}
