/*
 * Root page that owns every other page, adds them as children and starts the title fade. It polls
 * the mouse once per frame before updating the children, so every button reads the same mouseState
 * in a frame. BackTitle and BackMenu decide which page the how-to and setting pages fade back
 * into.
 */
using ClosedTunnel.Sprite.Page;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ClosedTunnel.Sprite.Page
{
	public class Stage : Sprite
	{
		public bool clickable = true;
		public MouseState mouseState;
		public Title title = new Title();
		public HowToPlay howtoplay = new HowToPlay();
		public Setting setting = new Setting();
		public GameStage game = new GameStage();
		public Menu menu=new Menu();
		public Information information = new Information();
		public GameOver gameover = new GameOver();
		public GameClear gameclear = new GameClear();

		public Main main;
		
		public override void Init()
		{
            // Set before the children below are added and initialised.
            stage = this;
			BackTitle();
			AddChild(title);
			AddChild(howtoplay);
			AddChild(setting);
			AddChild(game);
			AddChild(menu);
			AddChild(information);
			AddChild(gameover);
			AddChild(gameclear);
			
			base.Init();
			
			title.StartFadeIn();
		}
		
		public void BackTitle()
		{
			howtoplay.finishFadeOut = title.StartFadeIn;
			setting.finishFadeOut = title.StartFadeIn;
		}
		
		public void BackMenu()
		{
		    howtoplay.finishFadeOut = menu.StartFadeIn;
			setting.finishFadeOut = menu.StartFadeIn;
		}

		public override void Update()
		{
			mouseState = Microsoft.Xna.Framework.Input.Mouse.GetState();

			base.Update();
		}

		public void Start()
		{
			// Once a game starts, the how-to and setting pages return to the menu instead of the
			// title.
			BackMenu();
			game.Start();
			game.StartFadeIn();
		}
	}
}
