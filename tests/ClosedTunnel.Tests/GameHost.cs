using System;
using System.Diagnostics;
using System.Threading;
using ClosedTunnel;
using Microsoft.Xna.Framework;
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
		Thread thread;

		GameHost(Main main) : base(main)
		{
			this.main = main;
		}

		/// <summary>The running game, started anew when none runs (the first test, or after Quit).</summary>
		public static GameHost Get()
		{
			if (current == null || !current.thread.IsAlive) {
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
				host.thread = thread;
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
			if (captureWanted) {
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
				Assert.True(i < maxFrames, "the game never reached the state");
				Frames(1);
			}
		}

		/// <summary>The back buffer as the next frame's Draw leaves it, before it is presented.</summary>
		public Color[] Capture()
		{
			capture = null;
			captureWanted = true;
			var clock = Stopwatch.StartNew();
			while (capture == null) {
				Assert.True(clock.ElapsedMilliseconds < 30000, "no frame was drawn");
				Thread.Sleep(5);
			}
			return capture;
		}

		public static void XDoTool(string arguments)
		{
			using (var process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false })) {
				process.WaitForExit();
			}
		}

		/// <summary>Moves the X pointer to (x, y) of the game's window.</summary>
		public void Move(int x, int y)
		{
			Rectangle bounds = Do(m => m.Window.ClientBounds);
			XDoTool("mousemove " + (bounds.X + x) + " " + (bounds.Y + y));
			Frames(2);
		}

		/// <summary>A left click at (x, y) of the window, held and released over a few frames.</summary>
		public void Click(int x, int y)
		{
			Move(x, y);
			XDoTool("mousedown 1");
			Frames(3);
			XDoTool("mouseup 1");
			Frames(2);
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
