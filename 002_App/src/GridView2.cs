// GridView2 is the name some pages give to ItemCollectionView, the grid list of points with its
// columns (GridColumn), rows (EntryCollection), current index and SetFlagsAndIndex refresh.
global using GridView2 = ItemCollectionView;
