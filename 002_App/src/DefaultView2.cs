#pragma warning disable CS1591
/// <summary>
/// Input text box with no behaviour of its own.
/// </summary>
public sealed class DefaultView2 : InputTextBox
{
    public DefaultView2()
    {
    }
} // of class 'DefaultView2'
