/// <summary>
/// Tracks point codes for modules during an edit session. Contains checks a module, asks the config
/// to add its point code, and on a zero result keeps a registered provider in the record list;
/// Remove2 reverses that. The last config result is kept in status, which GetName and ReportStatus
/// turn into a message. Reads, writes and flushes go to the processor only when it is a
/// DeviceController; otherwise they return Failed or false, or do nothing.
/// </summary>
internal sealed class ElementHandler : IEditSession
{
    private IProcessor processor;
    private ConfigRecord config;
    private bool active;
    private bool pending;
    /// <summary>
    /// Last result code from AddCode or RemoveCode, returned by GetCapacity; Contains treats zero
    /// as success.
    /// </summary>
    private int status;
    private readonly RecordList records = new RecordList();

    public ElementHandler(IProcessor processor, ConfigRecord config)
    {
        SetProcessor(processor);
        SetConfig(config);
        SetActive(false);
    }

    public IProcessor GetProcessor()
    {
        return processor;
    }

    private void SetProcessor(IProcessor value)
    {
        processor = value;
    }

    public ConfigRecord GetConfig()
    {
        return config;
    }

    public void SetConfig(ConfigRecord value)
    {
        config = value;
    }

    public bool IsActive()
    {
        return active;
    }

    public void SetActive(bool value)
    {
        active = value;
    }

    public bool IsPending()
    {
        return pending;
    }

    public void SetPending(bool value)
    {
        pending = value;
    }

    public RecordList GetState()
    {
        return records;
    }

    public int GetCapacity()
    {
        return status;
    }

    public void SetStatus(int value)
    {
        status = value;
    }

    /// <summary>
    /// Maps the status code to a message. Codes 0, 70, 3 and 12 each have their own; code 3 takes a
    /// second text while pending is set, and any other code gets the default message.
    /// </summary>
    public string GetName()
    {
        switch (GetCapacity())
        {
            case 0:
                return CacheDecoder.LookupString(1405764778);
            case 70:
                return MessageResources2.GetMessage070();
            case 3:
                if (!IsPending())
                {
                    return MessageResources2.GetMessage003();
                }
                return MessageResources2.GetPendingMessage3();
            case 12:
                return MessageResources2.GetMessage012();
            default:
                return MessageResources2.GetDefaultMessage();
        }
    }

    public bool HasItem(int probe)
    {
        DeviceController controller = GetProcessor() as DeviceController;
        return controller != null && controller.MatchProbe(probe);
    }

    /// <summary>
    /// value stays -1 unless a DeviceController is present, whose ReadValue then sets it.
    /// </summary>
    public SearchResult TryGetItem(Account account, out int value)
    {
        value = -1;
        DeviceController controller = GetProcessor() as DeviceController;
        if (controller != null)
        {
            return controller.ReadValue(account, out value);
        }
        return SearchResult.Failed;
    }

    public SearchResult GetItem(Account account, int value)
    {
        DeviceController controller = GetProcessor() as DeviceController;
        if (controller != null)
        {
            return controller.WriteValue(account, value);
        }
        return SearchResult.Failed;
    }

    public SearchResult TryFindItem(ModuleInfo module, out int value)
    {
        value = -1;
        DeviceController controller = GetProcessor() as DeviceController;
        if (controller != null)
        {
            return controller.ReadTagValue(module, out value);
        }
        return SearchResult.Failed;
    }

    public bool Contains(ModuleInfo module)
    {
        int tag;
        // A sequence number of zero or less skips the tag check. Otherwise the tag must read Ok,
        // and the tag shifted right by 8 must reach the sequence number: tag 0x0305 gives 3, so
        // sequence 4 is refused and sequence 3 passes.
        if (module.GetSequenceNumber() > 0)
        {
            if (TryFindItem(module, out tag) != SearchResult.Ok)
            {
                return false;
            }
            if (tag >> 8 < module.GetSequenceNumber())
            {
                return false;
            }
        }
        PointCodeProvider provider = new PointCodeProvider(module);
        ushort code = provider.GetPointCode();
        // The code is unsigned, so this catches only zero.
        if (code <= 0)
        {
            Logger.Log(CacheDecoder.LookupString(1405764771));
            return false;
        }
        // Status is overwritten by every add that gets this far, including failed ones, so a later
        // ReportStatus describes this attempt.
        SetStatus(GetConfig().AddCode(code));
        if (GetCapacity() == 0)
        {
            // Only a successful add is marked registered and kept, which is what lets Remove2 find
            // it later.
            provider.SetRegistered(true);
            GetState().Add(provider);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Text is built only when the name is non-empty. A nonzero status appends a separator and the
    /// formatted code, then the footer is added and the whole text is shown as an error. An empty
    /// name shows nothing.
    /// </summary>
    public void ReportStatus()
    {
        string text = null;
        if (!string.IsNullOrEmpty(GetName()))
        {
            text += GetName();
            if (GetCapacity() != 0)
            {
                text = text + CacheDecoder.LookupString(1405700356) + string.Format(MessageResources2.GetCodeFormat(), GetCapacity());
            }
        }
        if (!string.IsNullOrEmpty(text))
        {
            text = text + CacheDecoder.LookupString(1405700356) + MessageResources2.GetFooterMessage();
            AppHost.ShowErrorMessage(LogLevel3.Error, text, null, null, MessageOptions.None);
        }
    }

    public void Remove2(ModuleInfo module)
    {
        // Records are matched by module kind alone, so the one removed is a record of the same
        // kind.
        RecordEntry record = GetState().Find(entry => entry.GetModule().GetModuleKind() == module.GetModuleKind());
        if (record == null)
        {
            return;
        }
        ushort code = PointCodeProvider.GetPointCode(module);
        if (code <= 0)
        {
            Logger.Log(CacheDecoder.LookupString(1405764736));
            return;
        }
        ushort count = 1;
        // The record is unregistered and dropped whatever status RemoveCode returns.
        SetStatus(GetConfig().RemoveCode(code, ref count));
        record.SetRegistered(false);
        GetState().Remove(record);
    }

    /// <summary>
    /// Hands this session to the controller's FlushRecords; without a DeviceController nothing
    /// happens.
    /// </summary>
    public void Reset()
    {
        DeviceController controller = GetProcessor() as DeviceController;
        if (controller != null)
        {
            controller.FlushRecords(this);
        }
    }
}
