/*
 * A toggle that shows an on or an off image. Click flips value, calls changeOnOff and fades the
 * whole control out. The fade-out callback SetValue then swaps which image is visible and fades
 * the control back in.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Library;
namespace ClosedTunnel.Sprite.Control
{
	public delegate void ChangeOnOff();
	public class OnOffButton : Sprite
	{
		public bool value = true;
		
		public ChangeOnOff changeOnOff;
		
		private ButtonSprite on;
		private ButtonSprite off;
		
		public override void Init()
		{
			on = new ButtonSprite(TextureLibrary.on);
			off = new ButtonSprite(TextureLibrary.off);
			off.x = -22;
			off.visible = false;
			
			// Cross-wired so that if either image fades out on its own, the other one fades in.
			on.finishFadeOut = new FinishFadeOut(off.StartFadeIn);
			off.finishFadeOut = new FinishFadeOut(on.StartFadeIn);
			
			on.mouseDownFunction = new MouseDownFunction(Click);
			off.mouseDownFunction = new MouseDownFunction(Click);
			
			AddChild(on);
			AddChild(off);
			
			this.finishFadeOut = new FinishFadeOut(SetValue);
			base.Init();
		}
		
		public void Click()
		{
			value = !value;
			// changeOnOff must be assigned before the first click; it already sees the new value.
			changeOnOff();
			StartFadeOut();
		}
		
		public void SetValue()
		{
			on.visible = value;
			off.visible = !value;
			StartFadeIn();
		}
		
	}
}
