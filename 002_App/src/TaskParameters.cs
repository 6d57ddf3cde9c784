/// <summary>
/// Holds plain parameter values on top of PointRecord3: eight index fields, two flags, five
/// counters and eight doubles. All are internal, zero or false by default, and the class has no
/// logic of its own.
/// </summary>
internal sealed class TaskParameters : PointRecord3
{
    internal int firstIndex = 0;
    internal int secondIndex = 0;
    internal int thirdIndex = 0;
    internal int fourthIndex = 0;
    internal int fifthIndex = 0;
    internal int sixthIndex = 0;
    internal int seventhIndex = 0;
    internal int eighthIndex = 0;
    internal bool useFlagA = false;
    internal int countA = 0;
    internal int countB = 0;
    internal int countC = 0;
    internal bool useFlagB = false;
    internal int countD = 0;
    internal int countE = 0;
    internal double valueA = 0;
    internal double valueB = 0;
    internal double valueC = 0;
    internal double valueD = 0;
    internal double valueE = 0;
    internal double valueF = 0;
    internal double valueG = 0;
    internal double valueH = 0;

    public TaskParameters()
    {
    }
}
