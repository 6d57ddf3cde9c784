/// <summary>
/// The program's automatic measuring mode (the settings dialog's display page, check box 209/2:
/// InstrumentSettings.Mode): whether it is on, and switching it off with a reason, which is logged
/// (HostRouter.SetActive switches it off when the capture tree is shown or hidden).
/// </summary>
public static class ENV
{
    public static class AutoEnv
    {
        /// <summary>The prefix of a logged reason; its text is not in the sources.</summary>
        public static readonly string ReasonPrefix = string.Empty;
    }

    public static bool IsAutomaticActive()
    {
        return AppHost.GetUserSettings().GetInstrumentSettings().Mode == InstrumentSettings.MeasureMode.Automatic;
    }

    public static void DisableAutomatic(string reason)
    {
        InstrumentSettings settings = AppHost.GetUserSettings().GetInstrumentSettings();
        settings.Mode = InstrumentSettings.MeasureMode.Manual;
        SettingsManager.GetChangeTracker().NotifyChanged(settings, null);
        Logger.Log(reason);
    }
}
