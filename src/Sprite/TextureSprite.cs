/*
 * Sprite that draws one texture at its world position, tinted by color and faded by the combined
 * alpha from WorldAlpha.
 */
using ClosedTunnel.Library;
using Microsoft.Xna.Framework.Graphics;

namespace ClosedTunnel.Sprite
{
	public class TextureSprite : Sprite
	{
		public Texture2D texture;

		public TextureSprite(Texture2D texture)
		{
			this.texture = texture;
			
		}

		public override void Draw()
		{
			spriteBatch.Draw(texture,WorldPoint(), color*WorldAlpha());
			base.Draw();
		}
	}
}
