/*
 * A user control that holds one untyped dependency property, HotspotContents, defaulting to null,
 * so XAML can bind or style any object into it.
 */
using System.Windows;
using System.Windows.Controls;
namespace App.Views {
public sealed partial class HotspotControl : UserControl {
public HotspotControl() {
InitializeComponent();
}
public static readonly DependencyProperty HotspotContentsProperty =
DependencyProperty.Register(CacheDecoder.LookupString(1405760350), typeof(object), typeof(HotspotControl), new UIPropertyMetadata(null));
/// <summary>
/// The wrapper only forwards to GetValue and SetValue, so extra logic here would be skipped when
/// bindings set the property directly.
/// </summary>
public object HotspotContents {
get { return GetValue(HotspotContentsProperty); }
set { SetValue(HotspotContentsProperty, value); }
}}}
