// Stands in for the Small Basic library: the value type and arrays, written from the game's calls.
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
  /// <summary>
  /// One Small Basic value: a text, a number or an array of values. A value never set is the empty
  /// text. Arrays are kept in memory and never changed once made; SetArrayValue makes a new one.
  /// </summary>
  public struct Primitive
  {
    readonly string text;

    readonly double number;

    readonly bool madeFromNumber;

    readonly Dictionary<string, Primitive> items;

    Primitive(string text, double number, bool madeFromNumber, Dictionary<string, Primitive> items)
    {
      this.text = text;
      this.number = number;
      this.madeFromNumber = madeFromNumber;
      this.items = items;
    }

    public static implicit operator Primitive(string text)
    {
      return new Primitive(text, 0, false, null);
    }

    public static implicit operator Primitive(double number)
    {
      return new Primitive(null, number, true, null);
    }

    internal bool IsEmpty
    {
      get { return items == null && !madeFromNumber && string.IsNullOrEmpty(text); }
    }

    /// <summary>
    /// The value as a number; a value that is not a number, the empty one included, counts as 0.
    /// </summary>
    internal double Number
    {
      get
      {
        double value;
        return TryNumber(out value) ? value : 0;
      }
    }

    bool TryNumber(out double value)
    {
      value = number;
      return madeFromNumber || (text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value));
    }

    public override string ToString()
    {
      return madeFromNumber ? number.ToString(CultureInfo.InvariantCulture) : text ?? "";
    }

    public static Primitive operator +(Primitive left, Primitive right)
    {
      double a, b;
      if (left.TryNumber(out a) && right.TryNumber(out b))
      {
        return a + b;
      }
      return left.ToString() + right.ToString();
    }

    public static Primitive operator -(Primitive left, Primitive right)
    {
      return left.Number - right.Number;
    }

    public static Primitive operator *(Primitive left, Primitive right)
    {
      return left.Number * right.Number;
    }

    public static Primitive operator /(Primitive left, Primitive right)
    {
      return left.Number / right.Number;
    }

    public static Primitive operator -(Primitive value)
    {
      return -value.Number;
    }

    public static bool operator <(Primitive left, Primitive right)
    {
      return left.Number < right.Number;
    }

    public static bool operator >(Primitive left, Primitive right)
    {
      return left.Number > right.Number;
    }

    public static bool operator <=(Primitive left, Primitive right)
    {
      return left.Number <= right.Number;
    }

    public static bool operator >=(Primitive left, Primitive right)
    {
      return left.Number >= right.Number;
    }

    /// <summary>
    /// Numbers compare as numbers, anything else as texts regardless of case.
    /// </summary>
    public static Primitive operator ==(Primitive left, Primitive right)
    {
      return left.Equals(right) ? "True" : "False";
    }

    public static Primitive operator !=(Primitive left, Primitive right)
    {
      return left.Equals(right) ? "False" : "True";
    }

    public override bool Equals(object other)
    {
      if (!(other is Primitive))
      {
        return false;
      }
      Primitive right = (Primitive)other;
      double a, b;
      if (TryNumber(out a) && right.TryNumber(out b))
      {
        return a == b;
      }
      return string.Equals(ToString(), right.ToString(), System.StringComparison.OrdinalIgnoreCase);
    }

    public override int GetHashCode()
    {
      double value;
      return TryNumber(out value) ? value.GetHashCode() : ToString().ToUpperInvariant().GetHashCode();
    }

    public static bool ConvertToBoolean(Primitive value)
    {
      return string.Equals(value.ToString(), "true", System.StringComparison.OrdinalIgnoreCase);
    }

    public static Primitive op_And(Primitive left, Primitive right)
    {
      return ConvertToBoolean(left) && ConvertToBoolean(right) ? "True" : "False";
    }

    public static Primitive op_Or(Primitive left, Primitive right)
    {
      return ConvertToBoolean(left) || ConvertToBoolean(right) ? "True" : "False";
    }

    /// <summary>
    /// A new array: array with index set to value, or without index when value is empty. The array
    /// given stays as it was; an array left with no items is the empty value.
    /// </summary>
    public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index)
    {
      var items = array.items == null ? new Dictionary<string, Primitive>() : new Dictionary<string, Primitive>(array.items);
      if (value.IsEmpty)
      {
        items.Remove(index.ToString());
      }
      else
      {
        items[index.ToString()] = value;
      }
      return items.Count == 0 ? new Primitive() : new Primitive(null, 0, false, items);
    }

    public static Primitive GetArrayValue(Primitive array, Primitive index)
    {
      Primitive value;
      return array.items != null && array.items.TryGetValue(index.ToString(), out value) ? value : new Primitive();
    }

    internal int Count
    {
      get { return items == null ? 0 : items.Count; }
    }
  }

  public static class Array
  {
    public static Primitive GetItemCount(Primitive array)
    {
      return array.Count;
    }
  }
}
