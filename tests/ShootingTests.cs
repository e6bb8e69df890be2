/*
 * Checks shooting and the shop by clicking and pressing buttons through Game and running loop.
 * PlaceSpider puts a spider in the player's row and Shoot runs frames until the bullet ends, so
 * each Shoot is one shot. The asserts fix three starting bullets, a bullet speed of 3 and spider
 * hit points equal to level.
 */
using Microsoft.SmallBasic.Library;
using Xunit;

public class ShootingTests
{
  /// <summary>
  /// Puts spider 1 ahead of the player's bullet, coming slowly toward it, with no diamond to take.
  /// </summary>
  static void PlaceSpider(double level)
  {
    // Without diamonds the spider cannot take one and go up a level before the bullet reaches it.
    Game.Set("diamonds", "");
    // At 150 in row 40 and moving left, the spider is in the line of a shot fired to the right.
    Game.SetItem("spiders", 1, "x", 150.0);
    Game.SetItem("spiders", 1, "y", 40.0);
    Game.SetItem("spiders", 1, "speedX", -1.0);
    Game.SetItem("spiders", 1, "speedY", 0.0);
    Game.SetItem("spiders", 1, "lvl", level);
    Game.SetItem("spiders", 1, "hp", level);
  }

  /// <summary>
  /// Fires to the right of the player and runs frames until the bullet is gone.
  /// </summary>
  static void Shoot()
  {
    Game.Click(400, 40);
    // The 50-frame cap keeps the loop bounded however the flight goes.
    for (int frame = 0; frame < 50 && Game.Get("bulletisflying").ToString() == "true"; frame++)
    {
      _SmallBasicProgram.loop();
    }
  }

  [Fact]
  public void AClickFiresTheBulletTowardThePointerUntilItsTimeIsUp()
  {
    Game.Start();
    Game.Set("spiders", "");
    Game.Click(400, 60);
    Assert.Equal(2.0, Game.Number("bulletnumber"));
    Assert.Equal("Bullets: 2", Game.Shape(Game.Get("bullettext")).Text);
    Assert.True(Game.Shape(Game.Get("bullet")).Visible);
    Game.Loop(100);
    // From x 55 at 3 a frame for 100 frames: 55 + 300 = 355, with y unchanged; the next frame ends
    // the flight.
    Assert.Equal(55.0 + 100 * 3, Game.Number("bulletx"), 6);
    Assert.Equal(55.0, Game.Number("bullety"), 6);
    _SmallBasicProgram.loop();
    Assert.Equal("false", Game.Get("bulletisflying").ToString());
    Assert.False(Game.Shape(Game.Get("bullet")).Visible);
    Game.Click(160, 160);
    // A click at 160,160 is expected to fire on a diagonal, with equal speeds on both axes.
    Assert.Equal(Game.Number("bulletspeedx"), Game.Number("bulletspeedy"), 6);
  }

  [Fact]
  public void TheBulletGoesAtTheBorderAndAClickWithNoBulletsFiresNothing()
  {
    Game.Start();
    Game.Set("spiders", "");
    // Fired left toward x 0, the bullet is still flying after five frames and gone at the sixth,
    // at the border.
    Game.Click(0, 40);
    Game.Loop(5);
    Assert.Equal("true", Game.Get("bulletisflying").ToString());
    _SmallBasicProgram.loop();
    Assert.Equal("false", Game.Get("bulletisflying").ToString());
    Game.Click(400, 40);
    Game.Click(400, 40);
    _SmallBasicProgram.loop();
    Game.Click(400, 40);
    Assert.Equal(0.0, Game.Number("bulletnumber"));
    Assert.Equal(1.0, Game.Number("bulletduration"));
  }

  [Fact]
  public void ALevelOneSpiderDiesAtTheFirstHit()
  {
    Game.Start();
    PlaceSpider(1);
    Shoot();
    // Spider 1 is removed, with one score, 2 money and one kill counted from the empty start.
    Assert.Equal(0.0, Game.Count("spiders"));
    Assert.Equal(1.0, Game.Number("score"));
    Assert.Equal(2.0, Game.Number("money"));
    Assert.Equal(1.0, Game.Number("spiderskilled"));
  }

  [Theory]
  [InlineData(2, 0.6)]
  [InlineData(3, 0.7)]
  public void AStrongerSpiderTakesAHitAHealthPointAndSlowsDown(double level, double slowdown)
  {
    Game.Start();
    PlaceSpider(level);
    var image = Game.Item("spiders", 1, "spider").ToString();
    Shoot();
    Assert.Equal(level - 1, Game.Item("spiders", 1, "hp").Number);
    // speedX goes from -1 to -0.6 at level 2 or -0.7 at level 3.
    Assert.Equal(-slowdown, Game.Item("spiders", 1, "speedX").Number, 6);
    Assert.NotEqual(image, Game.Item("spiders", 1, "spider").ToString());
    Assert.Equal(0.0, Game.Number("score"));
    Assert.Equal(0.0, Game.Number("spiderskilled"));
    for (int hit = 2; hit <= level; hit++)
    {
      Shoot();
    }
    Assert.Equal(0.0, Game.Count("spiders"));
    // A level-n spider pays n score and 2n money, e.g. 3 and 6 at level 3.
    Assert.Equal(level, Game.Number("score"));
    Assert.Equal(level * 2, Game.Number("money"));
    Assert.Equal(1.0, Game.Number("spiderskilled"));
  }

  [Fact]
  public void TheShopTurnsMoneyIntoBulletsAndBulletSpeed()
  {
    Game.Start();
    Game.Set("money", 23.0);
    Game.Press("buybulletbtn");
    // One bullet costs 3: 23 - 3 = 20 money and 3 + 1 = 4 bullets.
    Assert.Equal(20.0, Game.Number("money"));
    Assert.Equal("Bullets: 4", Game.Shape(Game.Get("bullettext")).Text);
    Game.Press("increasebulletspeedbtn");
    // Speed costs the remaining 20 and goes from 3 to 4; the score text reads 2.
    Assert.Equal("$: 0", Game.Shape(Game.Get("moneytext")).Text);
    Assert.Equal("Bullet Speed: 4", Game.Shape(Game.Get("bulletspeedtext")).Text);
    Assert.Equal("Score: 2", Game.Shape(Game.Get("scoretext")).Text);
  }

  [Fact]
  public void WithTooLittleMoneyTheShopChangesNothing()
  {
    Game.Start();
    Game.Set("money", 2.0);
    Game.Press("buybulletbtn");
    // 2 is below the bullet's cost of 3 and 19 below the speed's 20, so both presses change
    // nothing.
    Assert.Equal(2.0, Game.Number("money"));
    Assert.Equal(3.0, Game.Number("bulletnumber"));
    Game.Set("money", 19.0);
    Game.Press("increasebulletspeedbtn");
    Assert.Equal(19.0, Game.Number("money"));
    Assert.Equal(3.0, Game.Number("bulletspeed"));
    Assert.Equal(0.0, Game.Number("score"));
  }
}
