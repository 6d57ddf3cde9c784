using System;

namespace Zalsatra.Core.BaseTypes
{
    /// <summary>
    /// class defines the precision
    /// </summary>
    [Serializable]
    public sealed class PrecisionInfo
   {
      private int? _primaryDigits;
      private int? _secondaryDigits;

      public PrecisionInfo()
      {
      }

      /// <summary>
      /// Returns the primary precision [decimal digits]
      /// </summary>
      public int? GetPrimaryDigits()
      {
         return _primaryDigits;
      }

      /// <summary>
      /// Sets the primary precision [decimal digits]
      /// </summary>
      public void SetPrimaryDigits(int? value)
      {
         _primaryDigits = value;
      }

      /// <summary>
      /// Returns the secondary precision [decimal digits]
      /// </summary>
      public int? GetSecondaryDigits()
      {
         return _secondaryDigits;
      }

      /// <summary>
      /// Sets the secondary precision [decimal digits]
      /// </summary>
      public void SetSecondaryDigits(int? value)
      {
         _secondaryDigits = value;
      }
   }
}
