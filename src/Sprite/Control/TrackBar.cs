/*
 * A slider that maps the Bar knob's x position, 15 to 145, linearly onto the range min to max.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Library;
namespace ClosedTunnel.Sprite.Control
{
	public class TrackBar : Sprite
	{
		public Bar bar;
		
		private TextureSprite track;
		
		private float min;
		private float max;
		private float value;
		
		public TrackBar(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
		
		public override void Init()
		{
			track = new TextureSprite(TextureLibrary.track);
			bar = new Bar();
			bar.y = -17;
			bar.x = 145;
			AddChild(track);
			AddChild(bar);
			base.Init();
		}
		
		public void SetValue(float value)
		{
			this.value = value;
			// scale is pixels per unit, so max must differ from min. Example: min 0, max 100,
			// value 33 gives scale 1.3 and x = (int)57.9 = 57.
			float scale = 130f / (max - min);
			bar.x = (int)((scale * value) + 15f - scale * min);
		}
		
		public float GetValue()
		{
			float scale = 130f / (max - min);
			// Reads back from the knob, not from the stored value, so the truncation shows: x 57
			// gives 42/1.3, about 32.3.
			return (bar.x - 15 + scale * min) / scale;
		}
	}
}
