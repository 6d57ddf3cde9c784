/*
 * A DrawingElement subclass that adds nothing beyond an empty public constructor.
 */
using System.Windows;
using System.Windows.Controls;

public sealed class DefaultContext : DrawingElement
{
    /**
     * Konstruktor.
     */
    public DefaultContext()
    {
    }
}
