/*
 * View base that keeps an angle and a text in private fields, reachable by subclasses only through
 * protected get and set methods; nothing validates either value.
 */
using App.Views;
using Zalsatra.Core.BaseTypes;

public class AngleInputBase : ViewBase
{
    private GAngle angle;
    private string text;
    public AngleInputBase()
    {
    }
    protected GAngle GetAngle()
    {
        return angle;
    }
    protected void SetAngle(GAngle value)
    {
        angle = value;
    }
    protected string GetText()
    {
        return text;
    }
    protected void SetText(string value)
    {
        text = value;
    }
}
