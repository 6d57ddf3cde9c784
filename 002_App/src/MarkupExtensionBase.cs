/*
 * Base for XAML markup extensions whose ProvideValue returns the extension instance itself.
 */
using System;
using System.Windows.Markup;

public abstract class MarkupExtensionBase : MarkupExtension
{
    protected MarkupExtensionBase() { }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
