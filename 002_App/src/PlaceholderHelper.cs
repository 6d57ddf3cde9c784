/*
 * A sealed class with no state or behaviour beyond its parameterless public constructor.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

public sealed class PlaceholderHelper
{
    /**
     * Konstruktor.
     */
    public PlaceholderHelper()
    {
    }
}
