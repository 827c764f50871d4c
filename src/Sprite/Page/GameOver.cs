/*
 * Game-over page with a retry button and a back-to-title button. Each click sets this page's
 * fade-out callback to the next page and then starts the fade.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Library;
namespace ClosedTunnel.Sprite.Page
{
	public class GameOver : Sprite
	{
		private TextureSprite gameOver;
		private ButtonSprite backtotitle;
		private ButtonSprite retry;
		
		public override void Init()
		{
			Hide();
			
			gameOver = new TextureSprite(TextureLibrary.gameover);
			gameOver.x = 128;
			gameOver.y = 50;

			retry = new ButtonSprite(TextureLibrary.retry);
			retry.x = 211;
			retry.y = 200;
			retry.mouseDownFunction = new MouseDownFunction(RetryClick);
			
			backtotitle = new ButtonSprite(TextureLibrary.backtotitle);
			backtotitle.x = 164;
			backtotitle.y = 260;
			backtotitle.mouseDownFunction = new MouseDownFunction(BackToTitleClick);
			
			AddChild(gameOver);
			AddChild(retry);
			AddChild(backtotitle);
			base.Init();
		}
		
		private void RetryClick()
		{
			// Calls the world's Retry before the game page fades back in.
			stage.game.Retry();
			finishFadeOut = new FinishFadeOut(stage.game.StartFadeIn);
			StartFadeOut();
			// Resumes the sound that GameStage.GameOver paused.
			SoundLibrary.Resume();
		}
		
		private void BackToTitleClick()
		{
			finishFadeOut = new FinishFadeOut(stage.information.StartFadeIn);
			// Also sets what follows the information page's own fade-out.
			stage.information.finishFadeOut = new FinishFadeOut(stage.gameover.StartFadeIn);
			StartFadeOut();
			SoundLibrary.Stop();
		}
		
	}
}
