/*
 * Holds one station setup: the origin point, the backsight data and the instrument node. The
 * instrument starts as a fresh BuildNode, so it is non-null unless set to null. The origin and the
 * backsight stay null until they are set.
 */
using Zalsatra.Core.BaseTypes;

public sealed class StationRecord
{
    private GPoint m_origin;
    private StationData m_backsight;
    private BuildNode m_instrument = new BuildNode();

    public StationRecord()
    {
    }

    public BuildNode GetInstrument()
    {
        return m_instrument;
    }

    public void SetInstrument(BuildNode instrument)
    {
        m_instrument = instrument;
    }

    public GPoint GetOrigin()
    {
        return m_origin;
    }

    public void SetOrigin(GPoint origin)
    {
        m_origin = origin;
    }

    public StationData GetBacksight()
    {
        return m_backsight;
    }

    public void SetBacksight(StationData backsight)
    {
        m_backsight = backsight;
    }
}
