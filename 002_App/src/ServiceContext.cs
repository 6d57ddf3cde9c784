/// <summary>
/// 服务上下文
/// </summary>
public sealed class ServiceContext
{
    /// <summary>
    /// Every field except the notifier starts out null and stays null until its setter runs; the
    /// getters never create a default value.
    /// </summary>
    private DateValue hostInfo;
    private AppSettings appSettings;
    /// <summary>
    /// The seventeen slots are independent holders with matching get and set pairs; nothing here
    /// ties a slot to a specific setting, so callers decide what each one holds.
    /// </summary>
    private ConfigEntry slot01;
    private ConfigEntry slot02;
    private ConfigEntry slot03;
    private ConfigEntry slot04;
    private ConfigEntry slot05;
    private ConfigEntry slot06;
    private ConfigEntry slot07;
    private ConfigEntry slot08;
    private ConfigEntry slot09;
    private ConfigEntry slot10;
    private ConfigEntry slot11;
    private ConfigEntry slot12;
    private ConfigEntry slot13;
    private ConfigEntry slot14;
    private ConfigEntry slot15;
    private ConfigEntry slot16;
    private ConfigEntry slot17;
    private readonly DebounceLogger notifier;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="settings">应用设置</param>
    public ServiceContext(AppSettings settings)
    {
        // Settings are stored before the notifier is built, so the notifier, which receives this
        // context, can already read them during its construction.
        SetAppSettings(settings);
        // The notifier is created once per context and is readonly; it has a getter but no setter,
        // unlike every other member here.
        notifier = new DebounceLogger(this);
    }

    public DateValue GetHostInfo()
    {
        return hostInfo;
    }

    public void SetHostInfo(DateValue value)
    {
        hostInfo = value;
    }

    public AppSettings GetAppSettings()
    {
        return appSettings;
    }

    public void SetAppSettings(AppSettings value)
    {
        appSettings = value;
    }

    public ConfigEntry GetSlot01()
    {
        return slot01;
    }

    public void SetSlot01(ConfigEntry value)
    {
        slot01 = value;
    }

    public ConfigEntry GetSlot02()
    {
        return slot02;
    }

    public void SetSlot02(ConfigEntry value)
    {
        slot02 = value;
    }

    public ConfigEntry GetSlot03()
    {
        return slot03;
    }

    public void SetSlot03(ConfigEntry value)
    {
        slot03 = value;
    }

    public ConfigEntry GetSlot04()
    {
        return slot04;
    }

    public void SetSlot04(ConfigEntry value)
    {
        slot04 = value;
    }

    public ConfigEntry GetSlot05()
    {
        return slot05;
    }

    public void SetSlot05(ConfigEntry value)
    {
        slot05 = value;
    }

    public ConfigEntry GetSlot06()
    {
        return slot06;
    }

    public void SetSlot06(ConfigEntry value)
    {
        slot06 = value;
    }

    public ConfigEntry GetSlot07()
    {
        return slot07;
    }

    public void SetSlot07(ConfigEntry value)
    {
        slot07 = value;
    }

    public ConfigEntry GetSlot08()
    {
        return slot08;
    }

    public void SetSlot08(ConfigEntry value)
    {
        slot08 = value;
    }

    public ConfigEntry GetSlot09()
    {
        return slot09;
    }

    public void SetSlot09(ConfigEntry value)
    {
        slot09 = value;
    }

    public ConfigEntry GetSlot10()
    {
        return slot10;
    }

    public void SetSlot10(ConfigEntry value)
    {
        slot10 = value;
    }

    public ConfigEntry GetSlot11()
    {
        return slot11;
    }

    public void SetSlot11(ConfigEntry value)
    {
        slot11 = value;
    }

    public ConfigEntry GetSlot12()
    {
        return slot12;
    }

    public void SetSlot12(ConfigEntry value)
    {
        slot12 = value;
    }

    public ConfigEntry GetSlot13()
    {
        return slot13;
    }

    public void SetSlot13(ConfigEntry value)
    {
        slot13 = value;
    }

    public ConfigEntry GetSlot14()
    {
        return slot14;
    }

    public void SetSlot14(ConfigEntry value)
    {
        slot14 = value;
    }

    public ConfigEntry GetSlot15()
    {
        return slot15;
    }

    public void SetSlot15(ConfigEntry value)
    {
        slot15 = value;
    }

    public ConfigEntry GetSlot16()
    {
        return slot16;
    }

    public void SetSlot16(ConfigEntry value)
    {
        slot16 = value;
    }

    public ConfigEntry GetSlot17()
    {
        return slot17;
    }

    public void SetSlot17(ConfigEntry value)
    {
        slot17 = value;
    }

    public DebounceLogger GetNotifier()
    {
        return notifier;
    }
}
