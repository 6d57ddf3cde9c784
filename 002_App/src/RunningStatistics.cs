/// <summary>
/// Accumulates a sum and count for a running average. The extra counters and the last value are set
/// only from outside.
/// </summary>
public sealed class RunningStatistics
{
    private int sampleCount;
    private int countB;
    private int countC;
    private int countD;
    private int countE;
    private double total;
    private double sumOfSquares;
    private double last;

    public RunningStatistics()
    {
    }

    public int GetSampleCount()
    {
        return sampleCount;
    }

    private void SetSampleCount(int value)
    {
        sampleCount = value;
    }

    public int GetCountB()
    {
        return countB;
    }

    public void SetCountB(int value)
    {
        countB = value;
    }

    public int GetCountC()
    {
        return countC;
    }

    public void SetCountC(int value)
    {
        countC = value;
    }

    public int GetCountD()
    {
        return countD;
    }

    public void SetCountD(int value)
    {
        countD = value;
    }

    public int GetCountE()
    {
        return countE;
    }

    public void SetCountE(int value)
    {
        countE = value;
    }

    /// <summary>
    /// An empty sample gives 0 rather than dividing by zero. For example, values 2, 4 and 9 average
    /// 5.
    /// </summary>
    public double GetAverage()
    {
        if (GetSampleCount() > 0)
        {
            return GetTotal() / GetSampleCount();
        }
        return 0d;
    }

    public double GetTotal()
    {
        return total;
    }

    private void SetTotal(double value)
    {
        total = value;
    }

    public double GetLast()
    {
        return last;
    }

    public void SetLast(double value)
    {
        last = value;
    }

    /// <summary>
    /// Adds to the total, the sum of squares and the count. It does not update the last value.
    /// </summary>
    public void AddValue(double value)
    {
        SetTotal(GetTotal() + value);
        sumOfSquares += value * value;
        SetSampleCount(GetSampleCount() + 1);
    }

    /// <summary>
    /// Sample standard deviation of the added values, √((Σx² − n·mean²) / (n − 1)); 0 for fewer
    /// than two values. For example, values 2, 4 and 9 (mean 5) give √((101 − 75) / 2) = √13.
    /// </summary>
    public double GetStdDev()
    {
        int n = GetSampleCount();
        if (n < 2)
        {
            return 0d;
        }
        double mean = GetAverage();
        double variance = (sumOfSquares - n * mean * mean) / (n - 1);
        return variance > 0d ? System.Math.Sqrt(variance) : 0d;
    }
}
