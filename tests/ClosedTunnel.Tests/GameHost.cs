using System;
using System.Diagnostics;
using System.Threading;
using ClosedTunnel;
using ClosedTunnel.Sprite.Page;
using ClosedTunnel.System3D.Object;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClosedTunnel.Tests
{
	/// <summary>
	/// Runs the real game as Program does (new Main, Run) on a thread of its own, under the X display
	/// that .ci/run starts, and lets a test act on it between frames: Do runs on the game's thread in
	/// the Update of this component, which Main's base.Update calls each frame after the stage.
	/// Input is real: xdotool moves the X pointer, presses buttons and keys.
	/// </summary>
	public sealed class GameHost : DrawableGameComponent
	{
		static GameHost current;
		public readonly Main main;
		public int frames;
		Action pending;
		Exception error;
		readonly ManualResetEventSlim done = new ManualResetEventSlim();
		Color[] capture;
		bool captureWanted;
		Action<Main> captureDraw;
		/// <summary>The back buffer of the game's first frame.</summary>
		public Color[] firstFrame;

		GameHost(Main main) : base(main)
		{
			this.main = main;
		}

		/// <summary>The running game, started by the first test that asks (one process holds one game).</summary>
		public static GameHost Get()
		{
			if (current == null) {
				var started = new ManualResetEventSlim();
				GameHost host = null;
				var thread = new Thread(() => {
					using (Main game = new Main()) {
						host = new GameHost(game);
						game.Components.Add(host);
						started.Set();
						game.Run();
					}
				});
				thread.Start();
				started.Wait();
				current = host;
			}
			return current;
		}

		public override void Update(GameTime gameTime)
		{
			frames++;
			Action action = Interlocked.Exchange(ref pending, null);
			if (action != null) {
				try { action(); } catch (Exception e) { error = e; }
				done.Set();
			}
		}

		public override void Draw(GameTime gameTime)
		{
			if (firstFrame == null) {
				firstFrame = new Color[650 * 450];
				GraphicsDevice.GetBackBufferData(firstFrame);
			}
			if (captureWanted) {
				if (captureDraw != null) {
					GraphicsDevice.Clear(Color.Black);
					captureDraw(main);
				}
				var pixels = new Color[650 * 450];
				GraphicsDevice.GetBackBufferData(pixels);
				capture = pixels;
				captureWanted = false;
			}
		}

		public T Do<T>(Func<Main, T> function)
		{
			T result = default(T);
			Do(m => { result = function(m); });
			return result;
		}

		public void Do(Action<Main> action)
		{
			error = null;
			done.Reset();
			pending = () => action(main);
			Assert.True(done.Wait(30000), "the game ran no frame");
			if (error != null)
				throw new Exception("on the game's thread", error);
		}

		public void Frames(int count)
		{
			int target = Do(m => frames) + count;
			var clock = Stopwatch.StartNew();
			while (Do(m => frames) < target) {
				Assert.True(clock.ElapsedMilliseconds < 60000, "the game stopped running frames");
				Thread.Sleep(5);
			}
		}

		/// <summary>Waits, a frame at a time, until condition holds on the game's thread.</summary>
		public void Until(Func<Main, bool> condition, int maxFrames = 600)
		{
			for (int i = 0; !Do(condition); i++) {
				if (i >= maxFrames)
					throw new TimeoutException("the game never reached the state");
				Frames(1);
			}
		}

		/// <summary>
		/// The back buffer as the next frame's Draw leaves it, before it is presented; or, with draw,
		/// as draw leaves it on a black screen.
		/// </summary>
		public Color[] Capture(Action<Main> draw = null)
		{
			capture = null;
			captureDraw = draw;
			captureWanted = true;
			var clock = Stopwatch.StartNew();
			while (capture == null) {
				Assert.True(clock.ElapsedMilliseconds < 30000, "no frame was drawn");
				Thread.Sleep(5);
			}
			return capture;
		}

		bool loaded;

		/// <summary>Waits for the loading thread and the title's first fade-in.</summary>
		public GameHost Title()
		{
			if (!loaded)
				Until(m => !Field<bool>(m, "loadingFlag") && m.stage.title.visible && m.stage.title.alpha == 1 && m.stage.clickable, 3000);
			loaded = true;
			return this;
		}

		/// <summary>Hides whatever page the last test left, then runs then on the game's thread.</summary>
		void Leave(Action<Stage> then)
		{
			Title();
			Do(m => {
				Stage stage = m.stage;
				foreach (Sprite.Sprite page in new Sprite.Sprite[] { stage.title, stage.howtoplay, stage.setting, stage.menu, stage.information, stage.gameover, stage.gameclear, stage.game }) {
					page.fadeInFlag = page.fadeOutFlag = false;
					page.Hide();
				}
				then(stage);
			});
		}

		/// <summary>Back to the title page, as Information's Yes brings it.</summary>
		public GameHost ToTitle()
		{
			Leave(stage => {
				stage.BackTitle();
				stage.title.StartFadeIn();
			});
			return Shown(m => m.stage.title);
		}

		/// <summary>A fresh game, begun as Title's Start begins it: game.Reset, then stage.Start.</summary>
		public GameHost NewGame()
		{
			Leave(stage => {
				stage.game.Reset();
				stage.Start();
			});
			return InGame();
		}

		/// <summary>Waits until the game page has faded in and play runs.</summary>
		public GameHost InGame()
		{
			Until(m => m.stage.game.alpha == 1 && !m.stage.game.pause);
			return this;
		}

		/// <summary>Waits until the page has faded in and takes clicks.</summary>
		public GameHost Shown(Func<Main, Sprite.Sprite> page)
		{
			Until(m => page(m).visible && page(m).alpha == 1 && !page(m).fadeInFlag && m.stage.clickable);
			return this;
		}

		/// <summary>Waits until the page has faded out.</summary>
		public void Gone(Func<Main, Sprite.Sprite> page)
		{
			Until(m => !page(m).visible);
		}

		public static World World(Main m)
		{
			return m.stage.game.viewport.world;
		}

		/// <summary>A private field of the game's, for what it shows no other way.</summary>
		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>Puts the player at (x, z) facing (toX, toZ).</summary>
		public void Face(float x, float z, float toX, float toZ)
		{
			Stand(x, z, MathHelper.ToDegrees((float)Math.Atan2(toX - x, toZ - z)));
		}

		/// <summary>Puts the player at (x, z), turned to yaw and pitch (degrees), as a checkpoint does.</summary>
		public void Stand(float x, float z, float yaw, float pitch = 0)
		{
			Do(m => {
				Camera camera = World(m).camera;
				camera.position = new Vector3(x, 1.7f, z);
				camera.yaw = yaw;
				camera.pitch = pitch;
			});
			Frames(2);
		}

		/// <summary>Selects item id in the item box, as clicking its slot does.</summary>
		public void Select(int id)
		{
			Do(m => {
				m.stage.game.itemBox.selectFlag = true;
				m.stage.game.itemBox.selectId = id;
			});
		}

		/// <summary>A left click where the player looks.</summary>
		public void Press()
		{
			XDoTool("mousedown 1");
			Frames(3);
			XDoTool("mouseup 1");
			Frames(2);
		}

		/// <summary>Runs xdotool (on the tests' display, or on display) and returns what it prints.</summary>
		public static string XDoTool(string arguments, string display = null)
		{
			var start = new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true };
			if (display != null)
				start.Environment["DISPLAY"] = display;
			using (var process = Process.Start(start)) {
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output.Trim();
			}
		}

		/// <summary>
		/// Moves the pointer to (x, y) of the game's window. The game's own Mouse.SetPosition warps
		/// it: SDL under Xvfb does not see a pointer moved by xdotool until its next button event.
		/// </summary>
		public void Move(int x, int y)
		{
			Do(m => Mouse.SetPosition(x, y));
			Frames(2);
		}

		/// <summary>A left click at (x, y) of the window, held and released over a few frames.</summary>
		public void Click(int x, int y)
		{
			Move(x, y);
			Press();
		}

		/// <summary>Holds a key (an X keysym name such as Escape, space, w) for some frames.</summary>
		public void Key(string key, int holdFrames = 3)
		{
			XDoTool("keydown " + key);
			Frames(holdFrames);
			XDoTool("keyup " + key);
			Frames(2);
		}
	}
}
