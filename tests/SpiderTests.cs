/*
 * Checks spiders: movement, spawning, bounces at the borders, taking diamonds, waves and the
 * game's end, by placing spider 1 and running loop. Each test calls Game.Start first; clearing
 * diamonds keeps a spider's path from changing its level. The asserts fix the arena at 40 to 720
 * across and 40 to 520 down, and new waves at spiders 10 and 20.
 */
using Microsoft.SmallBasic.Library;
using System.Windows.Forms;
using Xunit;

public class SpiderTests
{
  /// <summary>
  /// Sets only spider 1's position and speed; its other keys, such as lvl and hp, stay as they
  /// were.
  /// </summary>
  static void PlaceSpider(double x, double y, double speedX, double speedY)
  {
    Game.SetItem("spiders", 1, "x", x);
    Game.SetItem("spiders", 1, "y", y);
    Game.SetItem("spiders", 1, "speedX", speedX);
    Game.SetItem("spiders", 1, "speedY", speedY);
  }

  [Fact]
  public void SpidersComeEveryFourToSevenSecondsMoveAndHurtThePlayerOnce()
  {
    Game.Start();
    Game.Set("diamonds", "");
    PlaceSpider(400, 300, 2, -1);
    _SmallBasicProgram.loop();
    // One frame adds the speed: 400 + 2 = 402 and 300 - 1 = 299.
    Assert.Equal(402.0, Game.Item("spiders", 1, "x").Number);
    Assert.Equal(299.0, Game.Item("spiders", 1, "y").Number);
    PlaceSpider(400, 300, 1, 0);
    int frames = 1;
    // Counts frames until spider 2 is made, capped at 400.
    while (Game.Number("indexspider") == 2 && frames < 400)
    {
      _SmallBasicProgram.loop();
      frames++;
    }
    // Steps of 50 frames from 200 to 350, the four to seven seconds of the test name.
    Assert.Contains(frames, new[] { 200, 250, 300, 350 });
    var dx = System.Math.Abs(Game.Item("spiders", 2, "x").Number - 40);
    var dy = System.Math.Abs(Game.Item("spiders", 2, "y").Number - 40);
    // The new spider appears at least 100 pixels from the player at 40,40 on one axis.
    Assert.True(dx >= 100 || dy >= 100);
    PlaceSpider(50, 50, 1, 1);
    _SmallBasicProgram.loop();
    // Touching the player at 50,50 removes spider 1 and costs one heart; spider 2 keeps moving
    // after.
    Assert.Equal("", Primitive.GetArrayValue(Game.Get("spiders"), 1).ToString());
    Assert.Equal(2.0, Game.Number("playerhp"));
    var x = Game.Item("spiders", 2, "x").Number + Game.Item("spiders", 2, "speedX").Number;
    _SmallBasicProgram.loop();
    Assert.Equal(x, Game.Item("spiders", 2, "x").Number);
  }

  /// <summary>
  /// Each row crosses one border by one pixel; only the speed along that axis turns, the other
  /// keeps its sign.
  /// </summary>
  [Theory]
  [InlineData(721, 300, 1, 1, -1, 1)]
  [InlineData(39, 300, -1, 1, 1, 1)]
  [InlineData(300, 521, 1, 1, 1, -1)]
  [InlineData(300, 39, 1, -1, 1, 1)]
  public void ASpiderPastABorderTurnsBack(double x, double y, double speedX, double speedY, double turnedX, double turnedY)
  {
    Game.Start();
    Game.Set("diamonds", "");
    PlaceSpider(x, y, speedX, speedY);
    _SmallBasicProgram.loop();
    Assert.Equal(turnedX, Game.Item("spiders", 1, "speedX").Number);
    Assert.Equal(turnedY, Game.Item("spiders", 1, "speedY").Number);
  }

  [Fact]
  public void ASpiderOnADiamondTakesItAndGoesUpALevelButNotPastThree()
  {
    Game.Start();
    double x = Game.Item("diamonds", 5, "x").Number;
    double y = Game.Item("diamonds", 5, "y").Number;
    PlaceSpider(x, y, 1, 0);
    _SmallBasicProgram.loop();
    Assert.Equal("true", Game.Item("diamonds", 5, "collected").ToString());
    Assert.False(Game.Shape(Game.Item("diamonds", 5, "diamond")).Visible);
    // One diamond takes the spider from level 1 to 2, sets hp 2 and speed 1 to 1.3.
    Assert.Equal(2.0, Game.Item("spiders", 1, "lvl").Number);
    Assert.Equal(2.0, Game.Item("spiders", 1, "hp").Number);
    Assert.Equal(1.3, System.Math.Abs(Game.Item("spiders", 1, "speedX").Number), 6);
    x = Game.Item("diamonds", 6, "x").Number;
    y = Game.Item("diamonds", 6, "y").Number;
    Game.SetItem("spiders", 1, "lvl", 3.0);
    PlaceSpider(x, y, 1, 0);
    _SmallBasicProgram.loop();
    Assert.Equal("true", Game.Item("diamonds", 6, "collected").ToString());
    // At level 3 a diamond is still taken, but level and speed stay as they were.
    Assert.Equal(3.0, Game.Item("spiders", 1, "lvl").Number);
    Assert.Equal(1.0, System.Math.Abs(Game.Item("spiders", 1, "speedX").Number));
  }

  [Fact]
  public void TheSecondWaveComesAfterNineSpidersAndVictoryAfterThirtyKills()
  {
    Game.Start();
    Game.Set("indexspider", 9.0);
    // Runs frames until indexspider moves on from 9, capped at 400.
    for (int frame = 0; frame < 400 && Game.Number("indexspider") == 9; frame++)
    {
      _SmallBasicProgram.loop();
    }
    Assert.Equal(2.0, Game.Number("globallvl"));
    Assert.Equal("2 wave!", Game.Shape(Game.Get("messagetext")).Text);
    // Wires the window's events to the game; each add replaces the handler before it.
    GraphicsWindow.KeyDown += new SmallBasicCallback(_SmallBasicProgram.keyboardevent);
    GraphicsWindow.MouseDown += new SmallBasicCallback(_SmallBasicProgram.mouseevent);
    Game.Set("indexspider", 31.0);
    Game.Set("spiderskilled", 30.0);
    _SmallBasicProgram.loop();
    Assert.Equal("Victory!", Game.Shape(Game.Get("messagetext")).Text);
    Assert.Equal("Your score = 0", Game.Shape(Game.Get("message2text")).Text);
    Assert.Equal("false", Game.Get("notend").ToString());
    // Through the window's own handlers, Space after victory must not open the pause menu, nor a
    // click spend a bullet.
    GraphicsWindow.OnKeyDown(null, new KeyEventArgs(Keys.Space));
    GraphicsWindow.OnMouseDown(null, new MouseEventArgs(MouseButtons.Left, 1, 300, 300, 0));
    Assert.Equal("false", Game.Get("pausemenu").ToString());
    Assert.Equal(3.0, Game.Number("bulletnumber"));
  }

  [Fact]
  public void TheWavesChangeAtTheTenthAndTwentiethSpiderEachBannerOnce()
  {
    Game.Start();
    foreach (var wave in new[] { new { next = 10.0, level = 2.0, banner = "2 wave!" }, new { next = 20.0, level = 3.0, banner = "3 wave!" } })
    {
      Game.Set("indexspider", wave.next - 1);
      _SmallBasicProgram.loop();
      Assert.Equal(wave.level - 1, Game.Number("globallvl"));
      Game.Set("indexspider", wave.next);
      _SmallBasicProgram.loop();
      Assert.Equal(wave.level, Game.Number("globallvl"));
      var banner = Game.Get("messagetext");
      Assert.Equal(wave.banner, Game.Shape(banner).Text);
      _SmallBasicProgram.loop();
      // Shapes.Add names each new text by count, so an unchanged name means no second banner was
      // added.
      Assert.Equal(banner, Game.Get("messagetext"));
    }
    // One kill short of 30, the game goes on.
    Game.Set("indexspider", 30.0);
    Game.Set("spiderskilled", 29.0);
    _SmallBasicProgram.loop();
    Assert.Equal("true", Game.Get("notend").ToString());
  }

  [Fact]
  public void AtNoHeartsThePlayerIsDeadAndTheGameStops()
  {
    Game.Start();
    Game.Set("playerhp", 1.0);
    var player = Game.Get("player");
    PlaceSpider(50, 50, 1, 1);
    _SmallBasicProgram.loop();
    Assert.Equal("false", Game.Get("notend").ToString());
    Assert.Equal("You dead!", Game.Shape(Game.Get("messagetext")).Text);
    // The shape saved before death is hidden, and the one now in player shows the dead image at x
    // 40.
    Assert.False(Game.Shape(player).Visible);
    Assert.EndsWith("/objects/player-dead.png", Game.Shape(Game.Get("player")).Image);
    Assert.Equal(40f, Game.Shape(Game.Get("player")).X);
    // Dead, the player neither moves with D nor resumes with Space.
    Game.Key("D");
    Assert.Equal(40.0, Game.Number("playerx"));
    Game.Key("Space");
    Game.Key("Space");
    Assert.Equal("false", Game.Get("notend").ToString());
  }
}
