using System;

/// <summary>
/// The licence key's native record (DeviceController, ElementHandler): one API packet of the
/// key library (SproNative, sx32w.dll) that every call of a session works on, and the calls in
/// the form the controller makes them. Each call returns the library's status, 0 on success.
/// Nothing here answers for the key: without the library every call throws, and the controller
/// then reports that the key is missing.
/// </summary>
internal sealed class ConfigRecord : IDisposable
{
    /// <summary>
    /// The protocol the key is searched with when the controller sets none (TCP).
    /// </summary>
    public const int DefaultSearchMode = 1;

    /// <summary>
    /// Size of the library's API packet in bytes.
    /// </summary>
    private const uint PacketSize = 1028;

    private readonly byte[] packet = new byte[PacketSize];
    private int searchMode = DefaultSearchMode;

    public void SetSearchMode(int mode)
    {
        searchMode = mode;
    }

    /// <summary>
    /// Formats and initializes the packet, then applies the search mode to it.
    /// </summary>
    public ushort Initialize()
    {
        ushort status = SproNative.RNBOsproFormatPacket(packet, PacketSize);
        if (status != 0)
        {
            return status;
        }
        status = SproNative.RNBOsproInitialize(packet);
        if (status != 0)
        {
            return status;
        }
        return SproNative.RNBOsproSetProtocol(packet, searchMode);
    }

    public ushort SetFlags(uint flags)
    {
        return SproNative.RNBOsproCheckTerminalService(packet, flags);
    }

    /// <summary>
    /// The server the key is looked for on.
    /// </summary>
    public ushort SetAccessCode(string server)
    {
        return SproNative.RNBOsproSetContactServer(packet, server);
    }

    public ushort GetDriverVersion(ref byte major, ref byte minor, ref byte build, ref byte revision)
    {
        return SproNative.RNBOsproGetVersion(packet, ref major, ref minor, ref build, ref revision);
    }

    /// <summary>
    /// Finds the first key of the developer.
    /// </summary>
    public ushort Open(ushort developerId)
    {
        return SproNative.RNBOsproFindFirstUnit(packet, developerId);
    }

    /// <summary>
    /// Takes a licence of the module's cell.
    /// </summary>
    public ushort SelectModule(ushort address)
    {
        return SproNative.RNBOsproGetSubLicense(packet, address);
    }

    public ushort AddCode(ushort address)
    {
        return SproNative.RNBOsproGetSubLicense(packet, address);
    }

    /// <summary>
    /// Gives back the licences taken on a cell; address 0 gives back the main licence.
    /// </summary>
    public ushort CloseModule(ushort address, ref ushort count)
    {
        return SproNative.RNBOsproReleaseLicense(packet, address, ref count);
    }

    public ushort RemoveCode(ushort address, ref ushort count)
    {
        return SproNative.RNBOsproReleaseLicense(packet, address, ref count);
    }

    /// <summary>
    /// The key's answer to a challenge (query) on a cell.
    /// </summary>
    public ushort Transform(ushort address, byte[] query, byte[] response, ref uint response32, ushort length)
    {
        return SproNative.RNBOsproQuery(packet, address, query, response, ref response32, length);
    }

    public ushort ReadWord(ushort address, ref ushort value)
    {
        return SproNative.RNBOsproRead(packet, address, ref value);
    }

    public ushort WriteWord(ushort writePassword, ushort overwritePassword1, ushort overwritePassword2, ushort address, ref ushort value, ref byte accessCode)
    {
        return SproNative.RNBOsproOverwrite(packet, writePassword, overwritePassword1, overwritePassword2, address, value, accessCode);
    }

    public void Dispose()
    {
        SproNative.RNBOsproCleanup();
    }
}
