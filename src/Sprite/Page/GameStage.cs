/*
 * The in-game page: it holds the 3D viewport, the crosshair point, the item box, the number box
 * and the message box, and it runs a list of Wait timers. Each Update first advances every Wait,
 * then handles Escape, which opens the menu, and Space, which toggles the item box. Both keys are
 * ignored while another overlay, a fade-out or an end state is active. While pause is set the
 * world does not update; only an open item box or number box, together with the message box, keeps
 * running.
 */
using Microsoft.Xna.Framework;
using ClosedTunnel.Sprite.Control;
using MessageBox = ClosedTunnel.Sprite.Control.MessageBox;
using ClosedTunnel.Library;
using ClosedTunnel.System3D.Object;
using ClosedTunnel.System3D.TimeLine;
using ClosedTunnel.System3D.Container;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
namespace ClosedTunnel.Sprite.Page
{
	public class GameStage : Sprite
	{
		/// <summary>
		/// Pending timers; each Update calls UpDate on all of them, paused or not.
		/// </summary>
		public List<Wait> waitList = new List<Wait>();
		
		public float speed = 8f;
		public float brightness = 0.05f;
		
		public ItemBox itemBox = new ItemBox();
		public MessageBox messageBox = new MessageBox();
		public NumberBox numberBox = new NumberBox();
		
		public Viewport viewport = new Viewport();
		
		public bool started = false;
		public bool pause = false;
		
		public TextureSprite point;
		
		public bool gameover = false;
		public bool gameclear = false;
		
		public override void Init()
		{
			finishFadeIn = new FinishFadeIn(Start);
			viewport.game = this;
			point = new TextureSprite(TextureLibrary.point);
			point.x = 322;
			point.y = 222;
			
			messageBox.y = 400;
			
			AddChild(viewport);
			AddChild(point);
			AddChild(itemBox);
			AddChild(numberBox);
			AddChild(messageBox);
			
			// Runs when the page finishes fading in: it unpauses and puts the cursor back at 325,
			// 225, the centre of the 650 by 450 view.
			this.finishFadeIn = () =>
			{
				pause = false;
				Mouse.SetPosition(325, 225);
			};
			
			base.Init();
			Hide();
		}
		
		public override void Reset()
		{
			waitList.Clear();
			started = false;
			// A reset page stays paused until its fade-in completes.
			pause = true;
			gameover = false;
			gameclear = false;
			
			base.Reset();
		}
		
		/// <summary>
		/// Edge detector: Space toggles the item box only on the frame the key goes down, not on
		/// every frame it is held.
		/// </summary>
		bool spaceDown;
		public override void Update()
		{
			// Indexed loop that re-reads Count, so a wait that calls AddWait during its update
			// does not break the iteration, and the new wait also runs in this pass.
			for (int i = 0; i < waitList.Count; i++) {
				waitList[i].UpDate();
			}
			
			KeyboardState keyboardState = Keyboard.GetState();
			if(keyboardState.IsKeyDown(Keys.Escape) && !itemBox.visible && !stage.gameover.visible
			   && !this.fadeOutFlag && !gameover && !gameclear && !numberBox.visible) {
				if(!stage.menu.visible && !stage.menu.fadeInFlag) {
					finishFadeOut = new FinishFadeOut(stage.menu.StartFadeIn);
					StartFadeOut();
					pause = true;
					SoundLibrary.Pause();
					stage.main.IsMouseVisible = true;
				}
			} else if(keyboardState.IsKeyDown(Keys.Space) && !stage.menu.visible && !stage.gameover.visible
			   && !this.fadeOutFlag && !gameover && !gameclear) {
				if (!itemBox.visible && !spaceDown && !numberBox.visible) {
					itemBox.StartFadeIn();
					pause = true;
					SoundLibrary.Pause();
					stage.main.IsMouseVisible = true;
				}
				else if(itemBox.visible && !spaceDown && !numberBox.visible) {
					itemBox.StartFadeOut();
					pause = false;
					Mouse.SetPosition(325, 225);
					SoundLibrary.Resume();
					stage.main.IsMouseVisible = false;
				}
				spaceDown = true;
			} else if(!keyboardState.IsKeyDown(Keys.Space)) {
				spaceDown = false;
			}
			
			if (!pause)
				base.Update();
			else {
				if (itemBox.visible) {
					itemBox.Update();
					messageBox.Update();
				}
				else if(numberBox.visible) {
					numberBox.Update();
					messageBox.Update();
				}
					
			}
		}
		
		public void AddWait(Wait wait) {
			wait.game = this;
			waitList.Add(wait);
		}
		
		
		public void Start()
		{
			started = true;
			viewport.world.alpha = 1f;
			stage.main.IsMouseVisible = false;
			AddWait(new Wait(100, delegate { messageBox.Show("奥まで行ってから帰ってこよう。"); }));	
		}
		
		public void Retry()
		{
			viewport.world.Retry();
			gameover = false;
		}
		
		/// <summary>
		/// Fades to the game-over page after a Wait of 50, showing the cursor and pausing sound.
		/// </summary>
		public void GameOver()
		{
			finishFadeOut = new FinishFadeOut(stage.gameover.StartFadeIn);
			AddWait(new Wait(50, new FinishWaiting(delegate {
			                                       	StartFadeOut();
			                                       	stage.main.IsMouseVisible = true;
			                                       	SoundLibrary.Pause();
			                                       })));
		}
	}
}
