using System;
using System.Linq;

namespace Zalsatra.Core.BaseTypes
{
   /// <summary>
   /// Represents an index of an item in a vector array etc.
   /// </summary>
    public partial struct StorageIndex
    {
        private readonly int _position;

       /// <summary>
       /// index from special value
       /// </summary>
       public StorageIndex(Special s)
       {
           // Special values are stored in the same int field as ordinary positions, so they
           // compare through ==, <, > like positions.
           _position = (int)s;
       }

       /// <summary>
       /// index from int value
       /// </summary>
       public StorageIndex(int i)
       {
           _position = i;
       }

       public static readonly StorageIndex Invalid = new StorageIndex(Special.Invalid);
       public static readonly StorageIndex VirtualEnd = new StorageIndex(Special.VirtualEnd);
       public static readonly StorageIndex Begin = new StorageIndex(Special.Begin);
       public static readonly StorageIndex FromTop = new StorageIndex(Special.FromTop);

       /// <summary>
       /// Implicit conversion to StorageIndex from integer
       /// </summary>
       public static implicit operator StorageIndex(int i)
       {
           return new StorageIndex(i);
       }

       public int GetValue()
       {
           return _position;
       }

       public StorageIndex Previous()
       {
           // No range check; Previous of 0 gives -1, which fails IsValid.
           return new StorageIndex(_position - 1);
       }

       public StorageIndex Next()
       {
           return new StorageIndex(_position + 1);
       }

       /// <summary>
       /// Returns true if index is valid
       /// </summary>
       public bool IsValid()
       {
           // Any negative value, including specials with negative values, is invalid.
           return _position >= 0; 
       }

       /// <summary>
       /// Returns true if index is valid and is less then size (i.e. can be used for accesing array)
       /// </summary>
       public bool IsBelow(long size)
       {
           // Size is a long; position 5 with size 5 is false, with size 6 true.
           return IsValid() && _position < size;
       }

       public override bool Equals(Object o)
       {
           if (!(o is StorageIndex))
               return false;
           return _position == ((StorageIndex) o)._position;
       }

       public override int GetHashCode()
       {
           return _position.GetHashCode();
       }

       public static bool operator ==(StorageIndex left, StorageIndex right)
       {
           return left._position == right._position;
       }

       public static bool operator !=(StorageIndex left, StorageIndex right)
       {
           return left._position != right._position;
       }
       public static bool operator >(StorageIndex left, StorageIndex right)
       {
           return left._position > right._position;
       }

       public static bool operator <(StorageIndex left, StorageIndex right)
       {
           return left._position < right._position;
       }

       public override String ToString()
       {
           return _position.ToString();
       }
    }
}
