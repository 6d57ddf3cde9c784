/// <summary>
/// Feature host.
/// </summary>
public sealed class FeatureHost : DeviceSettings
{
	/// <summary>
	/// Constructor.
	/// </summary>
	public FeatureHost()
	{
	}

	/// <summary>
	/// Feature switches.
	/// </summary>
	public static class FeatureFlags
	{
		/// <summary>
		/// Feature is enabled.
		/// </summary>
		private static readonly bool enabled = true;

		/// <summary>
		/// Gets if feature is enabled.
		/// </summary>
		/// <returns>If feature is enabled</returns>
		public static bool IsEnabled()
		{
			// The flag is fixed at true, so every caller sees the feature enabled.
			return enabled;
		}
	}
}
