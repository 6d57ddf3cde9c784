/// <summary>
/// Identifies a parcel by its database id together with an element set, a cadastre number and a
/// zone number. IsValid looks only at the database id's own IsValid, so a reference with no
/// cadastre or zone number can still count as valid. Clone passes the id, cadastre number and zone
/// number to a new instance but not the element set, which stays unset on the copy.
/// </summary>
public sealed class ParcelReference
{
    private Zalsatra.Core.BaseTypes.GDbId dbId;
    private ElementSet info;
    private Zalsatra.Core.BaseTypes.GCadastreNo cadastreNo;
    private Zalsatra.Core.BaseTypes.GZoneNumber zpmzNo;

    public ParcelReference()
    {
    }

    public Zalsatra.Core.BaseTypes.GDbId GetDbId()
    {
        return this.dbId;
    }

    public void SetDbId(Zalsatra.Core.BaseTypes.GDbId value)
    {
        this.dbId = value;
    }

    public ElementSet GetInfo()
    {
        return this.info;
    }

    public void SetInfo(ElementSet value)
    {
        this.info = value;
    }

    public Zalsatra.Core.BaseTypes.GCadastreNo GetCadastreNo()
    {
        return cadastreNo;
    }

    public void SetCadastreNo(Zalsatra.Core.BaseTypes.GCadastreNo value)
    {
        cadastreNo = value;
    }

    public Zalsatra.Core.BaseTypes.GZoneNumber GetZpmzNo()
    {
        return zpmzNo;
    }

    public void SetZpmzNo(Zalsatra.Core.BaseTypes.GZoneNumber value)
    {
        zpmzNo = value;
    }

    public bool IsValid()
    {
        if (!GetDbId().IsValid())
        {
            return false;
        }
        return true;
    }

    public ParcelReference Clone()
    {
        ParcelReference copy = new ParcelReference();
        copy.SetDbId(GetDbId());
        copy.SetCadastreNo(GetCadastreNo());
        copy.SetZpmzNo(GetZpmzNo());
        return copy;
    }
}
