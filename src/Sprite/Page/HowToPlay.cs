/*
 * Static instructions page with a back button. Back only fades the page out, so whatever
 * FinishFadeOut handler is assigned to the page decides what appears next.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Library;
namespace ClosedTunnel.Sprite.Page
{
	public class HowToPlay : Sprite
	{
		private TextureSprite text;
		private ButtonSprite back;
		
		public override void Init()
		{
			text = new TextureSprite(TextureLibrary.howtoplaytext);
			text.x = -18;
			text.y = 20;
			
			back = new ButtonSprite(TextureLibrary.back);
			back.x = 282;
			back.y = 390;
			back.mouseDownFunction = new MouseDownFunction(StartFadeOut);
			
			AddChild(text);
			AddChild(back);
			Hide();
			base.Init();
		}
		
		
		
	}
}
