/*
 * A draggable slider knob: pressing it starts a drag that follows the mouse horizontally, clamped
 * between 15 and 145, and releasing it calls releasedFunction.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Library;
namespace ClosedTunnel.Sprite.Control
{
	public delegate void Released();
	public class Bar : ButtonSprite
	{
		public Released releasedFunction;
		
		private bool holding = false;
		
		private int margin;
		
		public Bar() : base(TextureLibrary.bar)
		{
			this.mouseDownFunction = new MouseDownFunction(mouseDown);
		}
		
		private void mouseDown()
		{
			holding = true;
			enabled = false;
			stage.clickable = false;
			// Offset between the cursor and the knob at press time, so the knob keeps its grab
			// point instead of jumping under the cursor.
			margin = (int)(stage.mouseState.X - WorldPoint().X);
		}
		
		public override void Update()
		{
			base.Update();
			
			if(holding) {
				x = (int)(stage.mouseState.X - parent.WorldPoint().X) - margin;
				// The 15..145 range is the 130-pixel span that TrackBar maps onto its min..max.
				if(x < 15) x = 15;
				else if(x > 145) x = 145;
				
				if(stage.mouseState.LeftButton == ButtonState.Released) {
					holding = false;
					enabled = true;
					stage.clickable = true;
					if(releasedFunction != null) releasedFunction();
				}
			}
		}
		
	}
}
