/*
 * Runs a Small Basic arena game: the player moves on a tiled field, shoots one reusable bullet at
 * the mouse, collects diamonds for money and avoids fires and spiders. Main subscribes the key,
 * mouse and button handlers, calls setup once, then calls loop about fps times a second while
 * notend is "true". All state sits in static Primitive fields shared by the frame loop and the
 * event handlers. Spiders, diamonds, fires and hearts are Small Basic arrays keyed from 1, and
 * each entry holds named sub-keys. Waves advance with the number of spiders spawned, and play
 * stops on death, on pause or after 30 bullet kills.
 */
using Microsoft.SmallBasic.Library;
internal sealed class _SmallBasicProgram
{
  /// <summary>
  /// Entry point. The handlers are hooked up before setup builds the scene, and the frame loop
  /// starts only after setup returns.
  /// </summary>
  [System.STAThread]
  internal static void Main()
  {
    Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
    GraphicsWindow.KeyDown += new SmallBasicCallback(keyboardevent);
    GraphicsWindow.MouseDown += new SmallBasicCallback(mouseevent);
    GraphicsWindow.MouseMove += new SmallBasicCallback(movecursor);
    Controls.ButtonClicked += new SmallBasicCallback(whichbtn);
    setup();
    // The condition is constant, so this loop keeps polling; pause, death and victory set notend
    // to "false", which stops frames until Space during a pause sets it back to "true".
    while (true)
    {
      if (!Primitive.ConvertToBoolean((Primitive)"true"))
      {
        break;
      }
      if (Primitive.ConvertToBoolean(notend == (Primitive)"true"))
      {
        // With fps = 50 the delay is 1000 / 50 = 20 ms, so roughly 50 frames a second, plus
        // whatever time loop itself takes.
        Program.Delay((Primitive)1000.0 / fps);
        loop();
      }
    }
    TextWindow.PauseIfVisible();
    Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
  }
  /// <summary>
  /// Holds "true" while frames run; set to "false" by pause, death and victory, and back to "true"
  /// only when a pause ends.
  /// </summary>
  static Primitive notend;

  static Primitive width;

  static Primitive height;

  /// <summary>
  /// Target frame rate, also used to turn seconds into frame counts for spawn timers, bullet
  /// lifetime and banner display time.
  /// </summary>
  static Primitive fps;

  static Primitive moneyperdiamond;

  /// <summary>
  /// Spider table keyed 1 to indexspider - 1; each entry has width, height, x, y, lvl, hp, speedX,
  /// speedY and the shape id under "spider". A removed spider's slot is set to "".
  /// </summary>
  static Primitive spiders;

  /// <summary>
  /// Next spider slot to fill. It only grows, so it counts every spider spawned, killed or not, and
  /// loop picks the wave from it.
  /// </summary>
  static Primitive indexspider;

  static Primitive score;

  static Primitive money;

  /// <summary>
  /// Current wave number, 1 to 3. New spiders take it as their lvl and hp, and it picks the spider
  /// image file.
  /// </summary>
  static Primitive globallvl;

  static Primitive vave2isshowed;

  static Primitive vave3isshowed;

  static Primitive victory;

  static Primitive pausemenu;

  /// <summary>
  /// Table of spawn periods in seconds; randompause holds the one drawn from it for the current
  /// spawn cycle.
  /// </summary>
  static Primitive pauses;

  static Primitive randompause;

  static Primitive directory;

  static Primitive message;

  /// <summary>
  /// Frame counter, raised once per loop call and compared with multiples of randompause * fps and
  /// with messagetimestamp.
  /// </summary>
  static Primitive frames;

  /// <summary>
  /// x and y are a shared cursor that fillworld and loop set before calling creatediamond or
  /// createfire, which read them as the new item's position.
  /// </summary>
  static Primitive x;

  /// <summary>
  /// Margins of the arena inside the window; the bottom one also leaves room for the buttons and
  /// hearts.
  /// </summary>
  static Primitive leftborder;

  static Primitive rightborder;

  static Primitive y;

  static Primitive topborder;

  static Primitive bottomborder;

  static Primitive indexdiamond;

  static Primitive randomdiamondindex;

  /// <summary>
  /// Diamond table keyed from 1 with x, y, width, height, a "collected" flag and the shape id under
  /// "diamond". Slots are only added, never cleared.
  /// </summary>
  static Primitive diamonds;

  static Primitive playerhp;

  static Primitive player;

  static Primitive deadplayerimage;

  static Primitive playerx;

  static Primitive playery;

  static Primitive spiderskilled;

  static Primitive message2;

  static Primitive mousex;

  /// <summary>
  /// Frame number at which the current banner was shown; loop hides messagetext fps frames later.
  /// </summary>
  static Primitive messagetimestamp;

  static Primitive messagetext;

  static Primitive message2text;

  static Primitive lastkey;

  static Primitive playerspdy;

  static Primitive playerspdx;

  static Primitive mousey;

  static Primitive mx;

  static Primitive cursortargetimg;

  static Primitive cursorstandartimg;

  static Primitive cursor;

  /// <summary>
  /// Either "target", when the custom image follows the mouse inside the arena, or "standart", when
  /// the system pointer is shown outside it.
  /// </summary>
  static Primitive cursoractive;

  static Primitive my;

  static Primitive buybulletbtn;

  static Primitive increasebulletspeedbtn;

  static Primitive clickedbtn;

  static Primitive bulletnumber;

  static Primitive bulletspeed;

  static Primitive scoretext;

  static Primitive moneytext;

  static Primitive bullettext;

  static Primitive bulletspeedtext;

  static Primitive xpositionforhpindicators;

  static Primitive playermaxhealth;

  static Primitive hpfullimage;

  static Primitive hpemptyimage;

  /// <summary>
  /// Loop counter shared by every loop in the class; j is the inner counter in fillworld and
  /// checkcollisionspiderdiamond.
  /// </summary>
  static Primitive i;

  /// <summary>
  /// Heart shapes keyed 1 to playermaxhealth; updatehpmenu hides and replaces each one on every
  /// call.
  /// </summary>
  static Primitive hearts;

  static Primitive worldimg;

  static Primitive world;

  static Primitive indexfire;

  /// <summary>
  /// Fire table keyed 1 to indexfire - 1; a slot is set to "" once the player has touched that
  /// fire.
  /// </summary>
  static Primitive fires;

  static Primitive randomindexfordiamond;

  static Primitive j;

  static Primitive fillworldimg;

  static Primitive probability;

  static Primitive randomnum;

  static Primitive fillworldpart;

  static Primitive playerimg;

  static Primitive playerw;

  static Primitive playerh;

  /// <summary>
  /// Shot direction in degrees, 0 pointing right; screen y grows downward, so positive angles aim
  /// below the player.
  /// </summary>
  static Primitive playeraimangle;

  static Primitive bulletx;

  static Primitive bullety;

  static Primitive bulletw;

  static Primitive bulleth;

  static Primitive bullettimeoflife;

  static Primitive bulletspeedx;

  static Primitive bulletspeedy;

  static Primitive bulletimg;

  static Primitive bullet;

  /// <summary>
  /// "true" from a shot until hidebullet; bulletlife counts frames only while it is "true".
  /// </summary>
  static Primitive bulletisflying;

  static Primitive bulletduration;

  static Primitive koeff;

  static Primitive diffx;

  static Primitive diffy;

  static Primitive angle;

  static Primitive spiderimg;

  static Primitive newdamagedimage;

  static Primitive spidernewimg;

  static Primitive fireimg;

  static Primitive fireunfiredimg;

  static Primitive diamondimg;

  /// <summary>
  /// Resets every game field and builds the scene. Order matters: initworld sets the borders that
  /// createenemyspider and showmessage read, and directory must be set before any image path is
  /// built.
  /// </summary>
  internal static void setup()
  {
    notend = (Primitive)"true";
    width = (Primitive)800.0;
    height = (Primitive)680.0;
    fps = (Primitive)50.0;
    moneyperdiamond = (Primitive)10.0;
    spiders = (Primitive)"";
    indexspider = (Primitive)1.0;
    score = (Primitive)0.0;
    money = (Primitive)0.0;
    globallvl = (Primitive)1.0;
    vave2isshowed = (Primitive)"false";
    vave3isshowed = (Primitive)"false";
    victory = (Primitive)"false";
    pausemenu = (Primitive)"false";
    // Spawn periods in seconds; randompause is drawn from this table here and again after each
    // spawn in loop.
    pauses = Primitive.SetArrayValue((Primitive)4.0, pauses, (Primitive)1.0);
    pauses = Primitive.SetArrayValue((Primitive)5.0, pauses, (Primitive)2.0);
    pauses = Primitive.SetArrayValue((Primitive)6.0, pauses, (Primitive)3.0);
    pauses = Primitive.SetArrayValue((Primitive)7.0, pauses, (Primitive)4.0);
    randompause = Primitive.GetArrayValue(pauses, Math.GetRandomNumber((Primitive)4.0));
    // Every image path below is built from this folder, so the objects folder and world.png must
    // sit beside the program.
    directory = Program.Directory;
    GraphicsWindow.Width = width;
    GraphicsWindow.Height = height;
    // The layout uses fixed pixel values for the 800 x 680 window, so resizing is switched off.
    GraphicsWindow.CanResize = (Primitive)"false";
    GraphicsWindow.BackgroundColor = (Primitive)"#472D3C";
    initworld();
    initmenu();
    createplayer();
    createenemyspider();
    updatescoretext();
    updatemoneytext();
    updatespeedbulletstext();
    updatehpmenu();
    showcursor();
    // Wave 1 banner; later banners come from loop as indexspider crosses 10 and 20.
    message = (Primitive)"1 wave!";
    showmessage();
  }

  internal static void loop()
  {
    // Clamping runs first, so the collision tests in this frame see the player already pushed back
    // inside the arena.
    checkplayeredjes();
    checkcollisionplayerdiamond();
    checkcollisionplayerfire();
    movebullet();
    bulletlife();
    movespiders();
    checkedjesspiders();
    checkcollisionbulletspider();
    checkcollisionplayerspider();
    checkcollisionspiderdiamond();
    // All periodic events below are keyed to this count, so a frame during which notend is "false"
    // does not advance them.
    frames += (Primitive)1.0;
    // Spawns a spider every randompause seconds. With fps 50 and randompause 2 that is every 100
    // frames; the new period is checked against the same absolute count, so if 3 is drawn at frame
    // 100, the next spawn lands at frame 150.
    if (Primitive.ConvertToBoolean(Math.Remainder(frames, randompause * fps) == (Primitive)0.0))
    {
      createenemyspider();
      randompause = Primitive.GetArrayValue(pauses, Math.GetRandomNumber((Primitive)4.0));
    }
    // Every second spawn period a new diamond appears at a random spot: x runs from 41 to 40 +
    // (800 - 80 - 40) = 720.
    if (Primitive.ConvertToBoolean(Math.Remainder(frames, randompause * (Primitive)2.0 * fps) == (Primitive)0.0))
    {
      x = leftborder + Math.GetRandomNumber(width - (Primitive)80.0 - rightborder);
      y = topborder + Math.GetRandomNumber(height - (Primitive)80.0 - bottomborder);
      // creatediamond reads x and y set just above and writes slot indexdiamond, so the index is
      // raised after the call.
      creatediamond();
      indexdiamond += (Primitive)1.0;
    }
    if (Primitive.ConvertToBoolean(Math.Remainder(frames, randompause * (Primitive)3.0 * fps) == (Primitive)0.0))
    {
      // Re-enables a random diamond by clearing its collected flag and showing it again; diamond
      // slots are never cleared, so 1..GetItemCount covers them all.
      randomdiamondindex = Math.GetRandomNumber(Array.GetItemCount(diamonds));
      diamonds = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)"false", Primitive.GetArrayValue(diamonds, randomdiamondindex), (Primitive)"collected"), diamonds, randomdiamondindex);
      Shapes.ShowShape(Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, randomdiamondindex), (Primitive)"diamond"));
    }
    // Death: notend stops frames, and the dead image is added as a new shape where the player
    // shape was hidden.
    if (playerhp <= (Primitive)0.0)
    {
      notend = (Primitive)"false";
      Shapes.HideShape(player);
      player = Shapes.AddImage(deadplayerimage);
      Shapes.Move(player, playerx, playery);
      message = (Primitive)"You dead!";
      showmessage();
    }
    // The wave follows spawned spiders: once nine have spawned indexspider is 10 and wave 2
    // begins; at 20 wave 3 begins. The victory test is reached only outside these two ranges.
    if ((indexspider >= (Primitive)10.0) && (indexspider < (Primitive)20.0))
    {
      globallvl = (Primitive)2.0;
      // The flag lets the banner show once even though this branch runs on every frame of wave 2.
      if (Primitive.ConvertToBoolean(vave2isshowed == (Primitive)"false"))
      {
        vave2isshowed = (Primitive)"true";
        message = (Primitive)"2 wave!";
        showmessage();
      }
    }
    else if ((indexspider >= (Primitive)20.0) && (indexspider < (Primitive)30.0))
    {
      globallvl = (Primitive)3.0;
      if (Primitive.ConvertToBoolean(vave3isshowed == (Primitive)"false"))
      {
        vave3isshowed = (Primitive)"true";
        message = (Primitive)"3 wave!";
        showmessage();
      }
    }
    else if (spiderskilled >= (Primitive)30.0)
    {
      victory = (Primitive)"true";
      message = (Primitive)"Victory!";
      // message2 is assigned only here, so the second banner line drawn by showmessage carries the
      // final score.
      message2 = (Primitive)"Your score = " + score;
      showmessage();
      // The empty handler takes the place of the key and mouse handlers, so input stops here.
      GraphicsWindow.KeyDown += new SmallBasicCallback(emptysub);
      GraphicsWindow.MouseDown += new SmallBasicCallback(emptysub);
      notend = (Primitive)"false";
    }
    // Banners hide fps frames, about one second, after showmessage stamped them. Only the last
    // messagetext is tracked, so an older banner replaced within that time stays on screen.
    if (frames >= messagetimestamp + fps)
    {
      Shapes.HideShape(messagetext);
    }
  }

  /// <summary>
  /// Draws message as a green text shape about the arena centre: x = 800 / 2 - 60 = 340 and y =
  /// (680 - 120) / 2 = 280. Callers set message first; each call adds a new shape and stamps the
  /// frame so loop can hide it.
  /// </summary>
  internal static void showmessage()
  {
    GraphicsWindow.BrushColor = (Primitive)"#A4EF06";
    GraphicsWindow.FontSize = (Primitive)"30";
    messagetext = Shapes.AddText(message);
    Shapes.Move(messagetext, width / (Primitive)2.0 - (Primitive)60.0, (height - bottomborder) / (Primitive)2.0);
    // The second line sits 40 px further left and 30 px lower, at x = 300 and y = 310.
    if (Primitive.ConvertToBoolean(message2 != (Primitive)""))
    {
      message2text = Shapes.AddText(message2);
      Shapes.Move(message2text, width / (Primitive)2.0 - (Primitive)60.0 - (Primitive)40.0, (height - bottomborder) / (Primitive)2.0 + (Primitive)30.0);
    }
    messagetimestamp = frames;
  }

  /// <summary>
  /// W, A, S and D move the player one 20 px step per key event and only while notend is "true", so
  /// they are ignored during pause, after death and after victory. No bounds are checked here;
  /// checkplayeredjes pushes the player back on the next frame.
  /// </summary>
  internal static void keyboardevent()
  {
    lastkey = GraphicsWindow.LastKey;
    if (Primitive.ConvertToBoolean(Primitive.op_And(lastkey == (Primitive)"W", notend == (Primitive)"true")))
    {
      playery -= playerspdy;
      moveplayer();
    }
    else if (Primitive.ConvertToBoolean(Primitive.op_And(lastkey == (Primitive)"S", notend == (Primitive)"true")))
    {
      playery += playerspdy;
      moveplayer();
    }
    else if (Primitive.ConvertToBoolean(Primitive.op_And(lastkey == (Primitive)"A", notend == (Primitive)"true")))
    {
      playerx -= playerspdx;
      moveplayer();
    }
    else if (Primitive.ConvertToBoolean(Primitive.op_And(lastkey == (Primitive)"D", notend == (Primitive)"true")))
    {
      playerx += playerspdx;
      moveplayer();
    }
    else if (Primitive.ConvertToBoolean(Primitive.op_And(Primitive.op_And(lastkey == (Primitive)"Space", pausemenu == (Primitive)"false"), notend == (Primitive)"true")))
    {
      pausemenu = (Primitive)"true";
      notend = (Primitive)"false";
      GraphicsWindow.BrushColor = (Primitive)"#CFC6B8";
      GraphicsWindow.FontSize = (Primitive)"30";
      // The pause label is kept in message2text, and the resume branch hides it through that
      // field.
      message2text = Shapes.AddText((Primitive)"[pause]");
      Shapes.Move(message2text, width / (Primitive)2.0 - (Primitive)60.0, (height - bottomborder) / (Primitive)2.0);
    }
    else if (Primitive.ConvertToBoolean(Primitive.op_And(lastkey == (Primitive)"Space", pausemenu == (Primitive)"true")))
    {
      pausemenu = (Primitive)"false";
      notend = (Primitive)"true";
      Shapes.HideShape(message2text);
    }
  }

  /// <summary>
  /// Handler with no body, attached to the key and mouse events on victory.
  /// </summary>
  internal static void emptysub()
  {
  }

  /// <summary>
  /// Fires on any mouse button press. notend is not checked here, so a click during pause or after
  /// the end still reaches performattack.
  /// </summary>
  internal static void mouseevent()
  {
    mousex = GraphicsWindow.MouseX;
    mousey = GraphicsWindow.MouseY;
    performattack();
  }

  /// <summary>
  /// The custom cursor is an image shape moved by movecursor; the system pointer is hidden while it
  /// is in use.
  /// </summary>
  internal static void showcursor()
  {
    cursortargetimg = directory + (Primitive)"/objects/cursor-target.png";
    cursorstandartimg = directory + (Primitive)"/objects/cursor-standart.png";
    cursor = Shapes.AddImage(cursortargetimg);
    cursoractive = (Primitive)"target";
    Mouse.HideCursor();
  }

  /// <summary>
  /// Switches between the target image inside the arena (40 to 760 across, 40 to 560 down) and the
  /// system pointer outside it. Each return into the arena adds a new cursor shape and hides the
  /// old one.
  /// </summary>
  internal static void movecursor()
  {
    mx = GraphicsWindow.MouseX;
    my = GraphicsWindow.MouseY;
    if ((((mx >= leftborder) && (mx <= width - rightborder)) && (my >= topborder)) && (my <= height - bottomborder) && Primitive.ConvertToBoolean(cursoractive == (Primitive)"standart"))
    {
      Shapes.HideShape(cursor);
      Mouse.HideCursor();
      cursoractive = (Primitive)"target";
      cursor = Shapes.AddImage(cursortargetimg);
    }
    if (Primitive.ConvertToBoolean(cursoractive == (Primitive)"target"))
    {
      if ((((mx < leftborder) || (mx > width - rightborder)) || (my < topborder)) || (my > height - bottomborder))
      {
        Shapes.HideShape(cursor);
        Mouse.ShowCursor();
        cursoractive = (Primitive)"standart";
      }
    }
    // Runs in both modes, so the hidden shape keeps following the pointer; the image is drawn 20
    // px up and left of the pointer.
    Shapes.Move(cursor, mx - (Primitive)20.0, my - (Primitive)20.0);
  }

  /// <summary>
  /// Two shop buttons below the arena at y = 620, under the arena's bottom edge at 560. The prices
  /// in their labels match the checks in whichbtn.
  /// </summary>
  internal static void initmenu()
  {
    GraphicsWindow.BrushColor = (Primitive)"Black";
    GraphicsWindow.PenColor = (Primitive)"Green";
    GraphicsWindow.FontSize = (Primitive)16.0;
    buybulletbtn = Controls.AddButton((Primitive)"Buy bullet (-3)", (Primitive)20.0, (Primitive)620.0);
    Controls.SetSize(buybulletbtn, (Primitive)240.0, (Primitive)40.0);
    increasebulletspeedbtn = Controls.AddButton((Primitive)"Bullet speed (-20)", (Primitive)280.0, (Primitive)620.0);
    Controls.SetSize(increasebulletspeedbtn, (Primitive)240.0, (Primitive)40.0);
  }

  /// <summary>
  /// A purchase needs enough money; with less, the click does nothing. Bullet speed is read only
  /// when a shot is fired, so an upgrade applies from the next shot.
  /// </summary>
  internal static void whichbtn()
  {
    clickedbtn = Controls.LastClickedButton;
    if (Primitive.ConvertToBoolean(clickedbtn == buybulletbtn))
    {
      if (money >= (Primitive)3.0)
      {
        money -= (Primitive)3.0;
        updatemoneytext();
        bulletnumber += (Primitive)1.0;
        updatebulletstext();
      }
    }
    else if (Primitive.ConvertToBoolean(clickedbtn == increasebulletspeedbtn))
    {
      if (money >= (Primitive)20.0)
      {
        money -= (Primitive)20.0;
        updatemoneytext();
        // The speed upgrade also adds 2 to the score.
        score += (Primitive)2.0;
        updatescoretext();
        bulletspeed += (Primitive)1.0;
        updatespeedbulletstext();
      }
    }
  }

  /// <summary>
  /// Each HUD text update hides the previous text shape and adds a new one, since a text shape's
  /// content is not changed in place. The four texts sit along the top at x = 10, 120, 230 and 440.
  /// </summary>
  internal static void updatescoretext()
  {
    Shapes.HideShape(scoretext);
    GraphicsWindow.FontSize = (Primitive)20.0;
    GraphicsWindow.BrushColor = (Primitive)"White";
    scoretext = Shapes.AddText((Primitive)"Score: " + score);
    Shapes.Move(scoretext, (Primitive)10.0, (Primitive)5.0);
    Shapes.ShowShape(scoretext);
  }

  /// <summary>
  /// Money text, refreshed after each purchase, kill and diamond pickup.
  /// </summary>
  internal static void updatemoneytext()
  {
    Shapes.HideShape(moneytext);
    GraphicsWindow.FontSize = (Primitive)20.0;
    GraphicsWindow.BrushColor = (Primitive)"White";
    moneytext = Shapes.AddText((Primitive)"$: " + money);
    Shapes.Move(moneytext, (Primitive)120.0, (Primitive)5.0);
    Shapes.ShowShape(moneytext);
  }

  /// <summary>
  /// Bullet count text, refreshed after each shot and each purchase.
  /// </summary>
  internal static void updatebulletstext()
  {
    Shapes.HideShape(bullettext);
    GraphicsWindow.FontSize = (Primitive)20.0;
    GraphicsWindow.BrushColor = (Primitive)"White";
    bullettext = Shapes.AddText((Primitive)"Bullets: " + bulletnumber);
    Shapes.Move(bullettext, (Primitive)230.0, (Primitive)5.0);
    Shapes.ShowShape(bullettext);
  }

  /// <summary>
  /// Bullet speed text; setup calls it after createplayer so bulletspeed already holds its start
  /// value.
  /// </summary>
  internal static void updatespeedbulletstext()
  {
    Shapes.HideShape(bulletspeedtext);
    GraphicsWindow.FontSize = (Primitive)20.0;
    GraphicsWindow.BrushColor = (Primitive)"White";
    bulletspeedtext = Shapes.AddText((Primitive)"Bullet Speed: " + bulletspeed);
    Shapes.Move(bulletspeedtext, (Primitive)440.0, (Primitive)5.0);
    Shapes.ShowShape(bulletspeedtext);
  }

  /// <summary>
  /// Rebuilds one heart per point of maximum health, filled for each point the player still has.
  /// Called after every hit and once from setup.
  /// </summary>
  internal static void updatehpmenu()
  {
    // Right-aligns the row: with 3 hearts, 800 - 40 - 120 - 20 = 620, so the 40 px hearts sit at
    // 620, 670 and 720 and the last ends at 760, the arena's right edge.
    xpositionforhpindicators = width - (Primitive)40.0 - (playermaxhealth * (Primitive)40.0) - ((playermaxhealth - (Primitive)1.0) * (Primitive)10.0);
    hpfullimage = directory + (Primitive)"/objects/player-hp-full.png";
    hpemptyimage = directory + (Primitive)"/objects/player-hp-empty.png";
    i = (Primitive)1.0;
    while (true)
    {
      if (!(i <= playermaxhealth))
      {
        break;
      }
      // Hides the heart shape that slot i held before it is replaced.
      Shapes.HideShape(Primitive.GetArrayValue(hearts, i));
      // Heart i is full when playerhp is at least i: with 1 hp left, heart 1 is full and hearts 2
      // and 3 are empty.
      if (playerhp >= i)
      {
        hearts = Primitive.SetArrayValue(Shapes.AddImage(hpfullimage), hearts, i);
        Shapes.Move(Primitive.GetArrayValue(hearts, i), xpositionforhpindicators, height - (Primitive)60.0);
      }
      else
      {
        hearts = Primitive.SetArrayValue(Shapes.AddImage(hpemptyimage), hearts, i);
        Shapes.Move(Primitive.GetArrayValue(hearts, i), xpositionforhpindicators, height - (Primitive)60.0);
      }
      xpositionforhpindicators += (Primitive)50.0;
      i += (Primitive)1.0;
    }
  }

  /// <summary>
  /// The borders set here are read by spawning, clamping, bouncing and the cursor, so this runs
  /// before any of them.
  /// </summary>
  internal static void initworld()
  {
    topborder = (Primitive)40.0;
    leftborder = (Primitive)40.0;
    rightborder = (Primitive)40.0;
    bottomborder = (Primitive)120.0;
    worldimg = directory + (Primitive)"/world.png";
    // The background is added before fillworld so the tiles are drawn on top of it.
    world = Shapes.AddImage(worldimg);
    fillworld();
  }

  /// <summary>
  /// Lays a 13 x 18 grid of 40 px tiles from (40, 40), which covers x 40 to 760 and y 40 to 560,
  /// the whole arena. Each row gets one diamond in a random column; the remaining cells get a fire
  /// 5% of the time and otherwise a random plain tile.
  /// </summary>
  internal static void fillworld()
  {
    indexfire = (Primitive)1.0;
    indexdiamond = (Primitive)1.0;
    fires = (Primitive)"";
    diamonds = (Primitive)"";
    x = (Primitive)40.0;
    y = (Primitive)40.0;
    i = (Primitive)1.0;
    while (true)
    {
      if (!(i <= (Primitive)13.0))
      {
        break;
      }
      // Column 1 to 18 that holds this row's diamond.
      randomindexfordiamond = Math.GetRandomNumber((Primitive)18.0);
      j = (Primitive)1.0;
      while (true)
      {
        if (!(j <= (Primitive)18.0))
        {
          break;
        }
        if (Primitive.ConvertToBoolean(j == randomindexfordiamond))
        {
          fillworldimg = directory + (Primitive)"/objects/w10.png";
          creatediamond();
          indexdiamond += (Primitive)1.0;
        }
        // The player's start cell (row 1, column 1), the bottom-right cell and the diamond's cell
        // get no tile and no fire.
        if (Primitive.ConvertToBoolean(Primitive.op_And(i == (Primitive)13.0, j == (Primitive)18.0)))
        {
        }
        else if (Primitive.ConvertToBoolean(Primitive.op_And(i == (Primitive)1.0, j == (Primitive)1.0)))
        {
        }
        else if (Primitive.ConvertToBoolean(j == randomindexfordiamond))
        {
        }
        else
        {
          // A value of 1 to 100 means the 5 or lower case comes up about 5% of the time.
          probability = Math.GetRandomNumber((Primitive)100.0);
          if (probability <= (Primitive)5.0)
          {
            fillworldimg = directory + (Primitive)"/objects/w11.png";
            createfire();
            indexfire += (Primitive)1.0;
          }
          else
          {
            randomnum = Math.GetRandomNumber((Primitive)9.0);
            // Plain tiles are picked from the numbered images w1 to w9.
            fillworldimg = directory + (Primitive)"/objects/w" + randomnum + (Primitive)".png";
            fillworldpart = Shapes.AddImage(fillworldimg);
            Shapes.Move(fillworldpart, x, y);
          }
        }
        // x and y advance one cell at a time so that creatediamond and createfire, which read
        // them, place items on the cell being filled.
        x += (Primitive)40.0;
        j += (Primitive)1.0;
      }
      x = (Primitive)40.0;
      y += (Primitive)40.0;
      i += (Primitive)1.0;
    }
  }

  /// <summary>
  /// Sets up the player at the top-left arena corner with 3 hp, 3 bullets and 20 px steps, then
  /// builds the single bullet shape. updatebulletstext runs after bulletnumber is set so the HUD
  /// shows 3.
  /// </summary>
  internal static void createplayer()
  {
    playermaxhealth = (Primitive)3.0;
    deadplayerimage = directory + (Primitive)"/objects/player-dead.png";
    playerimg = directory + (Primitive)"/objects/player.png";
    playerw = (Primitive)40.0;
    playerh = (Primitive)40.0;
    playerx = (Primitive)40.0;
    playery = (Primitive)40.0;
    playerhp = playermaxhealth;
    playeraimangle = (Primitive)0.0;
    playerspdy = (Primitive)20.0;
    playerspdx = (Primitive)20.0;
    bulletnumber = (Primitive)3.0;
    player = Shapes.AddImage(playerimg);
    Shapes.Move(player, playerx, playery);
    createbullet();
    updatebulletstext();
  }

  internal static void moveplayer()
  {
    Shapes.Move(player, playerx, playery);
  }

  /// <summary>
  /// Pushes the player back by one step on each axis that is out of range. The right limit is 800 -
  /// 40 - 40 = 720 and the bottom limit is 680 - 40 - 120 = 520, so a key press to 740 is returned
  /// to 720 on the next frame.
  /// </summary>
  internal static void checkplayeredjes()
  {
    if (playerx > width - playerw - rightborder)
    {
      playerx -= playerspdx;
      moveplayer();
    }
    else if (playerx < leftborder)
    {
      playerx += playerspdx;
      moveplayer();
    }
    if (playery > height - playerh - bottomborder)
    {
      playery -= playerspdy;
      moveplayer();
    }
    else if (playery < topborder)
    {
      playery += playerspdy;
      moveplayer();
    }
  }

  /// <summary>
  /// Only one bullet shape exists for the whole game; each shot reuses it. Its start point is the
  /// player's centre minus half its 10 px size: 40 + 20 - 5 = 55.
  /// </summary>
  internal static void createbullet()
  {
    bulletx = playerx + playerw / (Primitive)2.0 - (Primitive)5.0;
    bullety = playery + playerh / (Primitive)2.0 - (Primitive)5.0;
    bulletw = (Primitive)10.0;
    bulleth = (Primitive)10.0;
    bullettimeoflife = (Primitive)2.0;
    bulletspeedx = (Primitive)0.0;
    bulletspeedy = (Primitive)0.0;
    // bulletspeed is set only here, so purchases raise it from 3 for the rest of the game.
    bulletspeed = (Primitive)3.0;
    bulletimg = directory + (Primitive)"/objects/bullet.png";
    bullet = Shapes.AddImage(bulletimg);
    hidebullet();
  }

  /// <summary>
  /// Fires toward the last click from the player's centre, where the bullet starts.
  /// </summary>
  internal static void performattack()
  {
    // Firing needs at least one bullet; with none, the click is ignored.
    if (bulletnumber >= (Primitive)1.0)
    {
      bulletnumber -= (Primitive)1.0;
      bulletisflying = (Primitive)"true";
      // Each shot restarts the same bullet at the player's centre, so a second click while it is
      // flying redirects it.
      bulletx = playerx + playerw / (Primitive)2.0 - (Primitive)5.0;
      bullety = playery + playerh / (Primitive)2.0 - (Primitive)5.0;
      bulletduration = (Primitive)0.0;
      Shapes.Move(bullet, bulletx, bullety);
      // koeff converts radians to degrees.
      koeff = (Primitive)180.0 / Math.Pi;
      // Offsets from the player's centre to the click.
      diffx = mousex - playerx - playerw / (Primitive)2.0;
      diffy = mousey - playery - playerh / (Primitive)2.0;
      // Picks the quadrant for the arctangent; straight above or below is -90 or 90. A click on the
      // centre itself keeps the previous playeraimangle.
      if (diffx > (Primitive)0.0)
      {
        // Worked case: player at (40, 40), centre (60, 60), click at (160, 160) gives diffx =
        // diffy = 100, ArcTan(1) = 45 degrees. A click at (-40, 160) gives diffx = -100, diffy =
        // 100, so -45 + 180 = 135 degrees.
        playeraimangle = Math.ArcTan(diffy / diffx) * koeff;
      }
      else if ((diffx < (Primitive)0.0) && (diffy >= (Primitive)0.0))
      {
        playeraimangle = Math.ArcTan(diffy / diffx) * koeff + (Primitive)180.0;
      }
      else if ((diffx < (Primitive)0.0) && (diffy < (Primitive)0.0))
      {
        playeraimangle = Math.ArcTan(diffy / diffx) * koeff - (Primitive)180.0;
      }
      else if (Primitive.ConvertToBoolean(diffy != (Primitive)0.0))
      {
        playeraimangle = (Primitive)90.0 * diffy / Math.Abs(diffy);
      }
      angle = playeraimangle;
      // At 45 degrees and speed 3, both components are about 2.12 px per frame; positive y moves
      // the bullet down the screen.
      bulletspeedx = Math.Cos(angle / (Primitive)180.0 * Math.Pi) * bulletspeed;
      bulletspeedy = Math.Sin(angle / (Primitive)180.0 * Math.Pi) * bulletspeed;
      Shapes.ShowShape(bullet);
      updatebulletstext();
    }
  }

  /// <summary>
  /// Runs every frame; after hidebullet both speeds are 0, so the parked bullet stays where it is.
  /// </summary>
  internal static void movebullet()
  {
    bulletx += bulletspeedx;
    bullety += bulletspeedy;
    Shapes.Move(bullet, bulletx, bullety);
  }

  /// <summary>
  /// The bullet is removed when it leaves the arena or after bullettimeoflife seconds; 2 * 50 = 100
  /// frames.
  /// </summary>
  internal static void bulletlife()
  {
    if (Primitive.ConvertToBoolean(bulletisflying == (Primitive)"true"))
    {
      bulletduration += (Primitive)1.0;
      // The right limit is 800 - 10 - 40 = 750 and the bottom limit is 680 - 10 - 120 = 550.
      if ((((bulletx > width - bulletw - rightborder) || (bulletx < leftborder)) || (bullety > height - bulleth - bottomborder)) || (bullety < topborder))
      {
        hidebullet();
      }
      if (bulletduration > bullettimeoflife * fps)
      {
        hidebullet();
      }
    }
  }

  /// <summary>
  /// Parks the bullet at (0, 0), inside the 40 px border and away from the arena, and clears its
  /// speed and flying flag.
  /// </summary>
  internal static void hidebullet()
  {
    Shapes.HideShape(bullet);
    bulletspeedx = (Primitive)0.0;
    bulletspeedy = (Primitive)0.0;
    bulletisflying = (Primitive)"false";
    bulletx = (Primitive)0.0;
    bullety = (Primitive)0.0;
    Shapes.Move(bullet, bulletx, bullety);
  }

  /// <summary>
  /// Fills slot indexspider with a 40 x 40 spider whose image, level and hp follow the current
  /// wave, then advances the index.
  /// </summary>
  internal static void createenemyspider()
  {
    spiderimg = directory + (Primitive)"/objects/enemy-spider-" + globallvl + (Primitive)".png";
    spiders = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)40.0, Primitive.GetArrayValue(spiders, indexspider), (Primitive)"width"), spiders, indexspider);
    spiders = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)40.0, Primitive.GetArrayValue(spiders, indexspider), (Primitive)"height"), spiders, indexspider);
    // x is drawn from 41 to 40 + (800 - 40 - 80) = 720 and y from 41 to 40 + (680 - 120 - 80) =
    // 520.
    spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(leftborder + Math.GetRandomNumber(width - rightborder - (Primitive)80.0), Primitive.GetArrayValue(spiders, indexspider), (Primitive)"x"), spiders, indexspider);
    spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(topborder + Math.GetRandomNumber(height - bottomborder - (Primitive)80.0), Primitive.GetArrayValue(spiders, indexspider), (Primitive)"y"), spiders, indexspider);
    // Rerolls the position while it is within 100 px of the player on both axes, so a spider does
    // not appear on top of the player.
    while (true)
    {
      if (!((Math.Abs(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, indexspider), (Primitive)"x") - playerx) < (Primitive)100.0) && (Math.Abs(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, indexspider), (Primitive)"y") - playery) < (Primitive)100.0)))
      {
        break;
      }
      spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(leftborder + Math.GetRandomNumber(width - rightborder - (Primitive)80.0), Primitive.GetArrayValue(spiders, indexspider), (Primitive)"x"), spiders, indexspider);
      spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(topborder + Math.GetRandomNumber(height - bottomborder - (Primitive)80.0), Primitive.GetArrayValue(spiders, indexspider), (Primitive)"y"), spiders, indexspider);
    }
    spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(globallvl, Primitive.GetArrayValue(spiders, indexspider), (Primitive)"lvl"), spiders, indexspider);
    spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(globallvl, Primitive.GetArrayValue(spiders, indexspider), (Primitive)"hp"), spiders, indexspider);
    // Each speed is (lvl + 1) minus a number from 1 to 2 * (lvl + 1); at lvl 1 that is 2 - (1..4),
    // one of 1, 0, -1 or -2.
    spiders = Primitive.SetArrayValue(Primitive.SetArrayValue((globallvl + (Primitive)1.0) - Math.GetRandomNumber((globallvl + (Primitive)1.0) * (Primitive)2.0), Primitive.GetArrayValue(spiders, indexspider), (Primitive)"speedX"), spiders, indexspider);
    spiders = Primitive.SetArrayValue(Primitive.SetArrayValue((globallvl + (Primitive)1.0) - Math.GetRandomNumber((globallvl + (Primitive)1.0) * (Primitive)2.0), Primitive.GetArrayValue(spiders, indexspider), (Primitive)"speedY"), spiders, indexspider);
    // A zero component would leave the spider moving in a straight line along one axis, so both
    // components are redrawn from 2 - (1..4) until neither is 0.
    while (true)
    {
      if (!Primitive.ConvertToBoolean(Primitive.op_Or(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, indexspider), (Primitive)"speedX") == (Primitive)0.0, Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, indexspider), (Primitive)"speedY") == (Primitive)0.0)))
      {
        break;
      }
      spiders = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)2.0 - Math.GetRandomNumber((Primitive)4.0), Primitive.GetArrayValue(spiders, indexspider), (Primitive)"speedX"), spiders, indexspider);
      spiders = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)2.0 - Math.GetRandomNumber((Primitive)4.0), Primitive.GetArrayValue(spiders, indexspider), (Primitive)"speedY"), spiders, indexspider);
    }
    // The shape id is stored in the slot so movespiders, bouncing and hits can reach it.
    spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Shapes.AddImage(spiderimg), Primitive.GetArrayValue(spiders, indexspider), (Primitive)"spider"), spiders, indexspider);
    Shapes.Move(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, indexspider), (Primitive)"spider"), Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, indexspider), (Primitive)"x"), Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, indexspider), (Primitive)"y"));
    indexspider += (Primitive)1.0;
  }

  /// <summary>
  /// Loops run over every slot up to indexspider; a cleared slot has no shape and no size, so it is
  /// moved and tested to no effect.
  /// </summary>
  internal static void movespiders()
  {
    i = (Primitive)1.0;
    while (true)
    {
      if (!(i < indexspider))
      {
        break;
      }
      spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"x") + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedX"), Primitive.GetArrayValue(spiders, i), (Primitive)"x"), spiders, i);
      spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"y") + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedY"), Primitive.GetArrayValue(spiders, i), (Primitive)"y"), spiders, i);
      Shapes.Move(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"spider"), Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"x"), Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"y"));
      i += (Primitive)1.0;
    }
  }

  /// <summary>
  /// Reverses a spider's horizontal or vertical speed once it is past an edge: the right limit is
  /// 800 - 40 - 40 = 720 and the bottom one 680 - 40 - 120 = 520. The next move then carries it
  /// back inward.
  /// </summary>
  internal static void checkedjesspiders()
  {
    i = (Primitive)1.0;
    while (true)
    {
      if (!(i < indexspider))
      {
        break;
      }
      if ((Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"x") > width - Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"width") - rightborder) || (Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"x") < leftborder))
      {
        spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedX") * -(Primitive)1.0, Primitive.GetArrayValue(spiders, i), (Primitive)"speedX"), spiders, i);
      }
      if ((Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"y") > height - Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"height") - bottomborder) || (Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"y") < topborder))
      {
        spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedY") * -(Primitive)1.0, Primitive.GetArrayValue(spiders, i), (Primitive)"speedY"), spiders, i);
      }
      i += (Primitive)1.0;
    }
  }

  /// <summary>
  /// Tests the bullet's box against each spider's box. A hit always calls hidebullet, and what it
  /// does to the spider depends on lvl and hp. Killing a spider empties its slot and adds to
  /// spiderskilled; a wounded spider gets a damaged image and slows down.
  /// </summary>
  internal static void checkcollisionbulletspider()
  {
    i = (Primitive)1.0;
    while (true)
    {
      if (!(i < indexspider))
      {
        break;
      }
      // Boxes overlap when each one starts before the other ends on both axes.
      if (((((bulletx < Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"x") + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"width")) && (bulletx + bulletw > Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"x"))) && (bullety < Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"y") + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"height"))) && (bullety + bulleth > Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"y"))))
      {
        // Level 1 dies on one hit: +1 score and 1 * 2 = 2 money.
        if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"lvl") == (Primitive)1.0))
        {
          hidebullet();
          score += (Primitive)1.0;
          updatescoretext();
          money += Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"lvl") * (Primitive)2.0;
          updatemoneytext();
          Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"spider"));
          spiders = Primitive.SetArrayValue((Primitive)"", spiders, i);
          spiderskilled += (Primitive)1.0;
        }
        else if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"lvl") == (Primitive)2.0))
        {
          // A level 2 spider at hp 2 drops to hp 1 and slows to 60%; for example speedX 3 becomes
          // 1.8. The new image name combines hp and lvl, for example enemy-spider-damaged-1-2.png.
          if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"hp") == (Primitive)2.0))
          {
            hidebullet();
            spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"hp") - (Primitive)1.0, Primitive.GetArrayValue(spiders, i), (Primitive)"hp"), spiders, i);
            spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedX") * (Primitive)0.6, Primitive.GetArrayValue(spiders, i), (Primitive)"speedX"), spiders, i);
            spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedY") * (Primitive)0.6, Primitive.GetArrayValue(spiders, i), (Primitive)"speedY"), spiders, i);
            newdamagedimage = directory + (Primitive)"/objects/enemy-spider-damaged-" + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"hp") + (Primitive)"-" + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"lvl") + (Primitive)".png";
            Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"spider"));
            // The new damaged shape is not moved here; movespiders places it at the spider's
            // position on the next frame.
            spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Shapes.AddImage(newdamagedimage), Primitive.GetArrayValue(spiders, i), (Primitive)"spider"), spiders, i);
          }
          else
          {
            // Second hit on a level 2 spider: +2 score and 2 * 2 = 4 money.
            hidebullet();
            score += (Primitive)2.0;
            updatescoretext();
            money += Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"lvl") * (Primitive)2.0;
            updatemoneytext();
            Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"spider"));
            spiders = Primitive.SetArrayValue((Primitive)"", spiders, i);
            spiderskilled += (Primitive)1.0;
          }
        }
        else if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"hp") == (Primitive)3.0))
        {
          hidebullet();
          spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"hp") - (Primitive)1.0, Primitive.GetArrayValue(spiders, i), (Primitive)"hp"), spiders, i);
          spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedX") * (Primitive)0.7, Primitive.GetArrayValue(spiders, i), (Primitive)"speedX"), spiders, i);
          spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedY") * (Primitive)0.7, Primitive.GetArrayValue(spiders, i), (Primitive)"speedY"), spiders, i);
          newdamagedimage = directory + (Primitive)"/objects/enemy-spider-damaged-" + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"hp") + (Primitive)"-" + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"lvl") + (Primitive)".png";
          Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"spider"));
          spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Shapes.AddImage(newdamagedimage), Primitive.GetArrayValue(spiders, i), (Primitive)"spider"), spiders, i);
        }
        else if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"hp") == (Primitive)2.0))
        {
          hidebullet();
          spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"hp") - (Primitive)1.0, Primitive.GetArrayValue(spiders, i), (Primitive)"hp"), spiders, i);
          spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedX") * (Primitive)0.7, Primitive.GetArrayValue(spiders, i), (Primitive)"speedX"), spiders, i);
          spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedY") * (Primitive)0.7, Primitive.GetArrayValue(spiders, i), (Primitive)"speedY"), spiders, i);
          newdamagedimage = directory + (Primitive)"/objects/enemy-spider-damaged-" + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"hp") + (Primitive)"-" + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"lvl") + (Primitive)".png";
          Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"spider"));
          spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Shapes.AddImage(newdamagedimage), Primitive.GetArrayValue(spiders, i), (Primitive)"spider"), spiders, i);
        }
        else
        {
          // Kill at any other hp: +3 score and lvl * 2 money, 6 for a level 3 spider.
          hidebullet();
          score += (Primitive)3.0;
          updatescoretext();
          money += Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"lvl") * (Primitive)2.0;
          updatemoneytext();
          Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"spider"));
          spiders = Primitive.SetArrayValue((Primitive)"", spiders, i);
          spiderskilled += (Primitive)1.0;
        }
      }
      i += (Primitive)1.0;
    }
  }

  /// <summary>
  /// Touching a spider removes it and costs one hp without score, money or a kill count;
  /// updatehpmenu redraws the hearts at once.
  /// </summary>
  internal static void checkcollisionplayerspider()
  {
    i = (Primitive)1.0;
    while (true)
    {
      if (!(i < indexspider))
      {
        break;
      }
      if ((((playerx < Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"x") + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"width")) && (playerx + playerw > Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"x"))) && (playery < Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"y") + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"height"))) && (playery + playerh > Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"y")))
      {
        Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"spider"));
        spiders = Primitive.SetArrayValue((Primitive)"", spiders, i);
        playerhp -= (Primitive)1.0;
        updatehpmenu();
      }
      i += (Primitive)1.0;
    }
  }

  /// <summary>
  /// A spider that overlaps an uncollected diamond takes it: the diamond is hidden and flagged
  /// collected. If the spider is below level 3, it also gains one lvl and one hp and speeds up by
  /// 30%.
  /// </summary>
  internal static void checkcollisionspiderdiamond()
  {
    i = (Primitive)1.0;
    while (true)
    {
      if (!(i < indexspider))
      {
        break;
      }
      j = (Primitive)1.0;
      while (true)
      {
        if (!(j <= Array.GetItemCount(diamonds)))
        {
          break;
        }
        if ((((Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"x") < Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, j), (Primitive)"x") + Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, j), (Primitive)"width")) && (Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"x") + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"width") > Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, j), (Primitive)"x"))) && (Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"y") < Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, j), (Primitive)"y") + Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, j), (Primitive)"height"))) && (Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"y") + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"height") > Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, j), (Primitive)"y")))
        {
          if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, j), (Primitive)"collected") == (Primitive)"false"))
          {
            Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, j), (Primitive)"diamond"));
            diamonds = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)"true", Primitive.GetArrayValue(diamonds, j), (Primitive)"collected"), diamonds, j);
            // Level 3 spiders still consume the diamond but do not grow further.
            if (Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"lvl") < (Primitive)3.0)
            {
              spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"lvl") + (Primitive)1.0, Primitive.GetArrayValue(spiders, i), (Primitive)"lvl"), spiders, i);
              spidernewimg = directory + (Primitive)"/objects/enemy-spider-" + Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"lvl") + (Primitive)".png";
              spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"hp") + (Primitive)1.0, Primitive.GetArrayValue(spiders, i), (Primitive)"hp"), spiders, i);
              spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedX") * (Primitive)1.3, Primitive.GetArrayValue(spiders, i), (Primitive)"speedX"), spiders, i);
              spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"speedY") * (Primitive)1.3, Primitive.GetArrayValue(spiders, i), (Primitive)"speedY"), spiders, i);
              Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(spiders, i), (Primitive)"spider"));
              // As with the damaged images, the new shape is positioned by movespiders on the next
              // frame.
              spiders = Primitive.SetArrayValue(Primitive.SetArrayValue(Shapes.AddImage(spidernewimg), Primitive.GetArrayValue(spiders, i), (Primitive)"spider"), spiders, i);
            }
          }
        }
        j += (Primitive)1.0;
      }
      i += (Primitive)1.0;
    }
  }

  /// <summary>
  /// Stores a 40 x 40 fire at the cell fillworld is filling, using the shared x and y; fillworld
  /// raises indexfire afterwards.
  /// </summary>
  internal static void createfire()
  {
    fires = Primitive.SetArrayValue(Primitive.SetArrayValue(x, Primitive.GetArrayValue(fires, indexfire), (Primitive)"x"), fires, indexfire);
    fires = Primitive.SetArrayValue(Primitive.SetArrayValue(y, Primitive.GetArrayValue(fires, indexfire), (Primitive)"y"), fires, indexfire);
    fires = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)40.0, Primitive.GetArrayValue(fires, indexfire), (Primitive)"width"), fires, indexfire);
    fires = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)40.0, Primitive.GetArrayValue(fires, indexfire), (Primitive)"height"), fires, indexfire);
    fireimg = directory + (Primitive)"/objects/w11.png";
    // The path of the burnt-out image is kept for checkcollisionplayerfire.
    fireunfiredimg = directory + (Primitive)"/objects/fire-unfire.png";
    fires = Primitive.SetArrayValue(Primitive.SetArrayValue(Shapes.AddImage(fireimg), Primitive.GetArrayValue(fires, indexfire), (Primitive)"fire"), fires, indexfire);
    Shapes.Move(Primitive.GetArrayValue(Primitive.GetArrayValue(fires, indexfire), (Primitive)"fire"), Primitive.GetArrayValue(Primitive.GetArrayValue(fires, indexfire), (Primitive)"x"), Primitive.GetArrayValue(Primitive.GetArrayValue(fires, indexfire), (Primitive)"y"));
  }

  /// <summary>
  /// Touching a fire costs one hp once: the fire is swapped for the burnt-out image at the same
  /// spot and its slot is emptied so it is not tested again. The burnt-out shape stays on screen
  /// since its id is no longer kept.
  /// </summary>
  internal static void checkcollisionplayerfire()
  {
    i = (Primitive)1.0;
    while (true)
    {
      if (!(i < indexfire))
      {
        break;
      }
      if ((((playerx < Primitive.GetArrayValue(Primitive.GetArrayValue(fires, i), (Primitive)"x") + Primitive.GetArrayValue(Primitive.GetArrayValue(fires, i), (Primitive)"width")) && (playerx + playerw > Primitive.GetArrayValue(Primitive.GetArrayValue(fires, i), (Primitive)"x"))) && (playery < Primitive.GetArrayValue(Primitive.GetArrayValue(fires, i), (Primitive)"y") + Primitive.GetArrayValue(Primitive.GetArrayValue(fires, i), (Primitive)"height"))) && (playery + playerh > Primitive.GetArrayValue(Primitive.GetArrayValue(fires, i), (Primitive)"y")))
      {
        Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(fires, i), (Primitive)"fire"));
        fires = Primitive.SetArrayValue(Primitive.SetArrayValue(Shapes.AddImage(fireunfiredimg), Primitive.GetArrayValue(fires, i), (Primitive)"fire"), fires, i);
        Shapes.Move(Primitive.GetArrayValue(Primitive.GetArrayValue(fires, i), (Primitive)"fire"), Primitive.GetArrayValue(Primitive.GetArrayValue(fires, i), (Primitive)"x"), Primitive.GetArrayValue(Primitive.GetArrayValue(fires, i), (Primitive)"y"));
        fires = Primitive.SetArrayValue((Primitive)"", fires, i);
        playerhp -= (Primitive)1.0;
        updatehpmenu();
      }
      i += (Primitive)1.0;
    }
  }

  /// <summary>
  /// Writes slot indexdiamond with the shared x and y, a 40 x 40 box and collected = "false";
  /// callers raise indexdiamond afterwards.
  /// </summary>
  internal static void creatediamond()
  {
    diamonds = Primitive.SetArrayValue(Primitive.SetArrayValue(x, Primitive.GetArrayValue(diamonds, indexdiamond), (Primitive)"x"), diamonds, indexdiamond);
    diamonds = Primitive.SetArrayValue(Primitive.SetArrayValue(y, Primitive.GetArrayValue(diamonds, indexdiamond), (Primitive)"y"), diamonds, indexdiamond);
    diamonds = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)"false", Primitive.GetArrayValue(diamonds, indexdiamond), (Primitive)"collected"), diamonds, indexdiamond);
    diamonds = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)40.0, Primitive.GetArrayValue(diamonds, indexdiamond), (Primitive)"width"), diamonds, indexdiamond);
    diamonds = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)40.0, Primitive.GetArrayValue(diamonds, indexdiamond), (Primitive)"height"), diamonds, indexdiamond);
    diamondimg = directory + (Primitive)"/objects/w10.png";
    diamonds = Primitive.SetArrayValue(Primitive.SetArrayValue(Shapes.AddImage(diamondimg), Primitive.GetArrayValue(diamonds, indexdiamond), (Primitive)"diamond"), diamonds, indexdiamond);
    Shapes.Move(Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, indexdiamond), (Primitive)"diamond"), Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, indexdiamond), (Primitive)"x"), Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, indexdiamond), (Primitive)"y"));
  }

  /// <summary>
  /// Collecting an uncollected diamond hides it, flags it and adds moneyperdiamond, 10, to money.
  /// Collected diamonds stay in the table and loop can reactivate them later.
  /// </summary>
  internal static void checkcollisionplayerdiamond()
  {
    i = (Primitive)1.0;
    while (true)
    {
      if (!(i <= Array.GetItemCount(diamonds)))
      {
        break;
      }
      if ((((playerx < Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, i), (Primitive)"x") + Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, i), (Primitive)"width")) && (playerx + playerw > Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, i), (Primitive)"x"))) && (playery < Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, i), (Primitive)"y") + Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, i), (Primitive)"height"))) && (playery + playerh > Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, i), (Primitive)"y")))
      {
        if (Primitive.ConvertToBoolean(Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, i), (Primitive)"collected") == (Primitive)"false"))
        {
          Shapes.HideShape(Primitive.GetArrayValue(Primitive.GetArrayValue(diamonds, i), (Primitive)"diamond"));
          diamonds = Primitive.SetArrayValue(Primitive.SetArrayValue((Primitive)"true", Primitive.GetArrayValue(diamonds, i), (Primitive)"collected"), diamonds, i);
          money += moneyperdiamond;
          updatemoneytext();
        }
      }
      i += (Primitive)1.0;
    }
  }

  [System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public _SmallBasicProgram()
  {
  }
}
