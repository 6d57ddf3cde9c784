/*
 * Dialog page that edits a PointModel. The model constructor hands the model's value, label,
 * percentage and four coordinate pairs to cvd, each paired with a FieldDefinitions binding.
 * TryApplyToModel reads the same bindings back: the value and the percentage are parsed as
 * doubles, and the rest are taken as raw text. Only after every field is written back does it
 * notify the change tracker and return true. The nested FieldDefinitions class holds the static
 * bindings, each pairing a control group with an edit slot, that both directions share.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    public sealed partial class PointModelEditor : DialogPageBase
    {
        /// <summary>
        /// Fixed page title returned by GetDisplayName, looked up once per instance.
        /// </summary>
        private readonly string displayName = CacheDecoder.LookupString(1405806230);
        private readonly string description;
        private readonly PointModel model;
        public PointModelEditor()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before any cvd call;
        /// the model is kept for TryApplyToModel.
        /// </summary>
        public PointModelEditor(PointModel l) : this()
        {
            model = l;
            cvd(FieldDefinitions.ValueField, l.apby.ToString(CacheDecoder.LookupString(1405796516)));
            cvd(FieldDefinitions.LabelField, l.apbz);
            // apca is held as a fraction and shown scaled by 100, so 0.25 becomes 25 before
            // formatting; TryApplyToModel divides by 100 to undo this.
            cvd(FieldDefinitions.PercentField, (l.apca * 100d).ToString(CacheDecoder.LookupString(1405796516)));
            // Entries 0 to 3 of nxi() are read here, so the model must supply at least four
            // points.
            cvd(FieldDefinitions.Point0XField, l.nxi()[0].pzy());
            cvd(FieldDefinitions.Point0YField, l.nxi()[0].qaa());
            cvd(FieldDefinitions.Point1XField, l.nxi()[1].pzy());
            cvd(FieldDefinitions.Point1YField, l.nxi()[1].qaa());
            cvd(FieldDefinitions.Point2XField, l.nxi()[2].pzy());
            cvd(FieldDefinitions.Point2YField, l.nxi()[2].qaa());
            cvd(FieldDefinitions.Point3XField, l.nxi()[3].pzy());
            cvd(FieldDefinitions.Point3YField, l.nxi()[3].qaa());
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override string GetDisplayName()
        {
            return displayName;
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override string GetDescriptionText()
        {
            return description;
        }
        /// <summary>
        /// Accepts every index.
        /// </summary>
        public override bool IsValidIndex(int l)
        {
            return true;
        }
        internal override bool TryApplyToModel(BuildNode l)
        {
            double m;
            // Returns false before the model is touched if the value field does not parse as a
            // double.
            if (!iik(FieldDefinitions.ValueField, out m, ValueFormatter.ParseOptions.Double))
            {
                return false;
            }
            model.apby = m;
            model.apbz = ikz(FieldDefinitions.LabelField, ValueFormatter.ParseOptions.RawText);
            double r;
            // A percentage parse failure returns false after apby and apbz have already been
            // written.
            if (!iik(FieldDefinitions.PercentField, out r, ValueFormatter.ParseOptions.Double))
            {
                return false;
            }
            model.apca = r / 100d;
            model.nxi()[0].pzz(ikz(FieldDefinitions.Point0XField, ValueFormatter.ParseOptions.RawText));
            model.nxi()[0].qab(ikz(FieldDefinitions.Point0YField, ValueFormatter.ParseOptions.RawText));
            model.nxi()[1].pzz(ikz(FieldDefinitions.Point1XField, ValueFormatter.ParseOptions.RawText));
            model.nxi()[1].qab(ikz(FieldDefinitions.Point1YField, ValueFormatter.ParseOptions.RawText));
            model.nxi()[2].pzz(ikz(FieldDefinitions.Point2XField, ValueFormatter.ParseOptions.RawText));
            model.nxi()[2].qab(ikz(FieldDefinitions.Point2YField, ValueFormatter.ParseOptions.RawText));
            model.nxi()[3].pzz(ikz(FieldDefinitions.Point3XField, ValueFormatter.ParseOptions.RawText));
            model.nxi()[3].qab(ikz(FieldDefinitions.Point3YField, ValueFormatter.ParseOptions.RawText));
            // Reached only when both numeric fields parsed; the change is announced once, after
            // all eleven model fields are written back.
            SettingsManager.GetChangeTracker().NotifyChanged(model, null);
            return true;
        }
        internal sealed class FieldDefinitions : KeyHolderBase {
            public FieldDefinitions()
            {
            }
            /// <summary>
            /// Group 0 holds the value, group 1 the label and percentage, and group 2 the eight
            /// coordinates; within a group each binding uses a different edit slot, so no two
            /// fields share a pair.
            /// </summary>
            internal static readonly ControlGroup KindZero = new ControlGroup(0);
            internal static readonly ControlGroup KindOne = new ControlGroup(1);
            internal static readonly ControlGroup KindTwo = new ControlGroup(2);
            public static ControlBinding ValueField = new ControlBinding(KindZero, BindingScope.Edit1);
            public static ControlBinding LabelField = new ControlBinding(KindOne, BindingScope.Edit1);
            public static ControlBinding PercentField = new ControlBinding(KindOne, BindingScope.Edit2);
            public static ControlBinding Point0XField = new ControlBinding(KindTwo, BindingScope.Edit1);
            public static ControlBinding Point0YField = new ControlBinding(KindTwo, BindingScope.Edit2);
            public static ControlBinding Point1XField = new ControlBinding(KindTwo, BindingScope.Edit3);
            public static ControlBinding Point1YField = new ControlBinding(KindTwo, BindingScope.Edit4);
            public static ControlBinding Point2XField = new ControlBinding(KindTwo, BindingScope.Edit5);
            public static ControlBinding Point2YField = new ControlBinding(KindTwo, BindingScope.Edit6);
            public static ControlBinding Point3XField = new ControlBinding(KindTwo, BindingScope.Edit7);
            public static ControlBinding Point3YField = new ControlBinding(KindTwo, BindingScope.Edit8);
        }
    }
}
