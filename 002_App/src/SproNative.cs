/*
 * Declares the native entry points of sx32w.dll for use through P/Invoke, each with ANSI
 * marshaling. Almost every call takes a caller-allocated packet byte array as its first argument.
 * Byte arrays are passed to native code as pointers, so the library reads and fills the caller's
 * own buffer, and it must be large enough. Every function except Cleanup returns a ushort status
 * code, which callers have to check because nothing here turns it into an exception. The ref and
 * out parameters carry results back to managed code.
 */
using System.Runtime.InteropServices;

internal sealed class SproNative
{
	/// <summary>
	/// Both calls take the packet and an unsigned 32-bit value that passes through unchanged.
	/// </summary>
	[DllImport("sx32w.dll", EntryPoint = "RNBOsproCheckTerminalService", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproCheckTerminalService(byte[] packet, uint value);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproFormatPacket", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproFormatPacket(byte[] packet, uint value);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproInitialize", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproInitialize(byte[] packet);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproFindFirstUnit", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproFindFirstUnit(byte[] packet, ushort developerId);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproFindNextUnit", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproFindNextUnit(byte[] packet);

	/// <summary>
	/// data is passed by reference and receives the value read at address, so it must be assigned
	/// before the call.
	/// </summary>
	[DllImport("sx32w.dll", EntryPoint = "RNBOsproRead", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproRead(byte[] packet, ushort address, ref ushort data);

	/// <summary>
	/// Like Read, but accessCode is also returned by reference.
	/// </summary>
	[DllImport("sx32w.dll", EntryPoint = "RNBOsproExtendedRead", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproExtendedRead(byte[] packet, ushort address, ref ushort data, ref byte accessCode);

	/// <summary>
	/// The password and the data are passed as 16-bit values and accessCode as one byte.
	/// </summary>
	[DllImport("sx32w.dll", EntryPoint = "RNBOsproWrite", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproWrite(byte[] packet, ushort writePassword, ushort address, ushort data, byte accessCode);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproOverwrite", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproOverwrite(byte[] packet, ushort writePassword, ushort overwritePassword1, ushort overwritePassword2, ushort address, ushort data, byte accessCode);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproDecrement", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproDecrement(byte[] packet, ushort writePassword, ushort address);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproActivate", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproActivate(byte[] packet, ushort writePassword, ushort activatePassword1, ushort activatePassword2, ushort address);

	/// <summary>
	/// queryData and response are caller buffers sized to length, and response32 comes back by
	/// reference.
	/// </summary>
	[DllImport("sx32w.dll", EntryPoint = "RNBOsproQuery", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproQuery(byte[] packet, ushort address, byte[] queryData, byte[] response, ref uint response32, ushort length);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproGetFullStatus", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproGetFullStatus(byte[] packet);

	/// <summary>
	/// The four version fields are each returned through a ref byte.
	/// </summary>
	[DllImport("sx32w.dll", EntryPoint = "RNBOsproGetVersion", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproGetVersion(byte[] packet, ref byte majorVersion, ref byte minorVersion, ref byte revision, ref byte driverType);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproGetKeyType", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproGetKeyType(byte[] packet, ref int keyFamily, ref int keyFormFactor, ref int keyMemorySize);

	/// <summary>
	/// It returns void, so it reports no status.
	/// </summary>
	[DllImport("sx32w.dll", EntryPoint = "RNBOsproCleanup", CharSet = CharSet.Ansi)]
	public static extern void RNBOsproCleanup();

	/// <summary>
	/// Because hardLimit is an out parameter, callers need not initialize it.
	/// </summary>
	[DllImport("sx32w.dll", EntryPoint = "RNBOsproGetHardLimit", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproGetHardLimit(byte[] packet, out ushort hardLimit);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproGetSubLicense", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproGetSubLicense(byte[] packet, ushort address);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproReleaseLicense", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproReleaseLicense(byte[] packet, ushort address, ref ushort numSubLicense);

	/// <summary>
	/// serverName is marshaled as a null-terminated ANSI string.
	/// </summary>
	[DllImport("sx32w.dll", EntryPoint = "RNBOsproSetContactServer", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproSetContactServer(byte[] packet, [MarshalAs(UnmanagedType.LPStr)] string serverName);

	/// <summary>
	/// The name is written into serverNameBuffer, and length gives the buffer's size.
	/// </summary>
	[DllImport("sx32w.dll", EntryPoint = "RNBOsproGetContactServer", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproGetContactServer(byte[] packet, byte[] serverNameBuffer, uint length);

	/// <summary>
	/// This call takes no packet. numServerInfo is passed by reference, both in and out of the
	/// call.
	/// </summary>
	[DllImport("sx32w.dll", EntryPoint = "RNBOsproEnumServer", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproEnumServer(int enumFlag, ushort developerId, byte[] serverInfo, ref ushort numServerInfo);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproGetKeyInfo", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproGetKeyInfo(byte[] packet, ushort developerId, ushort keyIndex, byte[] keyInfo);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproSetProtocol", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproSetProtocol(byte[] packet, int protocol);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproSetHeartBeat", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproSetHeartBeat(byte[] packet, int heartBeatValue);

	[DllImport("sx32w.dll", EntryPoint = "RNBOsproSetSharedLicense", CharSet = CharSet.Ansi)]
	public static extern ushort RNBOsproSetSharedLicense(byte[] packet, ushort shareMainLicense, ushort shareSubLicense);
}
