/*
 * Declares a WPF TextBox subclass that adds no members of its own.
 */
using System.Windows.Controls;

public class InputTextBox : TextBox
{
}
