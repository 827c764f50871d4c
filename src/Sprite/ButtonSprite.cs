/*
 * Makes a textured sprite act as a clickable button. Each frame it tests the stage's mouse state
 * against its texture rectangle, fades its tint toward red on hover and back to white on leave,
 * and runs mouseDownFunction with a click sound on a fresh press. The fade runs even while the
 * button is disabled, so a fade that has started still finishes.
 */
using ClosedTunnel.Library;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ClosedTunnel.Sprite
{
	public class ButtonSprite : TextureSprite
	{
		public MouseDownFunction mouseDownFunction;
		public bool enabled = true;
		protected bool mouseOverFlag;
		protected bool mouseDownFlag;
		private bool turningRed;
		private bool turningWhite;
		private float gb=1;

		public ButtonSprite(Texture2D texture)
			: base(texture)
		{
		}

		public override void Update()
		{
		    Turning();
			if (enabled)
			{
				Vector2 point=WorldPoint();
				if (point.X < stage.mouseState.X && stage.mouseState.X < point.X + texture.Width && point.Y < stage.mouseState.Y && stage.mouseState.Y < point.Y + texture.Height
					&& stage.clickable)
				{
					if (!mouseOverFlag)
					{
						TurnRed();
						// Setting mouseDownFlag on entry means a button held down while the cursor
						// arrives does not fire. It must first be released over the button.
						mouseDownFlag = true;
						mouseOverFlag = true;
						SoundLibrary.Play(0);
					}

					// A press fires once, then mouseDownFlag blocks repeats until the button is
					// released.
					if (!mouseDownFlag && stage.mouseState.LeftButton == ButtonState.Pressed)
					{
						if (mouseDownFunction != null)
						{
							mouseDownFunction();
						}

						SoundLibrary.Play(1);
						mouseDownFlag = true;
					}
					else if (stage.mouseState.LeftButton == ButtonState.Released)
					{
						mouseDownFlag = false;
					}
				}
				else
				{
				    // While the stage is not clickable, the hover state is kept as it was.
				    if(stage.clickable)
				    {
                        mouseDownFlag = false;
                        if (mouseOverFlag)
                        {
                            TurnWhite();
                            mouseOverFlag = false;
                        }
				    }
				}
			}
			
			base.Update();
		}
		
		public void TurnRed()
		{
		    turningRed=true;
		    turningWhite=false;
		}
		
		public void TurnWhite()
		{
	        turningRed=false;
	        turningWhite=true;
		}
		
		private void Turning()
		{
		    if(turningRed)
		    {
                // Steps of 0.1 take about ten frames to go from white to full red, or back.
                gb-=0.1f;
                if (gb < 0)
                {
                    gb = 0;
                    turningRed=false;
                }

                color = new Color(1,gb,gb);
                return;
		    }
		    
		    if(turningWhite)
		    {
                gb+=0.1f;
                if (gb > 1)
                {
                    gb = 1;
                    turningWhite=false;
                }

                color = new Color(1,gb,gb);
                return;
		    }
		}
	}
}
