/*
 * Draws a loading caption whose trailing dots cycle from none to three, stepping once every 20
 * draws; Load must give it the font before the first Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
namespace ClosedTunnel.Sprite.Control
{
  public class NowLoading : Sprite
  {
    private SpriteFont font;
    private int count;
    private int period;
    private string text;
    public void Load(ContentManager content)
    {
      font = content.Load<SpriteFont>("Font/Loading");
    }
    public override void Draw()
    {
      // The counter advances per draw, not per second, and this override never calls base.Draw, so
      // the sprite has no fade and draws no children.
      count++;
      if (count == 20)
      {
        count = 0;
        period++;
        if (period == 4)
        {
          period = 0;
        }
      }
      text = "Now Loading";
      for (int i = 0; i < period; i++)
      {
        text = text + ".";
      }
      spriteBatch.DrawString(font, text, new Vector2(530, 420), Color.White);
    }
  }
}
