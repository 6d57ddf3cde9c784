using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

namespace App.Views
{
    /// <summary>
    /// The Process button of DataEntryPage: copies the whole list source to the clipboard, every
    /// object of it (DataObjectList walks the list) in the formats of ClipboardHelper, with the
    /// source's own column filter.
    /// </summary>
    public sealed class DataSourceCopier
    {
        /// <summary>
        /// False when the clipboard's copy template fails on an object (the clipboard keeps its
        /// previous content).
        /// </summary>
        public bool Copy(GDataSource source)
        {
            DataObjectList list = new DataObjectList(source);
            List<GDataObject> objects = new List<GDataObject>();
            for (int i = 0; i < list.GetCount(); i++)
            {
                objects.Add(list[i]);
            }
            return ClipboardHelper.CopyDataObjects(objects, source, source.GetContentsDescriptor());
        }
    }
}
