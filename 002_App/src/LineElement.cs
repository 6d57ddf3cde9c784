/*
 * Stores a line's two endpoints and border style and writes them out as markup. BuildMarkup starts
 * from the builder that lmu returns and then appends, in this order: the style fragment, the
 * output of lmm().qae, the output of lmw, the start point with index 0 and the end point with
 * index 1.
 */
using System.Text;

using Zalsatra.Core.BaseTypes;

public sealed class LineElement : MapElement
{
    private GPoint ptFrom;
    private GPoint ptTo;
    public CellBorderStyle2 Style;

    public LineElement(int aOffset, DrawContext2 sd, GPoint aptFrom, GPoint aptWho) : base(aOffset, sd)
    {
        // The constructor stores what GetTypedItem returns for each argument, not the arguments
        // themselves.
        SetStartPoint(aptFrom.GetTypedItem());
        SetEndPoint(aptWho.GetTypedItem());
    }

    protected override string TypeName()
    {
        return CacheDecoder.LookupString(1405728966);
    }

    public GPoint GetStartPoint()
    {
        return ptFrom;
    }

    public void SetStartPoint(GPoint value)
    {
        ptFrom = value;
    }

    public GPoint GetEndPoint()
    {
        return ptTo;
    }

    public void SetEndPoint(GPoint value)
    {
        ptTo = value;
    }

    private void AppendStyle(ImportOptions2 aOptions, StringBuilder aSB)
    {
        string closed = CacheDecoder.LookupString(1405699136);
        // Only the dot style swaps in the other fragment; every other Style value, including the
        // default, keeps the first.
        if (Style == CellBorderStyle2.SS_BORDERSTYLE_DOT)
        {
            closed = CacheDecoder.LookupString(1405704642);
        }
        aSB.Append(CacheDecoder.LookupString(1405975216) + closed + CacheDecoder.LookupString(1405699715));
    }

    public StringBuilder BuildMarkup(ImportOptions2 aOptions)
    {
        StringBuilder aResult = lmu();
        AppendStyle(aOptions, aResult);
        lmm().qae(aOptions, aResult);
        lmw(aOptions, aResult);
        MapElement.lmv(aOptions, aResult, GetStartPoint(), 0);
        MapElement.lmv(aOptions, aResult, GetEndPoint(), 1);
        return aResult;
    }
}
