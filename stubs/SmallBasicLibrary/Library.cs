// Stands in for the Small Basic library: the plain helpers the game calls, written from its calls.
using System.Threading;

namespace Microsoft.SmallBasic.Library
{
  public delegate void SmallBasicCallback();

  /// <summary>
  /// Numbers; angles are in radians.
  /// </summary>
  public static class Math
  {
    static readonly System.Random random = new System.Random();

    public static Primitive Pi
    {
      get { return System.Math.PI; }
    }

    /// <summary>
    /// A whole number from 1 to maxNumber.
    /// </summary>
    public static Primitive GetRandomNumber(Primitive maxNumber)
    {
      lock (random)
      {
        return random.Next(1, (int)maxNumber.Number + 1);
      }
    }

    public static Primitive Remainder(Primitive dividend, Primitive divisor)
    {
      return dividend.Number % divisor.Number;
    }

    public static Primitive Abs(Primitive number)
    {
      return System.Math.Abs(number.Number);
    }

    public static Primitive ArcTan(Primitive tangent)
    {
      return System.Math.Atan(tangent.Number);
    }

    public static Primitive Sin(Primitive angle)
    {
      return System.Math.Sin(angle.Number);
    }

    public static Primitive Cos(Primitive angle)
    {
      return System.Math.Cos(angle.Number);
    }
  }

  public static class Program
  {
    /// <summary>
    /// The folder of the running program.
    /// </summary>
    public static Primitive Directory
    {
      get { return System.AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
    }

    public static void Delay(Primitive milliseconds)
    {
      Thread.Sleep((int)milliseconds.Number);
    }
  }

  /// <summary>
  /// The game never opens a text window, so there is nothing to wait for.
  /// </summary>
  public static class TextWindow
  {
    public static void PauseIfVisible()
    {
    }
  }
}

namespace Microsoft.SmallBasic.Library.Internal
{
  /// <summary>
  /// The window starts when the program first uses it and ends the program when it closes, so
  /// there is nothing to do around the program.
  /// </summary>
  public static class SmallBasicApplication
  {
    public static void BeginProgram()
    {
    }

    public static void EndProgram()
    {
    }
  }
}
