/*
 * Runs Game.Start once and checks the state it leaves: window, world image, shop buttons,
 * diamonds, fires, player, spider, HUD texts, hearts, cursor and wave banner. It then calls the
 * main loop fifty times to check how long the banner stays up. Every value is read back through
 * Game's lookups, so each check relies on Start running first.
 */
using System.Linq;
using Microsoft.SmallBasic.Library;
using Xunit;

public class StartTests
{
  [Fact]
  public void SetupBuildsTheArenaTheHudAndTheFirstWave()
  {
    Game.Start();
    Assert.Equal(new System.Drawing.Size(800, 680), Window.Current.ClientSize);
    Assert.Equal(System.Windows.Forms.FormBorderStyle.FixedSingle, Window.Current.FormBorderStyle);
    Assert.Equal(System.Drawing.ColorTranslator.FromHtml("#472D3C"), Window.Current.BackColor);
    Assert.EndsWith("/world.png", Game.Shape(Game.Get("world")).Image);
    Assert.Equal("Buy bullet (-3)", Controls.buttons[Game.Get("buybulletbtn").ToString()].Text);
    Assert.Equal("Bullet speed (-20)", Controls.buttons[Game.Get("increasebulletspeedbtn").ToString()].Text);
    Assert.Equal(13.0, Game.Count("diamonds"));
    var rows = Enumerable.Range(1, 13).Select(i => Game.Item("diamonds", i, "y").Number);
    // Diamond i sits at y = 40·i, so the thirteenth is at 520.
    Assert.Equal(Enumerable.Range(1, 13).Select(i => 40.0 * i), rows);
    for (int i = 1; i <= Game.Count("fires"); i++)
    {
      // Fires vary in number but lie on the 40-unit grid and never on the player's start cell
      // 40,40.
      Assert.Equal(0.0, Game.Item("fires", i, "x").Number % 40);
      Assert.NotEqual("40 40", Game.Item("fires", i, "x") + " " + Game.Item("fires", i, "y"));
    }
    Assert.InRange(Game.Count("fires"), 0, 40);
    Assert.Equal(40.0, Game.Number("playerx"));
    Assert.Equal(40.0, Game.Number("playery"));
    Assert.Equal(1.0, Game.Count("spiders"));
    Assert.Equal("Score: 0", Game.Shape(Game.Get("scoretext")).Text);
    Assert.Equal("$: 0", Game.Shape(Game.Get("moneytext")).Text);
    Assert.Equal("Bullets: 3", Game.Shape(Game.Get("bullettext")).Text);
    Assert.Equal("Bullet Speed: 3", Game.Shape(Game.Get("bulletspeedtext")).Text);
    Assert.All(new[] { 1, 2, 3 }, i => Assert.EndsWith("/objects/player-hp-full.png", Game.Shape(Primitive.GetArrayValue(Game.Get("hearts"), i)).Image));
    Assert.True(Game.Shape(Game.Get("cursor")).Visible);
    var banner = Game.Shape(Game.Get("messagetext"));
    Assert.Equal("1 wave!", banner.Text);
    // The banner stays shown before each of the first fifty loop calls and is hidden after the
    // fiftieth.
    for (int frame = 1; frame <= 50; frame++)
    {
      Assert.True(banner.Visible);
      _SmallBasicProgram.loop();
    }
    Assert.False(banner.Visible);
    Assert.Equal("true", Game.Get("notend").ToString());
  }
}
