/*
 * Declares fixed-layout records for a binary file header, a signature block and a project
 * information block, plus a helper that packs dates into 32 bits. Each type uses sequential layout
 * with Pack=1, so fields are marshaled in declaration order with no padding, and fixed-size
 * strings and arrays are written inline. The header keeps its two time stamps as plain uints, the
 * same width as PackedDateStamp's value.
 */
using System;
using System.Runtime.InteropServices;
using Unmanaged = global::System.Runtime.InteropServices;

/// <summary>
/// Because of Pack=1, Zone sits directly after the one-byte Flags with no alignment gap.
/// Reordering, adding or retyping any field shifts every later offset.
/// </summary>
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
internal sealed class FileHeaderRecord : ItemBase
{
	internal static int MagicNumber = 14296;
	private readonly ushort size = 126;
	internal FileHeaderInfo Info;
	internal uint CreatedStamp;
	internal uint ModifiedStamp;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.R8)]
	internal double OriginX;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.R8)]
	internal double OriginY;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.R8)]
	internal double OriginZ;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.R8)]
	internal double ScaleX;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.R8)]
	internal double ScaleY;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.R8)]
	internal double ScaleZ;
	internal byte Flags;
	internal short Zone;
	/// <summary>
	/// This field is marshaled as an inline 61-character buffer, so a longer string is cut to fit
	/// when the record is written.
	/// </summary>
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.ByValTStr, SizeConst=61)]
	internal string Description;
}

[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
internal struct PackedDateStamp
{
	internal uint PackedValue;
	/// <summary>
	/// Reads the year from bits 0-11, the month from bits 12-15, the day from bits 16-20, the hour
	/// from bits 21-25 and the minute from bits 26-31. Seconds are always zero. A zero value gives
	/// default(DateTime). So does any combination that forms no valid date, such as month 0,
	/// because the DateTime constructor throws and the catch returns the default.
	/// </summary>
	internal static global::System.DateTime ToDateTime(PackedDateStamp l)
	{
		global::System.DateTime m;
		if (l.PackedValue == 0)
		{
			m = default(global::System.DateTime);
		}
		else
		{
			try
			{
				return new global::System.DateTime((int)(l.PackedValue & 4095U), (int)(l.PackedValue & 61440U) >> 12, (int)(l.PackedValue & 2031616U) >> 16, (int)(l.PackedValue & 65011712U) >> 21, (int)((l.PackedValue & 4227858432U) >> 26), 0);
			}
			catch (Exception)
			{
				m = default(global::System.DateTime);
			}
		}
		return m;
	}

	/// <summary>
	/// Writes the same bit layout that ToDateTime reads and drops the seconds. For example, month 3
	/// adds 3&lt;&lt;12 = 12288 and minute 30 adds 30&lt;&lt;26. Years up to 1910 pack to 0, which
	/// ToDateTime turns back into default(DateTime).
	/// </summary>
	internal static uint ToPacked(global::System.DateTime l)
	{
		uint num;
		if (l.Year <= 1910)
		{
			num = default(uint);
		}
		else
		{
			num = (uint)(l.Year | l.Month << 12 | l.Day << 16 | l.Hour << 21 | l.Minute << 26);
		}
		return num;
	}
}

[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
public sealed class Grm2SignatureBlock : ItemBase
{
	/// <summary>
	/// The tag defaults to a fixed four-byte value, and ByValArray writes exactly four bytes
	/// inline.
	/// </summary>
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.ByValArray, SizeConst=4)]
	internal byte[] Tag = new byte[]
	{
		71,
		82,
		77,
		50
	};
	internal ushort Revision;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.ByValArray, SizeConst=8)]
	internal readonly byte[] Reserved;
}

[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
public sealed class ProjectInfoBlock : ItemBase
{
	private readonly ushort size = 2500;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.ByValTStr, SizeConst=80)]
	internal string ProjectName;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.ByValTStr, SizeConst=80)]
	internal string ProjectCode;
	/// <summary>
	/// These are five inline entries, each a 40-character name followed by two single bytes.
	/// </summary>
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.ByValArray, SizeConst=5)]
	internal NamedRecordEntry[] Entries;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.ByValArray, SizeConst=40)]
	internal ushort[] Indices = new ushort[40];
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.ByValTStr, SizeConst=128)]
	internal string Subject;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.ByValTStr, SizeConst=128)]
	internal string Title;
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.ByValTStr, SizeConst=1792)]
	internal string Notes;
}

[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack=1)]
internal struct NamedRecordEntry
{
	[Unmanaged::MarshalAs(Unmanaged::UnmanagedType.ByValTStr, SizeConst=40)]
	internal string Name;
	internal byte Kind;
	internal byte Flag;
}
