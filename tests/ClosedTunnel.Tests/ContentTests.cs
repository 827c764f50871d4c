using System.Collections.Generic;
using ClosedTunnel.Library;
using ClosedTunnel.System3D.Container;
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
			// 0.05 is the bottom of the brightness range, so the flashlight must do most of the
			// lighting.
			host.Do(m => m.stage.game.brightness = 0.05f);
			// The player stands at z 6 facing 180, so a light along -Z, tipped slightly down,
			// points at the box; +Z points away from it.
			Color[] lit = host.Capture(m => Draw(m, new Vector3(0, -0.08f, -1)));
			Color[] dark = host.Capture(m => Draw(m, new Vector3(0, 0, 1)));
			// The centre of the 650x450 frame, where the box is in view, and a corner pixel that
			// the model never covers.
			int centre = 225 * 650 + 325, corner = 10 * 650 + 10;
			Assert.True(lit[centre].R > 100, "lit: " + lit[centre]);
			Assert.True(dark[centre].R < 30, "dark: " + dark[centre]);
			// With the light turned away, a trace of red must remain, so the ambient term is still
			// applied.
			Assert.True(dark[centre].R > 0, "the ambient light is gone: " + dark[centre]);
			Assert.Equal(Color.Black, lit[corner]);
		}

		[Fact]
		public void ModelObject_BoxesTheVerticesOfEveryMeshPart()
		{
			GameHost host = GameHost.Get().Title();
			// Two meshes, each with its own buffer; the second one's part starts at its second vertex.
			ModelObject box = host.Do(m => {
				var meshes = new List<ModelMesh>();
				// Mesh one counts both its corners. Mesh two has offset 1 and one vertex, so only
				// (3, 0, 0) counts. If the offset were ignored, (50, 50, 50) would push the max
				// corner to 50.
				foreach (Vector3[] corners in new[] { new[] { new Vector3(-1, 0, 0), new Vector3(0, 1, 1) }, new[] { new Vector3(50, 50, 50), new Vector3(3, 0, 0) } }) {
					var buffer = new VertexBuffer(m.GraphicsDevice, VertexPositionNormalTexture.VertexDeclaration, 2, BufferUsage.None);
					buffer.SetData(new[] { new VertexPositionNormalTexture(corners[0], Vector3.Up, Vector2.Zero), new VertexPositionNormalTexture(corners[1], Vector3.Up, Vector2.Zero) });
#pragma warning disable CS0618
					var part = new ModelMeshPart { VertexBuffer = buffer, VertexOffset = meshes.Count, NumVertices = 2 - meshes.Count };
#pragma warning restore CS0618
					meshes.Add(new ModelMesh(m.GraphicsDevice, new List<ModelMeshPart> { part }));
				}
				var model = new ModelObject(new ModelBase { model = new Model(m.GraphicsDevice, new List<ModelBone>(), meshes) });
				model.UpDateAABB();
				return model;
			});
			Assert.Equal(new Vector3(-1, 0, 0), box.minCorner);
			Assert.Equal(new Vector3(3, 1, 1), box.maxCorner);
		}

		static void Draw(Main m, Vector3 direction)
		{
			World world = GameHost.World(m);
			// The view is rebuilt from the camera that Stand placed before anything is drawn.
			world.camera.UpDateView();
			world.light.direction = direction;
			// Earlier 2D drawing may leave depth testing off; the box's faces need it to hide one
			// another.
			m.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
			world.button.Draw();
		}
	}
}
