/// <summary>
/// Holds two independent booleans with plain getters and setters. Both start false, and nothing
/// links or checks them.
/// </summary>
public sealed class FlagPair
{
    private bool m_flagOne;
    private bool m_flagTwo;

    public FlagPair()
    {
    }

    public bool GetFlagOne()
    {
        return m_flagOne;
    }

    public void SetFlagOne(bool value)
    {
        m_flagOne = value;
    }

    public bool GetFlagTwo()
    {
        return m_flagTwo;
    }

    public void SetFlagTwo(bool value)
    {
        m_flagTwo = value;
    }
}
