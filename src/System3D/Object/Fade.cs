/*
 * Draws the fade model 20 times, from z 15 down to 13.1 in 0.1 steps, with alpha falling from 1 to
 * 0.05, stacking layers into a gradual fade.
 */
using System;
using Microsoft.Xna.Framework;
using ClosedTunnel.System3D.Container;
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Library;
namespace ClosedTunnel.System3D.Object
{
	public class Fade : Container3D
	{
		private Model model;
		public override void Init()
		{
			model = ModelLibrary.fade;
			base.Init();
		}
		public override void Draw()
		{
			for (int i = 0; i < 20; i++)
			{
				foreach (ModelMesh mesh in model.Meshes)
				{
					foreach (Effect effect in mesh.Effects)
					{
						// The cast requires the model's effects to be BasicEffect.
						BasicEffect basic = (BasicEffect)effect;
						basic.World = Matrix.CreateTranslation(0, 0, 15 - i * 0.1f);
						basic.View = world.camera.view;
						basic.Alpha = 1 - 0.05f * i;
					}
					mesh.Draw();
				}
			}
			base.Draw();
		}
	}
}
