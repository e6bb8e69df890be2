// Stands in for the Small Basic library: the graphics window, its shapes, buttons and pointer,
// written from the game's calls. The window is a real Windows Forms window.
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
  /// <summary>
  /// The drawing window. Its events are raised on the window's own thread. Each event here and in
  /// Controls holds one handler: adding one replaces the one before.
  /// </summary>
  public static class GraphicsWindow
  {
    static SmallBasicCallback keyDown;

    static SmallBasicCallback mouseDown;

    static SmallBasicCallback mouseMove;

    public static event SmallBasicCallback KeyDown
    {
      add { keyDown = value; }
      remove { keyDown -= value; }
    }

    public static event SmallBasicCallback MouseDown
    {
      add { mouseDown = value; }
      remove { mouseDown -= value; }
    }

    public static event SmallBasicCallback MouseMove
    {
      add { mouseMove = value; }
      remove { mouseMove -= value; }
    }

    public static Primitive BrushColor { get; set; } = "Black";

    public static Primitive PenColor { get; set; } = "Black";

    public static Primitive FontSize { get; set; } = 12.0;

    public static Primitive LastKey { get; internal set; }

    public static Primitive MouseX { get; internal set; }

    public static Primitive MouseY { get; internal set; }

    public static Primitive Width
    {
      set { Window.Run(form => form.ClientSize = new Size((int)value.Number, form.ClientSize.Height)); }
    }

    public static Primitive Height
    {
      set { Window.Run(form => form.ClientSize = new Size(form.ClientSize.Width, (int)value.Number)); }
    }

    public static Primitive CanResize
    {
      set
      {
        Window.Run(form =>
        {
          Size size = form.ClientSize;
          form.FormBorderStyle = Primitive.ConvertToBoolean(value) ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
          form.MaximizeBox = Primitive.ConvertToBoolean(value);
          form.ClientSize = size;
        });
      }
    }

    public static Primitive BackgroundColor
    {
      set { Window.Run(form => form.BackColor = ToColor(value)); }
    }

    internal static Color ToColor(Primitive color)
    {
      return ColorTranslator.FromHtml(color.ToString());
    }

    internal static Font ToFont(Primitive size)
    {
      return new Font(FontFamily.GenericSansSerif, (float)size.Number, GraphicsUnit.Pixel);
    }

    internal static void OnKeyDown(object sender, KeyEventArgs e)
    {
      // The key is the window's alone: a button that has the focus is not pressed by it.
      e.Handled = true;
      e.SuppressKeyPress = true;
      LastKey = e.KeyCode.ToString();
      keyDown?.Invoke();
    }

    internal static void OnMouseDown(object sender, MouseEventArgs e)
    {
      MouseX = e.X;
      MouseY = e.Y;
      mouseDown?.Invoke();
    }

    internal static void OnMouseMove(object sender, MouseEventArgs e)
    {
      MouseX = e.X;
      MouseY = e.Y;
      mouseMove?.Invoke();
    }
  }

  /// <summary>
  /// Images and texts drawn in the window, each known by the name it was given; a shape added later
  /// is drawn over those before it. An empty or unknown name does nothing, and an image file that is
  /// not there draws nothing. Images, fonts and brushes are made while painting, so that only the
  /// window's thread draws.
  /// </summary>
  public static class Shapes
  {
    internal sealed class Shape
    {
      internal string Image;
      internal string Text;
      internal Primitive FontSize;
      internal Primitive Color;
      internal Font Font;
      internal Brush Brush;
      internal float X;
      internal float Y;
      internal bool Visible = true;
    }

    static readonly List<Shape> drawn = new List<Shape>();

    internal static readonly Dictionary<string, Shape> named = new Dictionary<string, Shape>();

    static readonly Dictionary<string, Image> images = new Dictionary<string, Image>();

    static Primitive Add(string kind, Shape shape)
    {
      lock (drawn)
      {
        drawn.Add(shape);
        string name = kind + drawn.Count;
        named[name] = shape;
        return name;
      }
    }

    public static Primitive AddImage(Primitive imageName)
    {
      return Add("Image", new Shape { Image = imageName.ToString() });
    }

    public static Primitive AddText(Primitive text)
    {
      return Add("Text", new Shape { Text = text.ToString(), FontSize = GraphicsWindow.FontSize, Color = GraphicsWindow.BrushColor });
    }

    static void Change(Primitive shapeName, System.Action<Shape> change)
    {
      lock (drawn)
      {
        Shape shape;
        if (named.TryGetValue(shapeName.ToString(), out shape))
        {
          change(shape);
        }
      }
    }

    public static void Move(Primitive shapeName, Primitive x, Primitive y)
    {
      Change(shapeName, shape =>
      {
        shape.X = (float)x.Number;
        shape.Y = (float)y.Number;
      });
    }

    public static void HideShape(Primitive shapeName)
    {
      Change(shapeName, shape => shape.Visible = false);
    }

    public static void ShowShape(Primitive shapeName)
    {
      Change(shapeName, shape => shape.Visible = true);
    }

    internal static void Paint(Graphics graphics)
    {
      lock (drawn)
      {
        foreach (Shape shape in drawn)
        {
          Image image;
          if (!shape.Visible)
          {
            continue;
          }
          if (shape.Image != null)
          {
            if (!images.TryGetValue(shape.Image, out image))
            {
              image = System.IO.File.Exists(shape.Image) ? Image.FromFile(shape.Image) : null;
              images[shape.Image] = image;
            }
            if (image != null)
            {
              graphics.DrawImage(image, shape.X, shape.Y, image.Width, image.Height);
            }
          }
          else
          {
            shape.Font = shape.Font ?? GraphicsWindow.ToFont(shape.FontSize);
            shape.Brush = shape.Brush ?? new SolidBrush(GraphicsWindow.ToColor(shape.Color));
            graphics.DrawString(shape.Text, shape.Font, shape.Brush, shape.X, shape.Y);
          }
        }
      }
    }
  }

  /// <summary>
  /// Buttons in the window. They never take the focus, so keys stay with the window.
  /// </summary>
  public static class Controls
  {
    sealed class UnfocusedButton : Button
    {
      internal UnfocusedButton()
      {
        SetStyle(ControlStyles.Selectable, false);
      }
    }

    internal static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    static SmallBasicCallback buttonClicked;

    public static event SmallBasicCallback ButtonClicked
    {
      add { buttonClicked = value; }
      remove { buttonClicked -= value; }
    }

    public static Primitive LastClickedButton { get; internal set; }

    public static Primitive AddButton(Primitive caption, Primitive left, Primitive top)
    {
      string name = null;
      Window.Run(form =>
      {
        name = "Button" + (buttons.Count + 1);
        var button = new UnfocusedButton { Text = caption.ToString(), Location = new Point((int)left.Number, (int)top.Number) };
        button.Font = GraphicsWindow.ToFont(GraphicsWindow.FontSize);
        button.ForeColor = GraphicsWindow.ToColor(GraphicsWindow.BrushColor);
        button.BackColor = SystemColors.Control;
        button.Click += (sender, e) =>
        {
          LastClickedButton = name;
          buttonClicked?.Invoke();
        };
        buttons[name] = button;
        form.Controls.Add(button);
      });
      return name;
    }

    public static void SetSize(Primitive control, Primitive width, Primitive height)
    {
      Window.Run(form =>
      {
        Button button;
        if (buttons.TryGetValue(control.ToString(), out button))
        {
          button.Size = new Size((int)width.Number, (int)height.Number);
        }
      });
    }
  }

  /// <summary>
  /// The system pointer over the window.
  /// </summary>
  public static class Mouse
  {
    public static void HideCursor()
    {
      Window.Run(form => Cursor.Hide());
    }

    public static void ShowCursor()
    {
      Window.Run(form => Cursor.Show());
    }
  }

  /// <summary>
  /// The window behind GraphicsWindow, made on first use with a UI thread of its own. It repaints
  /// its shapes every 20 ms, double-buffered; closing it ends the program.
  /// </summary>
  internal sealed class Window : Form
  {
    static readonly object gate = new object();

    static Window current;

    Window()
    {
      DoubleBuffered = true;
      KeyPreview = true;
      KeyDown += GraphicsWindow.OnKeyDown;
      MouseDown += GraphicsWindow.OnMouseDown;
      MouseMove += GraphicsWindow.OnMouseMove;
      var timer = new System.Windows.Forms.Timer { Interval = 20 };
      timer.Tick += (sender, e) => Invalidate();
      timer.Start();
    }

    internal static Window Current
    {
      get
      {
        lock (gate)
        {
          if (current == null)
          {
            var ready = new ManualResetEvent(false);
            System.Exception failure = null;
            var thread = new Thread(() =>
            {
              try
              {
                var window = new Window();
                window.CreateHandle();
                current = window;
              }
              catch (System.Exception e)
              {
                failure = e;
              }
              ready.Set();
              if (failure == null)
              {
                Application.Run(current);
                System.Environment.Exit(0);
              }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            if (failure != null)
            {
              throw new System.InvalidOperationException("The graphics window could not be opened.", failure);
            }
          }
          return current;
        }
      }
    }

    /// <summary>
    /// Runs change on the window's thread and waits for it.
    /// </summary>
    internal static void Run(System.Action<Window> change)
    {
      Window window = Current;
      if (window.InvokeRequired)
      {
        window.Invoke((MethodInvoker)(() => change(window)));
      }
      else
      {
        change(window);
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      Shapes.Paint(e.Graphics);
    }
  }
}
