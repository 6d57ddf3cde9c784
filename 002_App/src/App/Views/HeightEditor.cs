/*
 * Shows a height as text formatted by a geometry value formatter, in a placeholder view whose
 * caption and text box style are looked up when it is constructed.
 */
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    public sealed partial class HeightEditor : DefaultPlaceholder
    {
        GHeight m_original;
        private ValueFormatter m_stringRule = GeometryFactory.CreateFormatter();

        public HeightEditor()
        {
            InitializeComponent();
            Caption = CacheDecoder.LookupString(1405758550);
            TBox_m.Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405760443));
        }

        public void SetHeight(GHeight original)
        {
            ShowText(m_stringRule.Format(original));
            this.m_original = original;
        }
    }
}
