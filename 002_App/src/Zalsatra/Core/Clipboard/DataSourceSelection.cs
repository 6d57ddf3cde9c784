using Zalsatra.Core.Io;
using System;

namespace Zalsatra.Core.Clipboard
{
    /// <summary>
    /// Class holds additional information passed with copied GDataSource items in clipboard.
    /// </summary>
    [Serializable]
   public sealed class DataSourceSelection
   {
       /// <summary>
       /// Null means no selection was stored.
       /// </summary>
       private Nullable<int> _sourceType;
       /// <summary>
       /// Null until SetSourcePath is called.
       /// </summary>
       private GPathName _sourceName;

       public DataSourceSelection()
      {
      }
       /// <summary>
       /// get _sourceType
       /// </summary>
       public Nullable<int> GetSelectedIndex()
       {
           return _sourceType;
       }

       /// <summary>
       /// set _sourceType
       /// </summary>
       public void SetSelectedIndex(Nullable<int> value)
       {
           _sourceType = value;
       }

       /// <summary>
       /// get _sourceName
       /// </summary>
       public GPathName GetSourcePath()
       {
           return _sourceName;
       }

       /// <summary>
       /// set _sourceName
       /// </summary>
       public void SetSourcePath(GPathName value)
       {
           _sourceName = value;
       }
   }
}
