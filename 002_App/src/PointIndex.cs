/// <summary>
/// One level of the map tile index: the level it stands for and the width and height of its tiles.
/// </summary>
public sealed class PointIndex
{
    private readonly ImportSettings level;
    private readonly int width;
    private readonly int height;
    private readonly double spacing;

    public PointIndex(ImportSettings level, int width, int height, double spacing)
    {
        this.level = level;
        this.width = width;
        this.height = height;
        this.spacing = spacing;
    }

    public ImportSettings GetKey()
    {
        return level;
    }

    public ImportSettings GetLevel()
    {
        return level;
    }

    public int GetWidth()
    {
        return width;
    }

    public int GetHeight()
    {
        return height;
    }
}
