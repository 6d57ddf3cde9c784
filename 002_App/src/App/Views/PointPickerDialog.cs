/*
 * Lets the user pick one point from a grid filled from a DataRequest. The constructor sets up the
 * grid view with point id, X, Y, Z and Custom1 columns, and first shows the topology tool's
 * groups. SetDataSource then replaces those items with a placeholder row followed by one PointRow
 * per result. Each row supplies its cell values through ReadValue. GetNavigationResult turns the
 * current grid index into the selected point, with the placeholder meaning no point.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
  /// <summary>
  /// The dialog window used to pick a point from the points of a data source.
  /// </summary>
  public sealed partial class PointPickerDialog : DialogWindowBase
  {
    //private variables
    private ItemCollectionView m_View;
    /// <summary>
    /// Kept as given by SetDataSource and returned unchanged by GetDataSource.
    /// </summary>
    private DataRequest m_DataSource;
    /// <summary>
    /// Cleared to null at the start of every GetNavigationResult call, so it holds a point only
    /// when a real row was selected.
    /// </summary>
    private GPoint m_SelectedPoint;
    private readonly string m_WindowKey = CacheDecoder.LookupString(1405724500);
    private TopologyCheckTool m_Topology = new TopologyCheckTool();
    /// <summary>
    /// Once SetDataSource has run, entry 0 is always the null placeholder and result k sits at
    /// entry k + 1.
    /// </summary>
    private PointRowCollection m_Rows = new PointRowCollection();

    private static readonly BindingSet m_Bindings = new BindingSet(new CommandDescriptor[] {
      new CommandDescriptor(PointListKeys.PointListKey, ResourceStrings6.PointListText(), ToolTipHelper.BindingMode.Default),
      new CommandDescriptor(PointListKeys.OkButtonKey, ResourceStrings6.OkText(), ToolTipHelper.BindingMode.Default) });

    public PointPickerDialog()
    {
      InitializeComponent();
      m_View = new ItemCollectionView();
      // These groups fill the grid only until SetDataSource swaps in m_Rows.
      m_View.SetItems(m_Topology.GetGroups());
      m_View.SetDescriptor((ColumnDescriptor)Strings.PointListTitle());
      // Once m_Rows is shown, each column's cells come from PointRow.ReadValue with the matching
      // ColumnKind.
      m_View.GetColumns().Add(new GridColumn(ColumnKind.CompletePntId, null, -1, GridColumn.BindingMode.Default));
      m_View.GetColumns().Add(new GridColumn(ColumnKind.Coord_X, null, -1, GridColumn.BindingMode.Default));
      m_View.GetColumns().Add(new GridColumn(ColumnKind.Coord_Y, null, -1, GridColumn.BindingMode.Default));
      m_View.GetColumns().Add(new GridColumn(ColumnKind.Coord_Z, null, -1, GridColumn.BindingMode.Default));
      m_View.GetColumns().Add(new GridColumn(ColumnKind.Custom1, null, -1, GridColumn.BindingMode.Default));
      AttachView(PointListKeys.PointListRowIndex, m_View);
    }

    public override string GetWindowKey()
    {
      return m_WindowKey;
    }

    public override BindingSet GetControlBindings()
    {
      return m_Bindings;
    }

    public DataRequest GetDataSource()
    {
      return m_DataSource;
    }

    /// <summary>
    /// Fills the point list with an empty first row and the points of the given data source.
    /// </summary>
    public void SetDataSource(DataRequest i_DataSource)
    {
      m_DataSource = i_DataSource;
      // A new list on every call drops the rows of any earlier data source before the placeholder
      // is added.
      m_Rows.SetEntries(new List<PointRecord5>());
      m_Rows.GetEntries().Add(new PointRow(null));
      // One row per result cursor, in result order, each wrapping the typed item of the cursor's
      // coordinates object.
      foreach (GDataSourceCursor cursor in m_DataSource.GetResults())
      {
        PointRow row = new PointRow(cursor.GetCoordsObject().GetTypedItem());
        m_Rows.GetEntries().Add(row);
      }
      m_View.SetItems(m_Rows);
      m_View.SetFlagsAndIndex(-1);
    }

    public GPoint GetSelectedPoint()
    {
      return m_SelectedPoint;
    }

    public void SetSelectedPoint(GPoint i_Point)
    {
      m_SelectedPoint = i_Point;
    }

    public void ClearSelection()
    {
    }

    internal override void HandleOffsetPerpClick(BuildNode i_Node)
    {
      if (i_Node.GetKey() == EventKind.SelectionChanged && i_Node.GetSource() == PointListKeys.PointListKey)
        i_Node.GetIndex();
    }

    /// <summary>
    /// Accepts in every case; the pick itself is read in GetNavigationResult.
    /// </summary>
    internal override bool ApplyControlSelection(BuildNode i_Node)
    {
      return true;
    }

    /// <summary>
    /// Takes the point of the selected row; the empty first row selects no point.
    /// </summary>
    internal override ResultCode GetNavigationResult(BuildNode i_Node)
    {
      SetSelectedPoint(null);
      // Index 0, the placeholder, and any index outside the rows leave the selection null; index
      // 3, for example, takes the third result's point.
      int index = m_View.GetCurrentIndex();
      if (index > 0 && index < m_Rows.GetSize())
        SetSelectedPoint(m_Rows.GetRowAt(index).Point());
      return ResultCode.Close;
    }

    /// <summary>
    /// Forwards the grid's double-click to the base handler.
    /// </summary>
    private void PointList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      OnControlDoubleClick(sender, e);
    }

    /// <summary>
    /// The cast assumes every entry is a PointRow, which holds for the rows SetDataSource adds.
    /// </summary>
    private sealed class PointRowCollection : EntryCollection
    {
      public PointRow GetRowAt(int i_Index)
      {
        return (PointRow)GetEntries()[i_Index];
      }
    }

    private sealed class PointRow : PointRecord5
    {
      public PointRow(GPoint i_Point)
      {
        SetPoint(i_Point);
      }

      /// <summary>
      /// The placeholder row with no point shows the no-point text as its id and empty coordinates
      /// of the matching type; PntId and CompletePntId both give the point's own id.
      /// </summary>
      public override object ReadValue(ColumnKind i_Column)
      {
        switch (i_Column)
        {
          case ColumnKind.PntId:
            if (Point() != null)
              return Point().PntId();
            return new PointId(Strings.NoPointText());
          case ColumnKind.CompletePntId:
            if (Point() != null)
              return Point().PntId();
            return new PointId(Strings.NoPointText());
          case ColumnKind.Coord_X:
            return Point() == null ? new GCoordinate(GCoordinate.CoordinateType.TypeX) : Point().GetCoordinateA();
          case ColumnKind.Coord_Y:
            return Point() == null ? new GCoordinate(GCoordinate.CoordinateType.TypeY) : Point().GetCoordinateB();
          case ColumnKind.Coord_Z:
            return Point() == null ? new GCoordinate(GCoordinate.CoordinateType.TypeZ) : Point().GetCoordinateC();
          case ColumnKind.Custom1:
            // Shows the file name only when the point's geometry is a GDataSource, otherwise an
            // empty string.
            GDataSource dataSource = null;
            if (Point() != null)
              dataSource = Point().Geometry() as GDataSource;
            if (dataSource != null)
              return dataSource.FormatName(GDataSource.IdentFlags.FileNameOnly);
            return string.Empty;
          default:
            return CacheDecoder.LookupString(1405707029);
        }
      }
    }

    internal sealed class PointListKeys : KeyHolderBase
    {
      /// <summary>
      /// The grid lives in group 4, while the OK button binding uses group -1.
      /// </summary>
      internal static readonly ControlGroup PointListRowIndex = new ControlGroup(4);
      internal static readonly ControlBinding PointListKey = new ControlBinding(PointListRowIndex, ControlId.PointList);
      internal static readonly ControlBinding OkButtonKey = new ControlBinding((ControlGroup)(-1), ControlId.BtnOk);
    }
  }

}
