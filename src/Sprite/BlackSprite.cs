/*
 * Draws a width-by-height rectangle by scaling a one-pixel texture, then lets the base class fade
 * and draw children over it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ClosedTunnel.Library;
namespace ClosedTunnel.Sprite
{
  public class BlackSprite : Sprite
  {
    private float width;
    private float height;
    private float blackAlpha;
    public BlackSprite(float alpha, float width, float height)
    {
      blackAlpha = alpha;
      this.width = width;
      this.height = height;
    }
    public override void Draw()
    {
      // Opacity is color times inherited alpha times blackAlpha, e.g. 1 times 1 times 0.5 gives
      // 0.5.
      base.spriteBatch.Draw(TextureLibrary.pixel, WorldPoint(), null, color * WorldAlpha() * blackAlpha, 0, Vector2.Zero, new Vector2(width, height), SpriteEffects.None, 0);
      base.Draw();
    }
  }
}
