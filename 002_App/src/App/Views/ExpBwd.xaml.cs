/*
 * Sets up a bend between three anchor points from a start chainage, a radius and an offset, and
 * turns the computed bend into alignment elements. TryCaptureInputs rebuilds the shared bend and
 * chainage fields from the form. CommitCalculation then runs bendCalculator on that bend. On the
 * compute button only, BuildFeatures reads the computed points and lengths back and adds an
 * optional entry transition, an arc, an optional exit transition and an end element to the editor,
 * each at a running chainage. Capture therefore has to come before calculation, and calculation
 * before building. ActivateTool fills the form with fixed sample values and applies them.
 */
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
	public sealed partial class ChainageTool : EditorWindowBase
	{
		/// <summary>
		/// Holds the bend inputs and, after ComputeBend, its results. TryCaptureInputs replaces it
		/// with a new instance each time, so BuildFeatures reads whatever the last capture and
		/// computation left here.
		/// </summary>
		private BendCalculator.BendParameters bend;
		/// <summary>
		/// Start chainage read from the chainage control; BuildFeatures begins its running position
		/// from this value.
		/// </summary>
		private GChainage chainage;
		/// <summary>
		/// Assigned only by the two-argument constructor; with the parameterless constructor it
		/// stays null.
		/// </summary>
		private AlignmentCalculator calculator;
		/// <summary>
		/// BuildFeatures adds every element through this field, but only the two-argument
		/// constructor assigns it.
		/// </summary>
		private ElementFactory editor;

		private readonly string title = CacheDecoder.LookupString(1405806412);
		private readonly string code = CacheDecoder.LookupString(1405806425);

		private readonly BendCalculator bendCalculator = new BendCalculator();

		public ChainageTool()
		{
			InitializeComponent();
			SetModel(bendCalculator);
			this.AttachHotspot(new DragDropInfo(ChainageIds.GetFirstPointKey(), BindingMode.Input));
			this.AttachHotspot(new DragDropInfo(ChainageIds.GetSecondPointKey(), BindingMode.Input));
			this.AttachHotspot(new DragDropInfo(ChainageIds.GetThirdPointKey(), BindingMode.Input));
			SetMeasure(ChainageIds.GetChainageKey(), new GChainage(0.0));
			SetRecorder(new PointRecorder());
		}

		public ChainageTool(AlignmentCalculator calculator, ElementFactory editor) : this()
		{
			SetCalculator(calculator);
			SetEditor(editor);
		}

		private static readonly BindingSet items = new BindingSet(new CommandDescriptor[]
		{
			new CommandDescriptor(ChainageIds.Hotspot1Binding, ResourceStrings6.FirstPointText(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ChainageIds.Hotspot2Binding, ResourceStrings6.SecondPointText(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ChainageIds.ChainageBinding, ResourceStrings6.ChainageText(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ChainageIds.DistanceBinding, ResourceStrings6.RadiusText(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ChainageIds.Distance2Binding, ResourceStrings6.OffsetText(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(ChainageIds.ButtonBinding, ResourceStrings6.ComputeText(), ToolTipHelper.BindingMode.Default)
		});

		public override string Title()
		{
			return title;
		}

		public override string Code()
		{
			return code;
		}

		/// <summary>
		/// Seeds the form with a fixed sample: three numbered points, start chainage 65124.056,
		/// radius 1650 and offset 720. The same GPoint instance is renumbered and moved between the
		/// three SetPointRecord calls.
		/// </summary>
		public override bool ActivateTool(int cookie)
		{
			GPoint p = new GPoint(GDataObject.CreationOptions.Normal);
			p.SetPntId(new GPntId(1));
			p.SetXValue(1072618.835);
			p.SetYValue(834589.111);
			SetPointRecord(ChainageIds.GetSecondPointKey(), p);
			p.SetPntId(new GPntId(9));
			p.SetXValue(1072693.74);
			p.SetYValue(836379.584);
			SetPointRecord(ChainageIds.GetFirstPointKey(), p);
			p.SetPntId(new GPntId(12));
			p.SetXValue(1071535.707);
			p.SetYValue(837690.077);
			SetPointRecord(ChainageIds.GetThirdPointKey(), p);
			SetMeasure(ChainageIds.GetChainageKey(), OperationCode.Chainage, new GChainage(65124.056));
			SetMeasure(ChainageIds.GetChainageKey(), OperationCode.Dist, new GDistance(1650.0));
			SetMeasure(ChainageIds.GetChainageKey(), OperationCode.Dist2, new GDistance(720.0));
			ApplyInputs(null);
			return true;
		}

		public override BindingSet CommandBindings()
		{
			return items;
		}

		private AlignmentCalculator GetCalculator()
		{
			return calculator;
		}

		private void SetCalculator(AlignmentCalculator value)
		{
			calculator = value;
		}

		private ElementFactory GetEditor()
		{
			return editor;
		}

		private void SetEditor(ElementFactory value)
		{
			editor = value;
		}

		internal override bool TryCaptureInputs(BuildNode na)
		{
			// Each call starts from a fresh parameter set, so values from an earlier capture never
			// carry over. Each anchor gets its own point object because TryReadPoint is handed the
			// point to fill rather than returning one.
			bend = new BendCalculator.BendParameters();
			for (int i = 0; i < bend.Anchors.Length; i++)
			{
				bend.Anchors[i] = new GPoint(GDataObject.CreationOptions.Normal);
			}
			// The first-point control fills Anchors[1] and the second-point control fills
			// Anchors[0]; BuildFeatures measures the tangent from Anchors[0]. Reading stops at the
			// first failure, which leaves the later fields of bend unset.
			if (!TryReadPoint(ChainageIds.GetFirstPointKey(), bend.Anchors[1], na, ValueFormatter.ParseOptions.All))
			{
				return false;
			}
			if (!TryReadPoint(ChainageIds.GetSecondPointKey(), bend.Anchors[0], na, ValueFormatter.ParseOptions.All))
			{
				return false;
			}
			if (!TryReadPoint(ChainageIds.GetThirdPointKey(), bend.Anchors[2], na, ValueFormatter.ParseOptions.All))
			{
				return false;
			}
			if (!TryReadChainage(ChainageIds.ChainageBinding, out chainage, na, ValueFormatter.ParseOptions.All))
			{
				return false;
			}
			// Radius and Offset are written straight into bend; Offset later becomes the parameter
			// of both transition elements.
			if (!TryReadDistance(ChainageIds.DistanceBinding.Key(), ChainageIds.DistanceBinding.Scope(), out bend.Radius, na, ValueFormatter.ParseOptions.All))
			{
				return false;
			}
			if (!TryReadDistance(ChainageIds.Distance2Binding.Key(), ChainageIds.Distance2Binding.Scope(), out bend.Offset, na, ValueFormatter.ParseOptions.All))
			{
				return false;
			}
			return true;
		}

		internal override void BuildFeatures(BuildNode na)
		{
			// Only an Apply event from the compute button builds elements; every other event
			// passes through without change.
			if (na.GetKey() != EventKind.Apply || na.GetSource() != ChainageIds.ButtonBinding)
			{
				return;
			}
			// Nothing is built until bendCalculator reports that it is ready.
			if (!bendCalculator.IsReady())
			{
				return;
			}
			BendCalculator.BendParameters parameters = bend;
			GChainage position = chainage;
			// Tangent length from the second-point anchor to the first computed point; it is added
			// to the chainage only when the bend has transitions.
			GDistance tangent = GeometryOps.Distance(bend.Anchors[0], bend.Points[0]);
			// Both transitions appear only when the bend has transitions; without them the
			// alignment goes tangent, arc, end.
			if (parameters.HasTransitions)
			{
				// Example with transitions: a start of 1000, tangent 100, transition length 50 and
				// arc length 200 give chainages of 1100 for the entry, 1150 for the arc, 1350 for
				// the exit and 1400 for the end.
				ClothoidElementProvider entry = new ClothoidElementProvider();
				position += tangent;
				entry.Chainage = position;
				entry.SetPoint(parameters.Points[0]);
				entry.Parameter = parameters.Offset;
				GetEditor().AddElement(entry);
			}
			ArcElement arc = new ArcElement();
			// The transition length is added here and again before the end element, so reordering the
			// elements shifts every later chainage.
			position += parameters.TransitionLength;
			// Without transitions, the arc sits at the start plus one transition length and the
			// end at the start plus two, because neither the tangent nor the arc length is added.
			arc.Chainage = position;
			arc.SetPoint(parameters.Points[1]);
			arc.Parameter = parameters.Radius;
			GetEditor().AddElement(arc);
			if (parameters.HasTransitions)
			{
				ClothoidElementProvider exit = new ClothoidElementProvider();
				position += parameters.CircularArcLength;
				exit.Chainage = position;
				exit.SetPoint(parameters.Points[3]);
				exit.Parameter = parameters.Offset;
				GetEditor().AddElement(exit);
			}
			EndElement end = new EndElement();
			position += parameters.TransitionLength;
			end.Chainage = position;
			end.SetPoint(parameters.Points[4]);
			GetEditor().AddElement(end);
			// Indices are assigned once, after every element for this bend has been added.
			GetEditor().GetEditLog().AssignIndices();
		}

		internal override bool CommitCalculation(BuildNode na)
		{
			// Runs on the bend captured by TryCaptureInputs, so capture must happen first;
			// BuildFeatures later reads this bend's Points and lengths.
			bendCalculator.ComputeBend(bend);
			return false;
		}

		/// <summary>
		/// Declares control groups 0 to 3 and 20, plus the bindings that pair a group with an
		/// operation code. Static initializers run in declaration order, so the groups must stay
		/// above the bindings that read them through the getters, or those bindings would capture
		/// null.
		/// </summary>
		internal sealed class ChainageIds : KeyHolderBase
		{
			private static readonly ControlGroup firstPoint = new ControlGroup(0);
			private static readonly ControlGroup secondPoint = new ControlGroup(1);
			private static readonly ControlGroup thirdPoint = new ControlGroup(2);
			private static readonly ControlGroup chainageGroup = new ControlGroup(3);
			private static readonly ControlGroup buttonGroup = new ControlGroup(20);

			internal static readonly ControlBinding Hotspot1Binding = new ControlBinding(GetSecondPointKey(), OperationCode.Hotspot);
			internal static readonly ControlBinding Hotspot2Binding = new ControlBinding(GetThirdPointKey(), OperationCode.Hotspot);
			/// <summary>
			/// Chainage, radius and offset share group 3 and differ only by operation code, which
			/// matches the SetMeasure calls in ActivateTool.
			/// </summary>
			internal static readonly ControlBinding ChainageBinding = new ControlBinding(GetChainageKey(), OperationCode.Chainage);
			internal static readonly ControlBinding DistanceBinding = new ControlBinding(GetChainageKey(), OperationCode.Dist);
			internal static readonly ControlBinding Distance2Binding = new ControlBinding(GetChainageKey(), OperationCode.Dist2);
			internal static readonly ControlBinding ButtonBinding = new ControlBinding(GetButtonKey(), OperationCode.Button1);

			internal static ControlGroup GetFirstPointKey()
			{
				return firstPoint;
			}

			internal static ControlGroup GetSecondPointKey()
			{
				return secondPoint;
			}

			internal static ControlGroup GetThirdPointKey()
			{
				return thirdPoint;
			}

			internal static ControlGroup GetChainageKey()
			{
				return chainageGroup;
			}

			internal static ControlGroup GetButtonKey()
			{
				return buttonGroup;
			}
		}
	}
}
