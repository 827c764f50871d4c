/*
 * Yes/no confirmation page that starts hidden. Either answer fades it out. Yes also makes the
 * title page fade in afterwards and points the how-to and setting pages back to the title.
 */
using ClosedTunnel.Library;
using Microsoft.Xna.Framework;

namespace ClosedTunnel.Sprite.Page
{
	public class Information : Sprite
	{
		private TextureSprite information;
		private ButtonSprite yes;
		private ButtonSprite no;

		public override void Init()
		{
			information = new TextureSprite(TextureLibrary.information);
			information.x = 13;
			information.y = 50;

			yes = new ButtonSprite(TextureLibrary.yes);
			yes.x = 281;
			yes.y = 250;
			yes.mouseDownFunction = YesClick;

			no = new ButtonSprite(TextureLibrary.no);
			no.x = 256;
			no.y = 310;
			no.mouseDownFunction = NoClick;

			AddChild(information);
			AddChild(yes);
			AddChild(no);

			Hide();

			base.Init();
		}

		void YesClick()
		{
			// The callback is set before the fade starts, so it is in place when the fade ends.
			finishFadeOut=stage.title.StartFadeIn;
			stage.BackTitle();
			StartFadeOut();
		}

		void NoClick()
		{
			StartFadeOut();
		}
	}
}
