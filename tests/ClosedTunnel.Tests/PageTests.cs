using System;
using System.Diagnostics;
using ClosedTunnel.Library;
using Xunit;

namespace ClosedTunnel.Tests
{
	/// <summary>The pages: title, how to play, setting, quit, the in-game menu, game over and clear.</summary>
	public class PageTests
	{
		[Fact]
		public void HowToPlay_FadesInFromTheTitleAndBackReturnsToIt()
		{
			GameHost host = GameHost.Get().ToTitle();
			host.Click(325, 230);
			host.Shown(m => m.stage.howtoplay);
			Assert.False(host.Do(m => m.stage.title.visible));
			host.Click(325, 410);
			host.Shown(m => m.stage.title);
			Assert.False(host.Do(m => m.stage.howtoplay.visible));
		}

		[Fact]
		public void Setting_AppliesTheBarsWhenReleasedUndoAndTheCrosshairToggle()
		{
			GameHost host = GameHost.Get().ToTitle();
			host.Click(325, 300);
			host.Shown(m => m.stage.setting);
			host.Do(m => m.stage.game.speed = 8);
			// Dragging the speed bar to the left end gives the slowest turning, reversed: 16 - 4.
			Drag(host, 445, 133, 300);
			Assert.Equal(12f, host.Do(m => m.stage.game.speed), 3);
			// Undo puts the bar back at 8 and applies it at once.
			host.Click(500, 180);
			Assert.Equal(8f, host.Do(m => m.stage.game.speed), 3);
			Drag(host, 445, 73, 300);
			Assert.Equal(0f, host.Do(m => SoundLibrary.volume), 3);
			Drag(host, 380, 223, 600);
			Assert.Equal(0.5f, host.Do(m => m.stage.game.brightness), 3);
			host.Click(430, 280);
			Assert.False(host.Do(m => m.stage.game.point.visible));
			host.Shown(m => m.stage.setting);
			host.Click(408, 280);
			Assert.True(host.Do(m => m.stage.game.point.visible));
			host.Do(m => SoundLibrary.SetVolume(0.5f));
			host.Shown(m => m.stage.setting);
			host.Click(325, 410);
			host.Shown(m => m.stage.title);
		}

		static void Drag(GameHost host, int x, int y, int toX)
		{
			host.Move(x, y);
			GameHost.XDoTool("mousedown 1");
			host.Frames(3);
			host.Move(toX, y);
			GameHost.XDoTool("mouseup 1");
			host.Frames(3);
		}

		[Fact]
		public void Quit_FadesTheTitleOutAndEndsTheProgram()
		{
			// The program runs as its own process on a display of its own, since a process holds
			// one game. Its window is centred: Quit, at (325, 360) in it, is at (512, 519).
			using (Process xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 1024x768x24") { RedirectStandardOutput = true })) {
				string display = ":" + xvfb.StandardOutput.ReadLine();
				var start = new ProcessStartInfo("dotnet", "ClosedTunnel.dll") { WorkingDirectory = AppContext.BaseDirectory };
				start.Environment["DISPLAY"] = display;
				using (Process game = Process.Start(start)) {
					try {
						// Until the title takes clicks, they do nothing; SDL sees the pointer move
						// only with the first press, so the second press clicks.
						for (int i = 0; i < 60 && !game.HasExited; i++) {
							GameHost.XDoTool("mousemove 512 519 mousedown 1 sleep 0.1 mouseup 1 sleep 0.1 mousedown 1 sleep 0.1 mouseup 1", display);
							game.WaitForExit(500);
						}
						Assert.True(game.HasExited);
						Assert.Equal(0, game.ExitCode);
					} finally {
						if (!game.HasExited)
							game.Kill();
						xvfb.Kill();
					}
				}
			}
		}

		[Fact]
		public void Menu_OpensOnEscapeAndLeadsToEachPageAndBack()
		{
			GameHost host = GameHost.Get().NewGame();
			host.Key("Escape");
			host.Shown(m => m.stage.menu);
			Assert.True(host.Do(m => m.stage.game.pause && !m.stage.game.visible && m.IsMouseVisible));
			// How to play and Setting return to the menu once a game has started.
			host.Click(325, 110);
			host.Shown(m => m.stage.howtoplay);
			host.Click(325, 410);
			host.Shown(m => m.stage.menu);
			host.Click(325, 170);
			host.Shown(m => m.stage.setting);
			host.Click(325, 410);
			host.Shown(m => m.stage.menu);
			host.Click(325, 230);
			host.InGame();
			Assert.False(host.Do(m => m.stage.menu.visible));
			host.Key("Escape");
			host.Shown(m => m.stage.menu);
			BackToTitleAsksFirst(host, 410, m => m.stage.menu);
		}

		/// <summary>
		/// Back to title (at y backY) shows the confirmation page: No returns to the page it came
		/// from, Yes goes to the title.
		/// </summary>
		static void BackToTitleAsksFirst(GameHost host, int backY, Func<Main, Sprite.Sprite> from)
		{
			host.Click(325, backY);
			host.Shown(m => m.stage.information);
			host.Click(325, 330);
			host.Shown(from);
			host.Click(325, backY);
			host.Shown(m => m.stage.information);
			host.Click(325, 270);
			host.Shown(m => m.stage.title);
		}

		[Fact]
		public void GameOver_RetryRestartsFromTheCheckpointAndBackToTitleAsksFirst()
		{
			GameHost host = GameHost.Get().NewGame();
			// Checkpoint 1 (the switch pressed) restarts at z -2, facing into the tunnel.
			host.Do(m => {
				GameHost.World(m).flags.checkCount = 1;
				m.stage.game.pause = true;
				m.stage.game.GameOver();
			});
			host.Shown(m => m.stage.gameover);
			host.Click(325, 220);
			host.InGame();
			Assert.Equal(-2f, host.Do(m => GameHost.World(m).camera.position.Z), 3);
			Assert.False(host.Do(m => m.stage.game.gameover || m.stage.gameover.visible));
			host.Do(m => {
				m.stage.game.pause = true;
				m.stage.game.GameOver();
			});
			host.Shown(m => m.stage.gameover);
			BackToTitleAsksFirst(host, 280, m => m.stage.gameover);
		}
	}
}
