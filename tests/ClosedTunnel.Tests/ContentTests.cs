using ClosedTunnel.Library;
using ClosedTunnel.System3D.Object;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ClosedTunnel.Tests
{
	public class ContentTests
	{
		[Fact]
		public void Loading_LoadsEveryAssetAndFadesTheTitleIn()
		{
			GameHost host = GameHost.Get().ToTitle();
			Assert.True(host.Do(m => TextureLibrary.numbers[9] != null && TextureLibrary.japanese != null && SoundLibrary.soundInstance.Count >= 13 && ModelLibrary.items[5].model != null && ModelLibrary.fade != null));
			Color[] screen = host.Capture();
			// The title texture's white border at (67, 30), and the Start button's at (280, 150).
			Assert.Equal(Color.White, screen[30 * 650 + 67]);
			Assert.Equal(Color.White, screen[150 * 650 + 280]);
		}

		[Fact]
		public void LightingEffect_LightsAModelWhereTheFlashlightPointsOnly()
		{
			GameHost host = GameHost.Get().NewGame();
			// The button's placeholder box stands at the origin; the player at (0, 1.7, 6) faces it.
			host.Stand(0, 6, 180);
			host.Do(m => m.stage.game.brightness = 0.05f);
			Color[] lit = host.Capture(m => Draw(m, new Vector3(0, -0.08f, -1)));
			Color[] dark = host.Capture(m => Draw(m, new Vector3(0, 0, 1)));
			int centre = 225 * 650 + 325, corner = 10 * 650 + 10;
			Assert.True(lit[centre].R > 100, "lit: " + lit[centre]);
			Assert.True(dark[centre].R < 30, "dark: " + dark[centre]);
			Assert.True(dark[centre].R > 0, "the ambient light is gone: " + dark[centre]);
			Assert.Equal(Color.Black, lit[corner]);
		}

		static void Draw(Main m, Vector3 direction)
		{
			World world = GameHost.World(m);
			world.camera.UpDateView();
			world.light.direction = direction;
			m.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
			world.button.Draw();
		}
	}
}
