/*
 * Checks the player's moves, pause, diamonds, fire tiles and target cursor by calling the game's
 * handlers directly through Game. Each test first calls Game.Start, since the game's state is
 * static and shared between tests, then feeds keys or pointer positions, runs loop for frames and
 * reads back fields and drawn shapes. The asserts fix a start at 40,40, twenty pixels a key press
 * and three hearts.
 */
using Microsoft.SmallBasic.Library;
using Xunit;

public class PlayerTests
{
  /// <summary>
  /// Lays fire tiles in the player's row, in place of the arena's own, as fillworld lays them, with
  /// no spider about.
  /// </summary>
  static void PlaceFires(params double[] columns)
  {
    // With no spider, none can hurt the player during the loops; emptying fires drops the arena's
    // own tiles so the laid ones take indexes 1, 2 and so on.
    Game.Set("spiders", "");
    Game.Set("fires", "");
    Game.Set("indexfire", 1.0);
    // Row 40 is the player's starting row, so a fire at column 80 is two D presses away.
    Game.Set("y", 40.0);
    foreach (double x in columns)
    {
      Game.Set("x", x);
      _SmallBasicProgram.createfire();
      Game.Set("indexfire", Game.Get("indexfire") + 1.0);
    }
  }

  [Fact]
  public void WasdMovesThePlayerTwentyPixelsAPress()
  {
    Game.Start();
    Game.Key("D");
    Game.Key("S");
    // D and S each add 20: 40 + 20 = 60 on both axes, and the shape follows before any loop.
    Assert.Equal(60.0, Game.Number("playerx"));
    Assert.Equal(60.0, Game.Number("playery"));
    Assert.Equal(60f, Game.Shape(Game.Get("player")).X);
    Game.Key("A");
    Game.Key("W");
    Assert.Equal(40.0, Game.Number("playerx"));
    Assert.Equal(40.0, Game.Number("playery"));
  }

  [Fact]
  public void AStepOverEachBorderIsPushedBackOnTheNextFrame()
  {
    Game.Start();
    Game.Key("A");
    Game.Key("W");
    // The key handler lets the player step to 20, one step past the left border; only loop pulls
    // it back.
    Assert.Equal(20.0, Game.Number("playerx"));
    _SmallBasicProgram.loop();
    Assert.Equal(40.0, Game.Number("playerx"));
    Assert.Equal(40.0, Game.Number("playery"));
    // From 720,520 a D and an S would reach 740,540; the loop returns both to the right and bottom
    // borders.
    Game.Set("playerx", 720.0);
    Game.Set("playery", 520.0);
    Game.Key("D");
    Game.Key("S");
    _SmallBasicProgram.loop();
    Assert.Equal(720.0, Game.Number("playerx"));
    Assert.Equal(520.0, Game.Number("playery"));
  }

  [Fact]
  public void SpacePausesTheGameAndSpaceAgainResumesIt()
  {
    Game.Start();
    Game.Key("Space");
    Assert.Equal("false", Game.Get("notend").ToString());
    var banner = Game.Shape(Game.Get("message2text"));
    Assert.Equal("[pause]", banner.Text);
    // A frame while paused must leave the banner shown, and D must not move the player.
    _SmallBasicProgram.loop();
    Assert.True(banner.Visible);
    Game.Key("D");
    Assert.Equal(40.0, Game.Number("playerx"));
    Game.Key("Space");
    Assert.Equal("true", Game.Get("notend").ToString());
    Assert.False(banner.Visible);
    Game.Key("D");
    Assert.Equal(60.0, Game.Number("playerx"));
  }

  [Fact]
  public void ADiamondPaysTenOnceAndDiamondsComeAndComeBackInTime()
  {
    Game.Start();
    Game.SetItem("diamonds", 1, "x", 80.0);
    Game.SetItem("diamonds", 1, "y", 40.0);
    Game.Key("D");
    Game.Key("D");
    Game.Loop(2);
    Assert.Equal(10.0, Game.Number("money"));
    Assert.Equal("$: 10", Game.Shape(Game.Get("moneytext")).Text);
    Assert.Equal("true", Game.Item("diamonds", 1, "collected").ToString());
    Assert.False(Game.Shape(Game.Item("diamonds", 1, "diamond")).Visible);
    // Every diamond taken; then the frames at which each spawn period ends at once.
    bool back = false;
    for (int period = 1; period <= 20 && !back; period++)
    {
      double count = Game.Count("diamonds");
      for (int i = 1; i <= count; i++)
      {
        Game.SetItem("diamonds", i, "collected", "true");
      }
      // For period 1 this is 125999; the one loop call after it is expected to add exactly one
      // diamond.
      Game.Set("frames", 126000.0 * period - 1);
      _SmallBasicProgram.loop();
      Assert.Equal(count + 1, Game.Count("diamonds"));
      for (int i = 1; i <= count; i++)
      {
        // The search stops once an earlier diamond is uncollected and shown again; up to 20
        // periods are tried.
        back |= Game.Item("diamonds", i, "collected").ToString() == "false" && Game.Shape(Game.Item("diamonds", i, "diamond")).Visible;
      }
    }
    Assert.True(back);
  }

  [Fact]
  public void AFireTileCostsOneHeartOnceAndBurnsOut()
  {
    Game.Start();
    PlaceFires(80);
    var fire = Game.Shape(Game.Item("fires", 1, "fire"));
    Game.Key("D");
    Game.Key("D");
    Game.Loop(2);
    // Three hearts less the one the fire costs; the two loops show it is charged only once.
    Assert.Equal(2.0, Game.Number("playerhp"));
    Assert.False(fire.Visible);
    // Heart 3, the last of the three, is the one drawn empty.
    Assert.EndsWith("/objects/player-hp-empty.png", Game.Shape(Primitive.GetArrayValue(Game.Get("hearts"), 3)).Image);
  }

  [Fact]
  public void AfterOneFireHasBurntOutTheOthersStillHurt()
  {
    Game.Start();
    PlaceFires(80, 160);
    Game.Key("D");
    Game.Key("D");
    // The fire at 80 hurts and burns out here; four more presses bring the player to 160.
    _SmallBasicProgram.loop();
    Game.Key("D");
    Game.Key("D");
    Game.Key("D");
    Game.Key("D");
    _SmallBasicProgram.loop();
    Assert.Equal(1.0, Game.Number("playerhp"));
  }

  [Fact]
  public void TheTargetCursorFollowsThePointerInsideTheArenaOnly()
  {
    Game.Start();
    GraphicsWindow.MouseX = 400.0;
    GraphicsWindow.MouseY = 300.0;
    _SmallBasicProgram.movecursor();
    var target = Game.Shape(Game.Get("cursor"));
    // The target sits 20 pixels up and left of the pointer: 400 - 20 and 300 - 20.
    Assert.Equal(380f, target.X);
    Assert.Equal(280f, target.Y);
    GraphicsWindow.MouseY = 600.0;
    _SmallBasicProgram.movecursor();
    // A pointer at y 600, below the arena, sets cursoractive to standart and hides the target;
    // moving back inside restores both.
    Assert.Equal("standart", Game.Get("cursoractive").ToString());
    Assert.False(target.Visible);
    GraphicsWindow.MouseY = 300.0;
    _SmallBasicProgram.movecursor();
    Assert.Equal("target", Game.Get("cursoractive").ToString());
    Assert.True(Game.Shape(Game.Get("cursor")).Visible);
  }
}
