using Zalsatra.Core.Io;
using System;

namespace Zalsatra.Core.Clipboard
{
    /// <summary>
    /// Class holds additional information passed with copied GMeasData items in clipboard.
    /// </summary>
    [Serializable]
    public sealed class DataObjectInformation
   {
      /// <summary>
      /// Null until SetPathName is called.
      /// </summary>
      private GPathName _path;

      public DataObjectInformation()
      {
      }
      public GPathName GetPathName()
      {
          return _path;
      }

      public void SetPathName(GPathName value)
      {
          _path = value;
      }
   }
}
