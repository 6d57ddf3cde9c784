/// <summary>
/// Описание команды.
/// </summary>
public sealed class ModuleInfo
{
    /// <summary>
    /// Источник команды.
    /// </summary>
    private ModuleId moduleKind;

    /// <summary>
    /// Идентификатор команды.
    /// </summary>
    private int sequenceNumber;

    /// <summary>
    /// Справочник действия.
    /// </summary>
    private BoolChangedHandler extraInfo;

    /// <summary>
    /// Создает новый экземпляр команды.
    /// </summary>
    public ModuleInfo(ModuleId kind, int number, BoolChangedHandler info)
    {
        this.SetModuleKind(kind);

        this.SetSequenceNumber(number);

        this.SetExtraInfo(info);
    }

    /// <summary>
    /// Создает новый экземпляр команды.
    /// </summary>
    public ModuleInfo(ModuleId kind, int number)
    {
        this.SetModuleKind(kind);

        this.SetSequenceNumber(number);
    }

    /// <summary>
    /// Источник команды.
    /// </summary>
    public ModuleId GetModuleKind()
    {
        return this.moduleKind;
    }

    /// <summary>
    /// Задает источник команды.
    /// </summary>
    protected void SetModuleKind(ModuleId kind)
    {
        this.moduleKind = kind;
    }

    public bool IsMainModule()
    {
        return this.GetModuleKind() == ModuleId.MODULE_MAIN;
    }

    /// <summary>
    /// Возвращает идентификатор (номер) команды.
    /// </summary>
    public int GetSequenceNumber()
    {
        return sequenceNumber;
    }

    /// <summary>
    /// Задает идентификатор (номер) команды.
    /// </summary>
    protected void SetSequenceNumber(int number)
    {
        sequenceNumber = number;
    }

    /// <summary>
    /// Возвращает справочник действия команды.
    /// </summary>
    public BoolChangedHandler GetExtraInfo()
    {
        return extraInfo;
    }

    /// <summary>
    /// Задает справочник действия команды.
    /// </summary>
    public void SetExtraInfo(BoolChangedHandler info)
    {
        this.extraInfo = info;
    }

    /// <summary>
    /// Информация о команде.
    /// </summary>
    public string Describe()
    {
        // Uses the looked-up format with the module kind, formatted with the looked-up format
        // string, and the sequence number.
        return string.Format(
            CacheDecoder.LookupString(1405764873),
            this.GetModuleKind().ToString(CacheDecoder.LookupString(1405707067)),
            this.GetSequenceNumber());
    }
}
