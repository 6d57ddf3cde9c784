// Stand-in for the Telerik WPF spreadsheet control (Telerik.Windows.Controls, not served here): a
// plain element that holds the workbook it shows; the drawing of the sheet is the control's, which
// is not rebuilt. Only what SpreadsheetView calls.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Controls
{
	public sealed class WorksheetEditor
	{
		public bool ShowRowColumnHeadings { get; set; } = true;
	}

	public sealed class RadSpreadsheet : Control
	{
		Workbook workbook = new Workbook();

		public RadSpreadsheet()
		{
			ActiveWorksheetEditor = new WorksheetEditor();
		}

		public event EventHandler ActiveSheetEditorChanged;

		public WorksheetEditor ActiveWorksheetEditor { get; private set; }

		public List<XlsxFormatProvider> FormatProviders { get; } = new List<XlsxFormatProvider>();

		public SizeI VisibleSize { get; set; }

		/// <summary>Setting another workbook gives it a fresh sheet editor, and says so.</summary>
		public Workbook Workbook
		{
			get { return workbook; }
			set
			{
				workbook = value;
				ActiveWorksheetEditor = new WorksheetEditor();
				ActiveSheetEditorChanged?.Invoke(this, EventArgs.Empty);
			}
		}
	}

	public class Theme
	{
	}

	public sealed class Office2019Theme : Theme
	{
	}

	public static class StyleManager
	{
		public static readonly DependencyProperty ThemeProperty = DependencyProperty.RegisterAttached("Theme", typeof(Theme), typeof(StyleManager));

		public static void SetTheme(DependencyObject element, Theme theme)
		{
			element.SetValue(ThemeProperty, theme);
		}
	}
}

namespace Telerik.Windows.Controls.Spreadsheet.Controls
{
	public static class RadSpreadsheetSheetSelector
	{
		public static readonly DependencyProperty IsAddButtonVisibleProperty = DependencyProperty.RegisterAttached("IsAddButtonVisible", typeof(bool), typeof(RadSpreadsheetSheetSelector), new PropertyMetadata(true));
		public static readonly DependencyProperty IsSheetSelectorVisibleProperty = DependencyProperty.RegisterAttached("IsSheetSelectorVisible", typeof(bool), typeof(RadSpreadsheetSheetSelector), new PropertyMetadata(true));

		public static void SetIsAddButtonVisible(DependencyObject element, bool value)
		{
			element.SetValue(IsAddButtonVisibleProperty, value);
		}

		public static void SetIsSheetSelectorVisible(DependencyObject element, bool value)
		{
			element.SetValue(IsSheetSelectorVisibleProperty, value);
		}
	}
}
