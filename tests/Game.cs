using System.Reflection;
using Microsoft.SmallBasic.Library;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's state is private and static: this reads and writes its fields, starts a game as the
/// program does, and hands the game the input that the window would.
/// </summary>
internal static class Game
{
  internal static Primitive Get(string name)
  {
    return (Primitive)Field(name).GetValue(null);
  }

  internal static void Set(string name, Primitive value)
  {
    Field(name).SetValue(null, value);
  }

  static FieldInfo Field(string name)
  {
    return typeof(_SmallBasicProgram).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
  }

  internal static double Number(string name)
  {
    return Get(name).Number;
  }

  internal static Primitive Item(string array, Primitive index, string key)
  {
    return Primitive.GetArrayValue(Primitive.GetArrayValue(Get(array), index), key);
  }

  internal static void SetItem(string array, Primitive index, string key, Primitive value)
  {
    Set(array, Primitive.SetArrayValue(Primitive.SetArrayValue(value, Primitive.GetArrayValue(Get(array), index), key), Get(array), index));
  }

  /// <summary>
  /// A fresh game: the fields setup() leaves alone start empty, as in a new program.
  /// </summary>
  internal static void Start()
  {
    Set("frames", "");
    Set("spiderskilled", "");
    Set("message2", "");
    _SmallBasicProgram.setup();
  }

  internal static void Key(string key)
  {
    GraphicsWindow.LastKey = key;
    _SmallBasicProgram.keyboardevent();
  }

  internal static void Click(double x, double y)
  {
    GraphicsWindow.MouseX = x;
    GraphicsWindow.MouseY = y;
    _SmallBasicProgram.mouseevent();
  }

  internal static void Press(string button)
  {
    Controls.LastClickedButton = Get(button);
    _SmallBasicProgram.whichbtn();
  }

  internal static void Loop(int frames)
  {
    for (int frame = 0; frame < frames; frame++)
    {
      _SmallBasicProgram.loop();
    }
  }

  internal static double Count(string array)
  {
    return Array.GetItemCount(Get(array)).Number;
  }

  internal static Shapes.Shape Shape(Primitive name)
  {
    return Shapes.named[name.ToString()];
  }
}
