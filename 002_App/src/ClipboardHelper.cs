/*
 * Fills a WPF DataObject with several representations of the same copied data and places it on the
 * system clipboard. The copy methods call the Set* helpers in turn on one DataObject, so a paste
 * target can choose source info, formatted text, the raw object list, NUL-terminated ASCII bytes
 * or selection data. Text comes from one of two static template formatters once InitCopyGate or
 * InitPasteGate has loaded and compiled it. Otherwise each item is formatted by PointTextFormatter
 * with a clone of the shared clipboard formatter.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Clipboard;
using Zalsatra.Core.Data.DataSource;

public static class ClipboardHelper
{
	/// <summary>
	/// What a grid does with the selected rows: Cut copies them to the clipboard first, then
	/// deletes them; Delete only deletes.
	/// </summary>
	public enum ClipboardAction
	{
		Cut,
		Delete
	}

	/// <summary>
	/// Which rows a copy takes: Auto takes the selected rows when there are any, else the current
	/// one.
	/// </summary>
	public enum ClipboardOperation
	{
		Auto = 0,
		Selected,
		Current
	}

	/// <summary>
	/// Point text template; null until InitCopyGate runs, and shared by every copy in the process.
	/// </summary>
	private static RecordFormatter pointFormatter;

	/// <summary>
	/// Measurement counterpart of pointFormatter, set by InitPasteGate.
	/// </summary>
	private static RecordFormatter measurementFormatter;

	public static void SetDataSourceInfo(DataObject dataObject, GDataSource source)
	{
		DataObjectInformation information = new DataObjectInformation();
		information.SetPathName(source.GetPath());
		dataObject.SetData(CacheDecoder.LookupString(1405699761), information);
	}

	public static void SetTextPoints(DataObject dataObject, List<GPoint> points, DataTypeFilter filter)
	{
		StringBuilder text = new StringBuilder();
		ValueFormatter formatter = GeometryFactory.GetClipboardFormatter().Clone();
		bool useTemplate = false;
		// The template is used only when it exists and has compiled output; its record index is
		// reset first so numbering restarts with each copy.
		if (GetPointFormatter() != null)
		{
			GetPointFormatter().ResetRecordIndex();
			if (GetPointFormatter().HasCompiledOutput())
			{
				useTemplate = true;
			}
		}
		foreach (GPoint point in points)
		{
			// Locked points are left out of the text, though SetPointList still stores the full
			// list including them.
			if (!point.IsLocked())
			{
				string line;
				if (useTemplate)
				{
					// One failed template line drops the text format entirely: the method returns
					// before SetText, and the caller still adds its other formats.
					if (!GetPointFormatter().FormatPoint(point, out line))
					{
						return;
					}
				}
				else
				{
					line = PointTextFormatter.FormatText(point, filter, formatter, PointTextFormatter.TextOptions.None);
				}
				if (!string.IsNullOrWhiteSpace(line))
				{
					text.Append(line);
				}
			}
		}
		if (text.Length > 0)
		{
			dataObject.SetText(text.ToString());
		}
	}

	public static void SetAsciiPoints(DataObject dataObject, List<GPoint> points)
	{
		StringBuilder text = new StringBuilder();
		foreach (GPoint point in points)
		{
			if (!point.IsLocked())
			{
				text.Append(RecordFormat.FormatPoint(point));
				text.Append(CacheDecoder.LookupString(1405699715));
			}
		}
		if (text.Length > 0)
		{
			// A NUL terminator is appended before encoding; Encoding.ASCII turns any non-ASCII
			// character into '?'.
			text.Append('\0');
			byte[] bytes = Encoding.ASCII.GetBytes(text.ToString());
			dataObject.SetData(CacheDecoder.LookupString(1405699732), bytes);
		}
	}

	public static void SetPointList(DataObject dataObject, List<GPoint> points)
	{
		dataObject.SetData(CacheDecoder.LookupString(1405699838), points);
	}

	public static void SetDataSourceSelection(DataObject dataObject, GDataSource source)
	{
		DataSourceSelection selection = new DataSourceSelection();
		selection.SetSourcePath(source.GetPath());
		// Records the id of the copying process alongside the source path.
		selection.SetSelectedIndex(Process.GetCurrentProcess()?.Id);
		dataObject.SetData(CacheDecoder.LookupString(1405699791), selection);
	}

	public static void CopyText(string text)
	{
		DataObject dataObject = new DataObject();
		dataObject.SetText(text);
		System.Windows.Clipboard.SetDataObject(dataObject);
	}

	public static void CopyDataObjects(List<GPoint> points, GDataSource source, DataTypeFilter filter)
	{
		DataObject dataObject = new DataObject();
		SetDataSourceInfo(dataObject, source);
		SetTextPoints(dataObject, points, filter);
		SetPointList(dataObject, points);
		SetAsciiPoints(dataObject, points);
		if (source.HasSelection())
		{
			SetDataSourceSelection(dataObject, source);
		}
		System.Windows.Clipboard.SetDataObject(dataObject);
	}

	public static bool CopyDataObjects(List<GDataObject> objects, GDataSource source, DataTypeFilter filter)
	{
		DataObject dataObject = new DataObject();
		SetDataSourceInfo(dataObject, source);
		dataObject.SetData(CacheDecoder.LookupString(1405699796), objects);
		StringBuilder text = new StringBuilder();
		ValueFormatter formatter = GeometryFactory.GetClipboardFormatter().Clone();
		bool useTemplate = false;
		if (GetMeasurementFormatter() != null)
		{
			GetMeasurementFormatter().ResetRecordIndex();
			if (GetMeasurementFormatter().HasCompiledOutput())
			{
				useTemplate = true;
			}
		}
		foreach (GDataObject item in objects)
		{
			string line;
			if (useTemplate)
			{
				if (!GetMeasurementFormatter().FormatMeasurement(item, out line))
				{
					// Returning false here skips SetDataObject, so the clipboard keeps its
					// previous contents.
					return false;
				}
			}
			else
			{
				// Without a template each item is cast with 'as', so an item that is not a
				// GMeasData reaches FormatText as null.
				line = PointTextFormatter.FormatText(item as GMeasData, filter, formatter, PointTextFormatter.TextOptions.None);
			}
			if (!string.IsNullOrWhiteSpace(line))
			{
				text.Append(line);
			}
		}
		if (text.Length > 0)
		{
			dataObject.SetText(text.ToString());
		}
		System.Windows.Clipboard.SetDataObject(dataObject);
		return true;
	}

	private static RecordFormatter GetPointFormatter()
	{
		return pointFormatter;
	}

	private static void SetPointFormatter(RecordFormatter formatter)
	{
		pointFormatter = formatter;
	}

	private static RecordFormatter GetMeasurementFormatter()
	{
		return measurementFormatter;
	}

	private static void SetMeasurementFormatter(RecordFormatter formatter)
	{
		measurementFormatter = formatter;
	}

	/// <summary>
	/// Loads the point template named in the clipboard settings and compiles it; returns false when
	/// nothing loads or compiling fails. The loaded formatter stays assigned even when compiling
	/// fails.
	/// </summary>
	public static bool InitCopyGate()
	{
		SetPointFormatter(LabelStorage.LoadLabel(AppHost.GetUserSettings().GetClipboardSettings().PointCopyTemplate, RecordFormatter.FormatHost.Points));
		if (GetPointFormatter() == null)
		{
			return false;
		}
		return GetPointFormatter().Compile();
	}

	/// <summary>
	/// Same as InitCopyGate, for the measurement template from DataCopyTemplate.
	/// </summary>
	public static bool InitPasteGate()
	{
		SetMeasurementFormatter(LabelStorage.LoadLabel(AppHost.GetUserSettings().GetClipboardSettings().DataCopyTemplate, RecordFormatter.FormatHost.Measurements));
		if (GetMeasurementFormatter() == null)
		{
			return false;
		}
		return GetMeasurementFormatter().Compile();
	}

	public static bool CanUseGates()
	{
		bool copyReady = InitCopyGate();
		bool pasteReady = InitPasteGate();
		// The non-short-circuit & is used so that both gates are initialised even when the first
		// fails.
		return copyReady & pasteReady;
	}
}
