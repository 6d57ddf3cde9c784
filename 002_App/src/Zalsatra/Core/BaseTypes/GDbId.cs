/*
 * Wraps a string identifier in a serializable value type that converts implicitly to and from
 * string, and compares and hashes by the wrapped string's ordinal value.
 */
namespace Zalsatra.Core.BaseTypes
{
   [System.Serializable]

   [System.Diagnostics.DebuggerDisplay("{GetRequiredId()}")]
   public struct GDbId
   {

      private readonly string _id;
      public GDbId(string id) { _id = id;               }
      public string GetId() { return _id;             }
      /// <summary>
      /// Null, empty and whitespace-only ids all count as invalid.
      /// </summary>
      public bool IsValid()     { return !string.IsNullOrWhiteSpace(GetId()); }

      public static implicit operator GDbId(string id) => new GDbId(id);
      public static implicit operator string(GDbId id) => id.GetId();
      public static bool operator ==(GDbId id1, GDbId id2) => id1.GetId() == id2.GetId();
      public static bool operator !=(GDbId id1, GDbId id2) => !(id1 == id2);
      public override string ToString() => GetId();

      public override int GetHashCode()
      {
         // A default struct holds null, so it hashes to 0, consistent with == treating two null
         // ids as equal.
         if (_id == null) return 0;
         return _id.GetHashCode();
      }

      public override bool Equals(object l)
      {
         if (l == null) return false;
         if (l.GetType() != GetType()) return false;
         return ((GDbId)l) == this;
      }

      public GDbId Clone() => new GDbId(GetId());
      /// <summary>
      /// Invalid ids give a string from CacheDecoder.LookupString instead, which the debugger
      /// display also shows.
      /// </summary>
      public string GetRequiredId() => (IsValid()) ? GetId() : CacheDecoder.LookupString(1405709008);

   }
}
