/*
 * Lets the user choose a polar data source and a coordinates data source, set two leveling
 * options, and run a LevelingCommand whose result fills the info fields. The constructor makes the
 * command the model, registers the two source slots and restores both checkboxes from the saved
 * leveling settings. ApplyBindings preselects the first matching source of each kind.
 * EnsureDefaults marks the calculate button while a source is missing. ValidateInput saves the
 * options and hands the sources to the command, and ApplyChanges runs it with a callback that
 * writes results through OnResult.
 */
using System.Linq;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// Логика взаимодействия для Codec04.xaml
    /// </summary>
    public sealed partial class Codec04 : ViewBase2
    {
        /// <summary>
        /// Display name and description are looked up once per instance from the string cache.
        /// </summary>
        private readonly string displayName = CacheDecoder.LookupString(1405733488);
        private readonly string description = CacheDecoder.LookupString(1405733446);
        /// <summary>
        /// One command instance is shared by the constructor, ValidateInput and ApplyChanges, and
        /// it keeps the sources that ValidateInput assigned.
        /// </summary>
        private readonly LevelingCommand command = new LevelingCommand();

        public Codec04()
        {
            InitializeComponent();
            SetModel(command);
            // ApplyBindings, EnsureDefaults and ValidateInput treat source 0 as polar and source 1
            // as coordinates, the same order in which the slots are registered here.
            RegisterDataSource(Controls2.PolarSlot, GDataSource.DataContentsTypes.Polar, ExportSourceInfo.BindingMode.Default);
            RegisterDataSource(Controls2.CoordinatesSlot, GDataSource.DataContentsTypes.Coords, ExportSourceInfo.BindingMode.Default);
            // The checkboxes start from the saved leveling settings, and ValidateInput writes
            // their state back.
            SetChecked(Controls2.FirstControlBinding, AppHost.GetUserSettings().GetLevelingSettings().UseFirstOption);
            SetChecked(Controls2.SecondControlBinding, AppHost.GetUserSettings().GetLevelingSettings().UseSecondOption);
        }

        /// <summary>
        /// A static column set shared by all instances, holding the two option labels and the
        /// labels for the polar and coordinates slots.
        /// </summary>
        private static readonly BindingSet columns = new BindingSet(new CommandDescriptor[]
        {
            new CommandDescriptor(Controls2.FirstControlBinding, ResourceStrings6.FirstOptionLabel(), ToolTipHelper.BindingMode.None),
            new CommandDescriptor(Controls2.SecondControlBinding, ResourceStrings6.SecondOptionLabel(), ToolTipHelper.BindingMode.None)
        }).WithSlot(Controls2.PolarSlot, ResourceStrings6.PolarSourceLabel()).WithSlot(Controls2.CoordinatesSlot, ResourceStrings6.CoordinatesSourceLabel());

        public override string DisplayName() => displayName;

        public override string Description => description;

        public override bool ApplyBindings(int index)
        {
            // Takes the first polar-only source and the first coordinates source from the message
            // hub; LINQ First throws InvalidOperationException when nothing matches, and the index
            // argument is not used.
            GetSources().Assign(0, AppHost.GetMessageHub().GetDataSources().Where(source => source.IsPolarOnly()).First());
            GetSources().Assign(1, AppHost.GetMessageHub().GetDataSources().Where(source => source.IsCoordinates()).First());
            return true;
        }

        public override BindingSet Columns() => columns;

        public override void EnsureDefaults()
        {
            // The error is cleared first so that it shows only while a source is still missing;
            // when both are missing, the coordinates message is set last.
            ClearError(Controls2.ButtonBinding);
            if (GetSources()[0] == null)
            {
                SetError(Controls2.ButtonBinding, global::LocalizedStrings.ResourceString025());
            }
            if (GetSources()[1] == null)
            {
                SetError(Controls2.ButtonBinding, global::LocalizedStrings.ResourceString022());
            }
        }

        internal override bool ValidateInput(BuildNode node)
        {
            // The options are saved to user settings before any check, so they persist even when
            // validation returns false.
            AppHost.GetUserSettings().GetLevelingSettings().UseFirstOption = IsChecked(Controls2.FirstControlBinding);
            AppHost.GetUserSettings().GetLevelingSettings().UseSecondOption = IsChecked(Controls2.SecondControlBinding);
            // Source 0 goes to the command's source state as it is, while a missing source 1 stops
            // validation before the command gets a holder source.
            command.GetSourceState().SetSource(GetSources()[0]);
            if (GetSources()[1] == null)
            {
                return false;
            }
            command.GetSourceHolder().SetSource(GetSources()[1]);
            return true;
        }

        public override void ClearInputs(BuildNode node)
        {
        }

        internal override void RefreshOutputs(BuildNode node)
        {
            // Both info groups are emptied before a run so that no values from an earlier run
            // remain until OnResult writes new ones.
            ClearGroup(Controls2.InfoSlot);
            ClearGroup(Controls2.InfoSlotText);
        }

        internal override bool ApplyChanges(BuildNode node)
        {
            // The callback and the NotifyResults flag are set on every call before TryProcess, so
            // results reach OnResult; the flag is ORed into the value from GetFlags2, keeping any
            // other flags.
            command.ResultCallback = new LevelingCommand.ResultHandler(OnResult);
            command.SetFlags(command.GetFlags2() | CalcOptions.NotifyResults);
            return command.TryProcess(node);
        }

        internal override void RenderOutput(BuildNode node)
        {
        }

        /// <summary>
        /// Writes the command's result: the three numeric values as text in InfoSlotText, the first
        /// and third points in short format in InfoSlot (or a cached placeholder string when a
        /// point is null), and a text for the line style in Info3.
        /// </summary>
        private void OnResult(PointSnapshot snapshot)
        {
            SetFieldValue(Controls2.InfoSlotText, ControlField.Value1, snapshot.GetFirstValue().ToString());
            SetFieldValue(Controls2.InfoSlotText, ControlField.Value2, snapshot.GetSecondValue().ToString());
            SetFieldValue(Controls2.InfoSlotText, ControlField.Value3, snapshot.GetThirdValue().ToString());
            string firstPoint;
            if (snapshot.GetFirstPoint() == null)
            {
                firstPoint = CacheDecoder.LookupString(1405707029);
            }
            else
            {
                firstPoint = GetFormatter().Format(snapshot.GetFirstPoint(), ValueFormatter.FormatOptions.Short);
            }
            string lastPoint;
            if (snapshot.GetThirdPoint() == null)
            {
                lastPoint = CacheDecoder.LookupString(1405707029);
            }
            else
            {
                lastPoint = GetFormatter().Format(snapshot.GetThirdPoint(), ValueFormatter.FormatOptions.Short);
            }
            // A field is written only when its text is non-null; otherwise it keeps its earlier
            // content.
            if (firstPoint != null)
            {
                SetFieldValue(Controls2.InfoSlot, ControlField.Info1, firstPoint);
            }
            if (lastPoint != null)
            {
                SetFieldValue(Controls2.InfoSlot, ControlField.Info2, lastPoint);
            }
            // None shows the placeholder, Closed and Connected both show Message158, and any other
            // style leaves Info3 as it is.
            if (snapshot.GetConfig() == LevelingCommand.LineStyle.None)
            {
                SetFieldValue(Controls2.InfoSlot, ControlField.Info3, CacheDecoder.LookupString(1405707029));
                return;
            }
            if (snapshot.GetConfig() == LevelingCommand.LineStyle.Closed)
            {
                SetFieldValue(Controls2.InfoSlot, ControlField.Info3, Messages.Message158());
                return;
            }
            if (snapshot.GetConfig() == LevelingCommand.LineStyle.Connected)
            {
                SetFieldValue(Controls2.InfoSlot, ControlField.Info3, Messages.Message158());
            }
        }

        /// <summary>
        /// Keys for the view's control groups (0 to 4 and 20) and for the bindings that pair a
        /// group with a field.
        /// </summary>
        internal sealed class Controls2 : KeyHolderBase
        {
            internal static readonly ControlGroup PolarSlot = new ControlGroup(0);
            internal static readonly ControlGroup CoordinatesSlot = new ControlGroup(1);
            internal static readonly ControlGroup ControlSlot = new ControlGroup(2);
            internal static readonly ControlGroup InfoSlot = new ControlGroup(3);
            internal static readonly ControlGroup InfoSlotText = new ControlGroup(4);
            internal static readonly ControlGroup ButtonSlot = new ControlGroup(20);
            internal static readonly ControlBinding FirstControlBinding = new ControlBinding(ControlSlot, ControlField.Control1);
            internal static readonly ControlBinding SecondControlBinding = new ControlBinding(ControlSlot, ControlField.Control2);
            internal static readonly ControlBinding ButtonBinding = new ControlBinding(ButtonSlot, ControlField.BtnCalculate);
        }
    }
}
