/*
 * Packs a data object's attributes into one 32-bit bit mask by testing the attributes one after
 * another and OR-ing a fixed bit for each that is present. Attributes that are absent leave their
 * bits clear.
 */
using System.Runtime.InteropServices;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Pack = 1 with a single uint field keeps the struct at exactly four bytes in sequential order.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct DataObjectFlags
{
    internal uint Flags;

    internal DataObjectFlags(GDataObject dataObject)
    {
        // Starting from zero means the result depends only on the tested attributes; for example,
        // a deleted, hidden object gives 1 | 32 = 33.
        Flags = 0u;
        if (dataObject.HasAttribute(DataObjectAttributes.Deleted))
            Flags |= 1u;
        if (dataObject.HasAttribute(DataObjectAttributes.Locked))
            Flags |= 256u;
        if (dataObject.HasAttribute(DataObjectAttributes.Deactivated))
            Flags |= 16777216u;
        if (dataObject.HasAttribute(DataObjectAttributes.Hidden))
            Flags |= 32u;
        if (dataObject.HasAttribute(DataObjectAttributes.Highlighted))
            Flags |= 1048576u;
        if (dataObject.HasAttribute(DataObjectAttributes.Auxiliary))
            Flags |= 2097152u;
        if (dataObject.HasAttribute(DataObjectAttributes.Station))
            Flags |= 8u;
        if (dataObject.HasAttribute(DataObjectAttributes.Orientation))
            Flags |= 4u;
        if (dataObject.HasAttribute(DataObjectAttributes.ScaleNotCorrected))
            Flags |= 131072u;
        if (dataObject.HasAttribute(DataObjectAttributes.Face))
            Flags |= 65536u;
        if (dataObject.HasAttribute(DataObjectAttributes.Auxiliary))
            Flags |= 8192u;
        if (dataObject.HasAttribute(DataObjectAttributes.IndexCorrected))
            Flags |= 16384u;
        if (dataObject.HasAttribute(DataObjectAttributes.RefractionCorrected))
            Flags |= 32768u;
    }

    internal static int Alignment = 4;
}
