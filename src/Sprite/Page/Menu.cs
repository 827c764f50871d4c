/*
 * Pause menu, opened with Escape from the game page. Each button assigns this page's finishFadeOut
 * to the page that should appear next and then fades out, so the switch happens only after the
 * fade completes.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Library;
namespace ClosedTunnel.Sprite.Page
{
	public class Menu : Sprite
	{
		
		private ButtonSprite howtoplay;
		private ButtonSprite setting;
		private ButtonSprite backtotitle;
		private ButtonSprite backtogame;
		
		public override void Init()
		{
			howtoplay = new ButtonSprite(TextureLibrary.howtoplay);
			howtoplay.x = 230;
			howtoplay.y = 90;
			howtoplay.mouseDownFunction = new MouseDownFunction(HowToPlayClick);
			
			setting = new ButtonSprite(TextureLibrary.setting);
			setting.x = 278;
			setting.y = 150;
			setting.mouseDownFunction = new MouseDownFunction(SettingClick);
			
			backtotitle = new ButtonSprite(TextureLibrary.backtotitle);
			backtotitle.x = 164;
			backtotitle.y = 390;
			backtotitle.mouseDownFunction = new MouseDownFunction(BackToTitleClick);
			
			backtogame = new ButtonSprite(TextureLibrary.backtogame);
			backtogame.x = 187;
			backtogame.y = 210;
			backtogame.mouseDownFunction = new MouseDownFunction(BackToGameClick);
			
			AddChild(howtoplay);
			AddChild(setting);
			AddChild(backtotitle);
			AddChild(backtogame);
			Hide();
			base.Init();
		}
		
		private void SettingClick()
		{
			finishFadeOut = new FinishFadeOut(stage.setting.StartFadeIn);
			StartFadeOut();
		}
		
		private void HowToPlayClick()
		{
			finishFadeOut = new FinishFadeOut(stage.howtoplay.StartFadeIn);
			StartFadeOut();
		}
		
		private void BackToTitleClick()
		{
			// Chains two fades: the menu fades out and the information page fades in, and when the
			// information page later fades out, the menu comes back in; game sound is stopped.
			finishFadeOut = new FinishFadeOut(stage.information.StartFadeIn);	
			stage.information.finishFadeOut = new FinishFadeOut(stage.menu.StartFadeIn);
			StartFadeOut();
			SoundLibrary.Stop();
		}
		
		private void BackToGameClick()
		{
			finishFadeOut = new FinishFadeOut(stage.game.StartFadeIn);
			StartFadeOut();
			// Resumes the sound that was paused when the menu opened, recentres the cursor in the
			// 650 by 450 view and hides it again.
			SoundLibrary.Resume();
			Mouse.SetPosition(325, 225);
			stage.main.IsMouseVisible = false;
		}
		
	}
}
