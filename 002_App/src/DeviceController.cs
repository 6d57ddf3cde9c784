using System;
using System.Threading;

/// <summary>
/// USB-ключ
/// </summary>
internal sealed class DeviceController : IProcessor, IDisposable
{
    #region Проверочные шаблоны

    private static readonly byte[] UsbInfo = { 0x51, 0x41, 0x52, 0x46, 0x48, 0x4C, 0x50, 0x50, 0x4F, 0x58 };
    private static readonly byte[] OrigInfo = { 0x41, 0x41, 0x42, 0x52, 0x4B, 0x4C, 0x4F, 0x5A, 0x45, 0x35 };
    private static readonly byte[] UsbFlashInfo = { 0x36, 0x47, 0x47, 0x54, 0x37, 0x52, 0x5A, 0x53, 0x50, 0x50 };
    private static readonly byte[] UsbFlashInfo0 = { 0x41, 0x53, 0x4C, 0x45, 0x45, 0x46, 0x56, 0x42, 0x51, 0x48 };
    private static readonly byte[] UsbFlashInfo1 = { 0x48, 0x4A, 0x37, 0x53, 0x31, 0x32, 0x56, 0x43, 0x43, 0x5A };
    private static readonly byte[] UsbFlashInfo2 = { 0x4C, 0x50, 0x45, 0x56, 0x46, 0x5A, 0x58, 0x53, 0x45, 0x47 };
    private static readonly byte[] UsbFlashInfo3 = { 0x41, 0x5A, 0x54, 0x52, 0x46, 0x47, 0x4B, 0x4B, 0x45, 0x59 };
    private static readonly byte[] UsbFlashInfo4 = { 0x53, 0x44, 0x46, 0x44, 0x4C, 0x38, 0x38, 0x4D, 0x49, 0x4F };
    private static readonly byte[] UsbFlashInfo5 = { 0x34, 0x44, 0x44, 0x57, 0x4F, 0x54, 0x54, 0x39, 0x30, 0x31 };
    private static readonly byte[] UsbFlashInfo6 = { 0x58, 0x42, 0x4E, 0x4D, 0x4B, 0x54, 0x4C, 0x4F, 0x30, 0x36 };


    /// <summary>
    /// Each entry pairs a challenge with the 16-bit value the key must return for it; MatchProbe
    /// compares only the low 16 bits, so each Checksum must fit in a ushort.
    /// </summary>
    private static readonly ProbePattern[] USL8 =
    {
        new ProbePattern { Pattern = UsbInfo, Checksum = 0xB5EB },
        new ProbePattern { Pattern = OrigInfo, Checksum = 0x31DD },
        new ProbePattern { Pattern = UsbFlashInfo, Checksum = 0x7099 },
        new ProbePattern { Pattern = UsbFlashInfo0, Checksum = 0x0CE1 },
        new ProbePattern { Pattern = UsbFlashInfo1, Checksum = 0xC8F4 },
        new ProbePattern { Pattern = UsbFlashInfo2, Checksum = 0x80D4 },
        new ProbePattern { Pattern = UsbFlashInfo3, Checksum = 0xE3F9 },
        new ProbePattern { Pattern = UsbFlashInfo4, Checksum = 0x29D3 },
        new ProbePattern { Pattern = UsbFlashInfo5, Checksum = 0xF1A1 },
        new ProbePattern { Pattern = UsbFlashInfo6, Checksum = 0x6028 }
    };

    #endregion

    /// <summary>
    /// Replaced on every CreateSession and released in Dispose; all cell reads and writes go
    /// through it.
    /// </summary>
    private ConfigRecord gd;
    /// <summary>
    /// Static, so the wait-and-set in the cell accessors is shared by every instance rather than
    /// kept per controller.
    /// </summary>
    private static bool busy;

    #region Конструкторы и деструкторы

    /// <summary>
    /// Default constructor
    /// </summary>
    public DeviceController()
    {
    }

    /// <summary>
    /// Disposes an instance of the <see cref="DeviceController"/> class
    /// </summary>
    public void Dispose()
    {
        if (( gd != null))
        {
            gd.Dispose();
            gd = null;
        }
    }

    #endregion

    public bool IsBusy()
    {
        return true;
    }

    /// <summary>
    /// Открывает сеанс работы с ключом
    /// </summary>
    public IEditSession CreateSession(ExportContext context, ModuleInfo module)
    {
        // A new record is made per session, so cell reads and writes afterwards go to the key
        // opened here.
        gd = new ConfigRecord();
        ElementHandler session = new ElementHandler(this, gd);
        // Whether the context is locked decides which branch below is taken and is recorded on the
        // session before any key call.
        session.SetPending(context.GetIsLocked());
        Logger.WriteLog(CacheDecoder.LookupString(1405764837), null);

        try
        {
            // Search mode, initialization and flags are set in this order before any access code
            // or Open, because the branches below depend on an initialized record.
            gd.SetSearchMode(ConfigRecord.DefaultSearchMode);
            gd.Initialize();
            gd.SetFlags(0u);

            if (context.GetIsLocked())
            {
                if (!string.IsNullOrWhiteSpace(context.GetNote()))
                {
                    // A note that is not blank overrides the built-in access code for the locked
                    // path.
                    gd.SetAccessCode(context.GetNote());
                }
                else
                {
                    gd.SetAccessCode(CacheDecoder.LookupString(1405764858));
                }

                session.SetStatus(gd.Open(59122));
                // A capacity of zero after SetStatus is treated as the last call having succeeded;
                // every later step checks it the same way.
                if (session.GetCapacity() == 0)
                {
                    PointCodeProvider provider = new PointCodeProvider(module);
                    ushort pointCode = provider.GetPointCode();
                    // A module with no point code cannot be selected, so the session is abandoned
                    // and null is returned instead of a session.
                    if (pointCode == 0)
                    {
                        Logger.Log(CacheDecoder.LookupString(1405764830));
                        return null;
                    }

                    session.TryFindItem(module, out int itemIndex);
                    session.SetStatus(gd.SelectModule(pointCode));
                    if (session.GetCapacity() == 0)
                    {
                        // Only a successfully selected module's provider is kept in the session
                        // state, so FlushRecords closes only modules that were opened.
                        provider.SetRegistered(true);
                        session.GetState().Add(provider);
                    }
                }
            }
            else
            {
                gd.SetAccessCode(CacheDecoder.LookupString(1405764643));

                byte major = 0;
                byte minor = 0;
                byte build = 0;
                byte revision = 0;
                // A zero status means the four version bytes were filled and can be logged;
                // otherwise they stay 0.
                ushort versionStatus = gd.GetDriverVersion(ref major, ref minor, ref build, ref revision);
                if (versionStatus == 0)
                {
                    Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405764617), major, minor, build, revision), null);
                }

                session.SetStatus(gd.Open(59122));
                if (session.GetCapacity() == 0)
                {
                    // After a good Open the key must also answer the first challenge correctly;
                    // otherwise the session gets status 3.
                    if (!MatchProbe(0))
                    {
                        session.SetStatus(3);
                    }
                }
                else if (versionStatus != 0)
                {
                    session.SetStatus(12);
                }
            }

            // The session is marked active only if every step above left the capacity at zero.
            if (session.GetCapacity() == 0)
            {
                session.SetActive(true);
            }
        }
        catch (DllNotFoundException)
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString112(), CacheDecoder.LookupString(1405764704), null, MessageOptions.None);
        }
        catch (Exception e)
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString167(), null, e, MessageOptions.None);
        }

        // On a caught exception the session is still returned, but it is never marked active.
        return session;
    }

    public void FlushRecords(IEditSession session)
    {
        ushort flag = 1;
        // Each selected module is closed before the state is cleared, then CloseModule with 0 is
        // called last.
        foreach (PointCodeProvider provider in session.GetState())
        {
            gd.CloseModule(provider.GetPointCode(), ref flag);
        }
        session.GetState().Clear();
        gd.CloseModule(0, ref flag);
    }

    internal bool MatchProbe(int index)
    {
        // The response buffer holds 20 bytes, twice the 10-byte challenge length.
        byte[] response = new byte[20];
        uint checksum = 0u;
        gd.Transform(8, USL8[index].Pattern, response, ref checksum, (ushort)USL8[index].Pattern.Length);
        // Only the low 16 bits are compared; for example 0x0001B5EB becomes 0xB5EB.
        checksum &= 0xFFFF;
        return checksum == USL8[index].Checksum;
    }

    /// <summary>
    /// Waits in 100 ms steps until no other cell access is running, then holds the flag for the
    /// single read.
    /// </summary>
    private ushort ReadCell(ushort address)
    {
        ushort value = 0;
        while (busy)
        {
            Thread.Sleep(100);
        }
        busy = true;
        gd.ReadWord(address, ref value);
        busy = false;
        return value;
    }

    private bool WriteCell(ushort address, ushort value)
    {
        byte accessFlag = 0;
        // The flag is 1 for odd addresses above 32, for cell 30 and for cells 60 to 63; 33 gives
        // 1, while 34 and 31 give 0.
        if (address > 32 && address / 2 * 2 != address)
        {
            accessFlag = 1;
        }
        if (address == 30)
        {
            accessFlag = 1;
        }
        if (address >= 60 && address <= 63)
        {
            accessFlag = 1;
        }
        // Success only when the driver returns 0.
        return gd.WriteWord(45251, 57584, 14902, address, ref value, ref accessFlag) == 0;
    }

    /// <summary>
    /// Maps each Account to its fixed cell number; any other value fails and leaves the address at
    /// 0.
    /// </summary>
    private static SearchResult GetCellAddress(Account account, out ushort address)
    {
        address = 0;
        switch (account)
        {
            case Account.Number:
                address = 24;
                break;
            case Account.Version:
                address = 25;
                break;
            case Account.Limit:
                address = 28;
                break;
            case Account.Counter:
                address = 29;
                break;
            case Account.StartDate:
                address = 26;
                break;
            case Account.EndDate:
                address = 27;
                break;
            case Account.Model:
                address = 10;
                break;
            case Account.Options:
                address = 56;
                break;
            default:
                return SearchResult.Failed;
        }
        return SearchResult.Success;
    }

    internal SearchResult ReadValue(Account account, out int value)
    {
        // Stays -1 when the account has no cell, so callers must check the result before using it.
        value = -1;
        SearchResult result = GetCellAddress(account, out ushort address);
        if (result != SearchResult.Success)
        {
            return result;
        }

        ushort cell = 0;
        while (busy)
        {
            Thread.Sleep(100);
        }
        busy = true;
        gd.ReadWord(address, ref cell);
        busy = false;
        value = cell;
        return SearchResult.Success;
    }

    internal SearchResult WriteValue(Account account, int value)
    {
        SearchResult result = GetCellAddress(account, out ushort address);
        if (result != SearchResult.Success)
        {
            return result;
        }

        while (busy)
        {
            Thread.Sleep(100);
        }
        busy = true;
        // The value is cast to ushort, so only its low 16 bits are written; 70000 is stored as
        // 4464.
        bool written = WriteCell(address, (ushort)value);
        busy = false;
        return written ? SearchResult.Success : SearchResult.Failed;
    }

    internal SearchResult ReadTagValue(ModuleInfo module, out int value)
    {
        value = -1;
        // The angle code is used directly as the cell address; 0 means the module has no cell.
        ushort address = PointCodeProvider.GetAngleCode(module);
        if (address == 0)
        {
            return SearchResult.Failed;
        }

        ushort cell = 0;
        while (busy)
        {
            Thread.Sleep(100);
        }
        busy = true;
        gd.ReadWord(address, ref cell);
        busy = false;
        value = cell;
        return SearchResult.Success;
    }

    /// <summary>
    /// Returns the value of the item aimed at cell 25, the Version cell, or -1 when the set has
    /// none.
    /// </summary>
    public int FindEntryValue(ValueSet set)
    {
        foreach (VersionNumber item in set.GetItems())
        {
            if (item.GetMajor() == 25)
            {
                return item.GetMinor();
            }
        }
        return -1;
    }

    public bool Search(ValueSet set, SearchMode mode)
    {
        if (set == null)
        {
            return false;
        }
        if (set.GetItems() == null)
        {
            return false;
        }

        // If the key's version cell cannot be read, the check is skipped and the write goes ahead.
        if (ReadValue(Account.Version, out int deviceVersion) == SearchResult.Success && deviceVersion != set.GetVersion())
        {
            if ((mode & SearchMode.Silent) == 0)
            {
                // The two warnings tell apart a set that carries the key's version in cell 25 from
                // one that does not.
                if (FindEntryValue(set) == deviceVersion)
                {
                    AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.ConfigurationVersionMismatch(), null, null, MessageOptions.None);
                }
                else
                {
                    AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.DeviceVersionMismatch(), null, null, MessageOptions.None);
                }
            }
            return false;
        }

        // Items are written in order with no rollback, so a failure or an address above 63 leaves
        // earlier cells already changed.
        foreach (VersionNumber item in set.GetItems())
        {
            if (item.GetMajor() > 63)
            {
                return false;
            }
            if (!WriteCell(item.GetMajor(), item.GetMinor()))
            {
                if ((mode & SearchMode.Silent) == 0)
                {
                    AppHost.ShowErrorMessage(LogLevel3.Error, MessageResources2.WriteFailed(), null, null, MessageOptions.None);
                }
                return false;
            }
        }
        return true;
    }

    private sealed class ProbePattern
    {
        public byte[] Pattern;
        public uint Checksum;
    }
}
