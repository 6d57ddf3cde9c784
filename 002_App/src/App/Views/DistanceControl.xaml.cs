/*
 * Shows a distance as formatted text, using a shared formatter and a distance style, and keeps the
 * last distance it was given.
 */
using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
    public sealed partial class DistanceEditor : DefaultPlaceholder
    {
        // Atributy
        private GDistance         mDistance; 
        /// <summary>
        /// Created once per editor and reused for every call to SetDistance.
        /// </summary>
        private ValueFormatter            mIfo = GeometryFactory.CreateValueFormatter();
        
        public DistanceEditor()
        {
            InitializeComponent();

            this.Caption = "DistanceControl";

            // TryFindStyle searches from this control for the named style.
            this.DtbDynamic.Style   = StyleProvider.TryFindStyle(this, "txb_DistMeasCalcValue");
        }

        public   void                SetDistance( GDistance distance )
        {
            // The text is shown before the distance is stored, so the display and the field match
            // after each call.
            this.ShowText( this.mIfo.Format( distance ) );  

            this.mDistance = distance;
        }


    }
}
