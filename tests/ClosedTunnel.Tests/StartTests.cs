/*
 * Waits for the game's first frame and checks the window title, the 650×450 back buffer and
 * multisampling. It then checks that the only bright pixels are in the corner from (530, 420)
 * onward.
 */
using System.Linq;
using ClosedTunnel;
using Microsoft.Xna.Framework;
using Xunit;

namespace ClosedTunnel.Tests
{
	public class StartTests
	{
		[Fact]
		public void Start_OpensTheWindowAndDrawsNowLoadingWithItsFont()
		{
			GameHost host = GameHost.Get();
			host.Until(m => host.firstFrame != null);
			Color[] first = host.firstFrame;
			Assert.Equal("塞がれた廃トンネル", host.Do(m => m.Window.Title));
			Assert.Equal(new Point(650, 450), host.Do(m => new Point(m.GraphicsDevice.PresentationParameters.BackBufferWidth, m.GraphicsDevice.PresentationParameters.BackBufferHeight)));
			Assert.True(host.Do(m => m.GraphicsDevice.PresentationParameters.MultiSampleCount) > 0);
			// "Now Loading" is drawn in white at (530, 420) on black, and nothing else is.
			int label = 0, elsewhere = 0;
			for (int i = 0; i < first.Length; i++) {
				if (first[i].R < 128) continue;
				// The frame is stored row by row, 650 pixels wide, so i % 650 is x and i / 650 is
				// y.
				if (i % 650 >= 530 && i / 650 >= 420) label++; else elsewhere++;
			}
			Assert.True(label > 50, "label pixels: " + label);
			Assert.Equal(0, elsewhere);
		}
	}
}
