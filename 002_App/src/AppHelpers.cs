using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.BaseTypes;

using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using App.Views;

/// <summary>
/// Грома - общие методы системы
/// </summary>
public static partial class AppHelpers
{
	#region Константы и поля
	private static readonly String basePrefix = CacheDecoder.LookupString(1405770200);
	/// <summary>
	/// This static initialiser calls GetBasePrefix, which reads basePrefix, so basePrefix must stay
	/// declared above it or the prefix is still null when the concatenation runs.
	/// </summary>
	private static readonly PathName prefixedKey = new PathName(String.Concat(CacheDecoder.LookupString(1405770028), GetBasePrefix(), CacheDecoder.LookupString(1405770046)));
	private static readonly PathName plainKey = new PathName(CacheDecoder.LookupString(1405770034));
	private static readonly PathName secondaryKey = new PathName(CacheDecoder.LookupString(1405770011));
	private static readonly PathName rhoKey = new PathName(String.Format(CacheDecoder.LookupString(1405770086), GlobalState.Instance.Major));
	private static readonly PathName tertiaryKey = new PathName(CacheDecoder.LookupString(1405770097));
	/// <summary>
	/// Built from the running version numbers, so the template changes whenever the version does.
	/// </summary>
	private static readonly String projectKeyTemplate = String.Format(CacheDecoder.LookupString(1405770068), GlobalState.Instance.Major, GlobalState.Instance.Minor, GlobalState.Instance.Build, GlobalState.Instance.Revision);
	/// <summary>
	/// Depends on projectKeyTemplate being set first, so keep this declaration after it.
	/// </summary>
	private static readonly String normalizedNamespace = GetProjectKeyTemplate().Replace('.', '_');
	/// <summary>
	/// Depends on normalizedNamespace, so keep this declaration after it.
	/// </summary>
	private static readonly String namespaceKey = String.Concat(CacheDecoder.LookupString(1405769890), GetNormalizedNamespace(), CacheDecoder.LookupString(1405769886));
	#endregion Константы и поля


	#region Методы

	#region Константы

	/// <summary>
	/// These switches are compile-time constants; callers branch on them, but the answers never
	/// change at run time.
	/// </summary>
	public static bool UseLegacyLayout()
	{
		return false;
	}


	public static bool UseLegacyRouting()
	{
		return false;
	}


	public static bool UseLegacyEditor()
	{
		return false;
	}



	public static bool UseModernStyle()
	{
		return true;
	}


	public static bool UseDebugOverlay()
	{
		return false;
	}


	public static String GetBasePrefix()
	{
		return basePrefix;
	}

	public static PathName GetPrefixedKey()
	{
		return prefixedKey;
	}

	public static PathName GetPlainKey()
	{
		return plainKey;
	}

	public static PathName GetPlainKeyAlias()
	{
		return GetPlainKey();
	}

	public static PathName GetSecondaryKey()
	{
		return secondaryKey;
	}

	public static PathName GetRhoKey()
	{
		return rhoKey;
	}

	public static PathName GetTertiaryKey()
	{
		return tertiaryKey;
	}


	public static String GetProjectKeyTemplate()
	{
		return projectKeyTemplate;
	}


	public static String GetNormalizedNamespace()
	{
		return normalizedNamespace;
	}


	public static String GetNamespaceKey()
	{
		return namespaceKey;
	}

	#endregion Константы



	/// <summary>
	/// Грома - создание экземпляров классов из сборок
	/// </summary>
	/// <param name="listAssembly"></param>
	public static void InitializeAssemblyTypes(List<Assembly> listAssembly)
	{
		// Assemblies whose full name contains either excluded text, compared case-insensitively,
		// are skipped.
		foreach (Assembly item in listAssembly)
		{
			if (item.FullName.Contains(CacheDecoder.LookupString(1405769873), StringComparison.InvariantCultureIgnoreCase)
				|| item.FullName.Contains(CacheDecoder.LookupString(1405769981), StringComparison.InvariantCultureIgnoreCase))
				continue;
			List<Type> classTypeList = item.GetTypes().Where(z => z.IsClass && typeof(IValidatable).IsAssignableFrom(z) && !z.IsAbstract).ToList();
			// An assembly with no concrete IValidatable class is logged and skipped, and the scan
			// goes on with the later assemblies in the list.
			if (classTypeList.Count == 0)
			{
				Logger.Log(CacheDecoder.LookupString(1405769920));
				continue;
			}
			foreach (Type classType in classTypeList)
			{
				// Only the class with this exact name is instantiated and validated. The result of
				// IsValid is discarded.
				if (classType.Name == CacheDecoder.LookupString(1405769788))
					(Activator.CreateInstance(classType) as IValidatable).IsValid();
			}
		}
	}


	/// <summary>
	/// Грома - установить приоритет слоя
	/// </summary>
	public static void SetLayerPriority(ValueFormatter rootWindow, LayerPriority viewType)
	{
		// Both the current and the default z-index are set so that a reset keeps the chosen layer.
		// Any other priority leaves both unchanged.
		switch (viewType)
		{
			case LayerPriority.High:
				rootWindow.GetDisplaySettings().SetZIndex(3);
				rootWindow.GetDisplaySettings().SetDefaultZIndex(3);
				break;

			case LayerPriority.Normal:
				rootWindow.GetDisplaySettings().SetZIndex(2);
				rootWindow.GetDisplaySettings().SetDefaultZIndex(2);
				break;

			default:
				break;
		}
	}


	/// <summary>
	/// Грома - установить приоритет слоя
	/// </summary>
	public static void SetLayerPriorityForViews(FieldFormWindow mainform, LayerPriority viewType)
	{
		AppHelpers.SetLayerPriority(mainform.GetPrimarySettings(), viewType);
		AppHelpers.SetLayerPriority(mainform.GetSecondarySettings(), viewType);
	}


	/// <summary>
	/// Грома - поиск источника данных
	/// </summary>
	public static GDataSource FindDataSource(GDataSource.DataContentsTypes t, string preName)
	{
		// First throws if no source matches both the type mask and the path fragment; it never
		// returns null. The test is a bitwise overlap, so any shared content bit is enough.
		return AppHost.GetMessageHub().GetDataSources().Where(z => (z.GetContentsType() & t) != 0 && z.GetPathString().Contains(preName)).First();
	}


	/// <summary>
	/// Грома - источник координат
	/// </summary>
	public static void InitializeCoordsSource()
	{
		AppHost.GetMessageHub().SetCurrentDataSource(AppHelpers.FindDataSource(GDataSource.DataContentsTypes.Coords, CacheDecoder.LookupString(1405731035)));
		// FindDataSource throws rather than returning null, so this log only runs if the hub
		// itself keeps a null.
		if (AppHost.GetMessageHub().GetCurrentDataSource() == null) Logger.Log(CacheDecoder.LookupString(1405769742));
	}


	/// <summary>
	/// Грома - источник данных по умолчанию
	/// </summary>
	public static GDataSource FindDefaultSource(GDataSource.DataContentsTypes t)
	{
		// Only Coords and XY look up a source; any other type gives null and a log entry.
		GDataSource result = t == GDataSource.DataContentsTypes.Coords
			|| t == GDataSource.DataContentsTypes.XY
			? AppHelpers.FindDataSource(t, CacheDecoder.LookupString(1405731035)) : null;
		if (result == null) Logger.Log(CacheDecoder.LookupString(1405769804));
		return result;
	}


	/// <summary>
	/// Грома - создать новый источник данных
	/// </summary>
	/// <param name="s"></param>
	/// <returns></returns>
	public static GDataSource CreateSourceFromKey(string s)
	{
		// создать
		GDataSource result = AppHost.GetMessageHub().GetOrCreateDataSource(AppHelpers.GetSecondaryKey().Combine(new PathSegment(s)), null, null, null);
		// Assumes the new source has at least one item; an empty source throws here.
		AppHost.GetSelection().SetValidation(result.GetItems()[0], IValidatable.WindowFlags.None);
		return result;
	}


	/// <summary>
	/// Грома - создание нового источника данных
	/// </summary>
	public static GDataSource CreateSourceOfType(GDataSource.DataContentsTypes t)
	{
		return AppHost.GetActiveDocument().CreateDataSource(t, GDataSource.CreationFlags.None);
	}


	/// <summary>
	/// Грома - закрыть источник данных
	/// </summary>
	public static void RemoveSource(GDataSource dataSource)
	{
		// The source is deactivated before it is removed from the document.
		dataSource.SetActive(false);
		AppHost.GetActiveDocument().CloseSource(dataSource);
	}


	/// <summary>
	/// Грома - считать координаты точки из базы данных
	/// </summary>
	/// <param name="Pntid"></param>
	/// <returns></returns>
	internal static IFullPointRecord FindPoint(Int64 Pntid)
	{
		// A missing point is logged with its id and returned as null; callers must handle null.
		IFullPointRecord result = AppHost.GetMessageHub().FindPoint(new GPntId(Pntid), null, DrawFlags.None);
		if (result == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405771681) + Pntid.ToString());
			return null;
		}
		return result;
	}


	/// <summary>
	/// Грома - считать координаты точек из источника данных
	/// </summary>
	/// <param name="ds"></param>
	/// <returns></returns>
	internal static List<IFullPointRecord> ReadAllPoints(GDataSource ds)
	{
		List<IFullPointRecord> result = new List<IFullPointRecord>();
		GDataSourceCursor cursor = new GDataSourceCursor(ds);
		while (cursor.MoveNext())
			result.Add(cursor.GetFullRecord());
		return result;
	}


	/// <summary>
	/// Грома - добавить точку к визируемой измерениями
	/// </summary>
	/// <param name="measure"></param>
	/// <param name="p"></param>
	/// <returns></returns>
	internal static bool TestPoint(ComponentBase measure, ControlGroup directionType, IFullPointRecord p)
	{
		return measure.SetPointRecord(directionType, p);
	}


	/// <summary>
	/// Грома - добавить точку к визируемой измерениями
	/// </summary>
	/// <param name="measure"></param>
	/// <param name="id"></param>
	/// <returns></returns>
	internal static bool TestPointById(ComponentBase measure, Int64 id, ControlGroup directionType)
	{
		// FindPoint may return null, and that null is passed straight on to SetPointRecord.
		return TestPoint(measure, directionType, AppHelpers.FindPoint(id));
	}


	/// <summary>
	/// Грома - создание формы хода
	/// </summary>
	/// <returns></returns>
	internal static ComponentBase CreateSymbol(IValidatable.PageKind itemType)
	{
		// The cast to FrameworkElement below assumes the viewer is a WPF element; otherwise the
		// as-cast gives null and setting the size throws.
		ComponentBase result = ViewerCommands.OpenViewer();
		// начальные координаты
		result.Left = 100;
		result.Top = 200;

		// размер формы хода
		Int32 rad;
		// ObjB3 takes precedence over BldForm when both bits are set, and the base size is 270
		// otherwise.
		if ((itemType & IValidatable.PageKind.ObjB3) != 0)
			rad = 220;
		else if ((itemType & IValidatable.PageKind.BldForm) != 0)
			rad = 400;
		else rad = 270;
		// Snow takes precedence over Sep. Example: ObjB3 with Snow gives 220 * 0.7 = 154 wide and
		// 220 * 1.6 = 352 high.
		if ((itemType & IValidatable.PageKind.Snow) != 0)
		{
			result.Width = rad * 0.7;
			result.Height = rad * 1.6;
		}
		else
			if ((itemType & IValidatable.PageKind.Sep) != 0)
		{
			result.Width = rad * 1.5;
			result.Height = rad * 0.8;
		}
		else
		{
			result.Width = rad;
			result.Height = rad * 1.1;
		}

		return result;
	}


	internal static void ShowSymbolText(string text_1, IValidatable.PageKind itemType)
	{
		ComponentBase window = AppHelpers.CreateSymbol(itemType);
		// The window is shown before its text is set.
		window.Show();
		window.SetText(text_1);
	}


	/// <summary>
	/// Грома - дать диспетчеру контрола обработать очередь
	/// </summary>
	/// <param name="control"></param>
	public static void PumpDispatcher(System.Windows.Controls.Control control)
	{
		// Three empty idle-priority invokes, each followed by 150 ms of sleep, let queued work of
		// higher priority run first. This blocks the calling thread for at least 450 ms, and it
		// deadlocks if called from a thread that cannot reach the control's dispatcher.
		const int count = 3;
		DispatcherPriority priority = DispatcherPriority.ApplicationIdle;
		for (int i = 0; i < count; i++)
		{
			control.Dispatcher.Invoke(() => { }, priority);
			Thread.Sleep(150);
		}
	}


	/// <summary>
	/// Грома - отчёт об ошибке
	/// </summary>
	/// <param name="lvl"></param>
	/// <param name="generalText"></param>
	/// <param name="toolTip"></param>
	/// <param name="exception"></param>
	/// <param name="instance"></param>
	/// <param name="logSec"></param>
	public static void ReportFailure(LogLevel3 lvl, string generalText, string toolTip, Exception exception, MessageOptions instance, string logSec)
	{
		// The logger does its work in its constructor; the instance is not kept.
		var v = new DeferredLogger(lvl, generalText, toolTip, exception, instance, logSec);
	}


	/// <summary>
	/// Грома - добавить рамку вокруг элемента
	/// </summary>
	public static IAdornerHandle AddAdorner(FieldFormWindow obj, ControlBinding centring, AdornerStyle type, SolidColorBrush color)
	{
		// A null brush falls back to red. GetAdornerLayer returns null when the element has no
		// adorner layer above it, and then Add throws.
		FrameworkElement element = obj.ResolveElement(centring);

		//Создаем инструмент
		SelectionAdorner adorner = new SelectionAdorner(element, type, color == null ? Brushes.Red : color);

		//Добавляем его в слой инструмента
		AdornerLayer.GetAdornerLayer(element).Add(adorner);
		return adorner;
	}


	/// <summary>
	/// Грома - добавить рамку вокруг элемента
	/// </summary>
	public static IAdornerHandle AddAdornerForModel(App.Views.ViewBase innerForm, ControlBinding centring, AdornerStyle type, SolidColorBrush color)
	{
		// The as-cast gives null when the found object is not a FrameworkElement, and the adorner
		// constructor and layer lookup then fail.
		FrameworkElement element = ServiceHolder2.GetDefaultService().FindElement(innerForm, centring.GetGroup(), centring.GetColumn()) as FrameworkElement;

		//Создаем инструмент
		SelectionAdorner adorner = new SelectionAdorner(element, type, color == null ? Brushes.Red : color);

		//Добавляем его в слой инструмента
		AdornerLayer.GetAdornerLayer(element).Add(adorner);

		return adorner;
	}


	/// <summary>
	/// Грома - удалить рамку вокруг элемента
	/// </summary>
	public static void RemoveAdorner(FieldFormWindow obj, ControlBinding centring, IAdornerHandle foregroundAdorner)
	{
		FrameworkElement element = obj.ResolveElement(centring);

		// The handle must be the adorner returned by the matching Add method for the same element,
		// or the layer has nothing to remove.
		Adorner adorner = foregroundAdorner as Adorner;

		//Удаляем его из слоя инструмента
		AdornerLayer.GetAdornerLayer(element).Remove(adorner);
	}


	/// <summary>
	/// Грома - удалить рамку вокруг элемента
	/// </summary>
	public static void RemoveAdornerForModel(App.Views.ViewBase innerForm, ControlBinding centring, IAdornerHandle foregroundAdorner)
	{
		FrameworkElement element = ServiceHolder2.GetDefaultService().FindElement(innerForm, centring.GetGroup(), centring.GetColumn()) as FrameworkElement;

		Adorner adorner = foregroundAdorner as Adorner;

		//Удаляем его из слоя инструмента
		AdornerLayer.GetAdornerLayer(element).Remove(adorner);
	}

	#endregion Методы


	#region Вложенные классы

	/// <summary>
	/// Грома - показ сообщения об ошибке с отложенным действием
	/// </summary>
	private sealed partial class DeferredLogger
	{
		private readonly System.Threading.Timer timer;
		private readonly string logSection;

		public DeferredLogger(LogLevel3 lvl, string generalText, string toolTip, Exception exception, MessageOptions instance, string logSec)
		{
			logSection = logSec;
			// Fires once after 2000 ms; a period of -1 disables repeats.
			timer = new System.Threading.Timer(OnTimer, null, 2000, -1);
			// The using disposes the timer as soon as the message call returns, which cancels it
			// if it has not fired yet.
			using (timer)
			{
				AppHost.ShowErrorMessage(lvl, generalText, toolTip, exception, instance);
			}
		}

		/// <summary>
		/// Runs when the message is still open after the delay: the log section is written then.
		/// </summary>
		private void OnTimer(object state)
		{
			Logger.WriteLog(logSection, null);
		}
	}


	/// <summary>
	/// Грома - рамка вокруг элемента
	/// </summary>
	private sealed class SelectionAdorner : Adorner, IAdornerHandle
	{
		private SolidColorBrush brush;
		private AdornerStyle style;

		public SelectionAdorner(UIElement adornedElement, AdornerStyle style, SolidColorBrush brush) : base(adornedElement)
		{
			this.brush = brush;
			this.style = style;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			int thickness = 3;
			int offset = 2;
			// Inside flips the offset so the frame is drawn 2 px inside the element edge instead
			// of outside it.
			if ((style & AdornerStyle.Inside) != 0)
				offset = -offset;

			// With the outside style, left = -2 - 3 = -5, and for a 100-px-wide element the width
			// is 100 + 4 + 6 = 110, so the frame covers -5 to 105.
			double left = -offset - thickness;
			double width = ActualWidth + 2 * offset + 2 * thickness;
			double height = ActualHeight + 2 * offset + 2 * thickness;

			// The four bars are drawn top, right, bottom and left; the corners overlap where the
			// bars meet.
			drawingContext.DrawRectangle(brush, null, new Rect(left, left, width, thickness));
			drawingContext.DrawRectangle(brush, null, new Rect(ActualWidth + offset, left, thickness, height));
			drawingContext.DrawRectangle(brush, null, new Rect(left, ActualHeight + offset, width, thickness));
			drawingContext.DrawRectangle(brush, null, new Rect(left, left, thickness, height));
		}
	}

	#endregion Вложенные классы
}
