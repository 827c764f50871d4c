/*
 * Loads the game's 3D models into shared static ModelBase holders and prepares them for the custom
 * effects. Load must run before any model is drawn. For each mesh it copies the diffuse colour and
 * texture from the pipeline's BasicEffects into the holder's colors, textures and enabled lists.
 * It then swaps every part's effect for LightingEffect, or GhostEffect for the ghost, and sets a
 * fixed projection. The six pickup models are collected in items, which Item indexes by id; fade
 * keeps its BasicEffect.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ClosedTunnel.Sprite;
using ClosedTunnel.System3D.Container;
using ClosedTunnel.System3D.Collision2D;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System;
namespace ClosedTunnel.Library
{
	public class ModelLibrary
	{
		/// <summary>
		/// Holders exist from type initialisation, so other code can keep a reference before Load
		/// runs; Load later fills in model on the same object.
		/// </summary>
		public static ModelBase tunnel = new ModelBase();
		public static ModelBase wire = new ModelBase();
		public static ModelBase fencedoor = new ModelBase();
		public static ModelBase fencedoorclosed = new ModelBase();
		public static ModelBase fencedoorlock = new ModelBase();
		public static ModelBase fencedoorunlock = new ModelBase();
		
		public static ModelBase drum = new ModelBase();
		public static ModelBase brokenDrum = new ModelBase();
		
		public static ModelBase shack = new ModelBase();
		public static ModelBase shackdoor = new ModelBase();
		public static ModelBase safedoor = new ModelBase();
		public static ModelBase box = new ModelBase();
		public static ModelBase ghost = new ModelBase();
		public static ModelBase tunneldoor = new ModelBase();
		public static ModelBase switchdoor = new ModelBase();
		public static ModelBase latch = new ModelBase();
		
		public static ModelBase button = new ModelBase();
		public static ModelBase light = new ModelBase();
		public static ModelBase lightfallen = new ModelBase();
		
		public static ModelBase cover = new ModelBase();
		public static ModelBase coveropen = new ModelBase();
		
		public static ModelBase hinge = new ModelBase();
		public static ModelBase hingecut = new ModelBase();
		
		/// <summary>
		/// Six empty slots until the end of Load replaces the array with the item models in the
		/// order stone, key, pipe, screwdriver, piece, wirecutter; an Item's id is its index here.
		/// </summary>
		public static ModelBase[] items = new ModelBase[6];
		
		public static Model fade;
		
		public static void Load(ContentManager content)
		{
			tunnel.model = content.Load<Model>("Model/Tunnel");

			wire.model = content.Load<Model>("Model/Wire");
			fencedoor.model = content.Load<Model>("Model/FenceDoor");
			fencedoorclosed.model = content.Load<Model>("Model/FenceDoorClosed");
			fencedoorlock.model = content.Load<Model>("Model/FenceDoorLock");
			fencedoorunlock.model = content.Load<Model>("Model/FenceDoorUnlock");
			
			drum.model = content.Load<Model>("Model/Drum");
			brokenDrum.model = content.Load<Model>("Model/BrokenDrum");
			
			shack.model = content.Load<Model>("Model/Shack");
			shackdoor.model = content.Load<Model>("Model/ShackDoor");
			safedoor.model = content.Load<Model>("Model/SafeDoor");
			box.model = content.Load<Model>("Model/Box");
			ghost.model = content.Load<Model>("Model/Ghost");
			tunneldoor.model = content.Load<Model>("Model/TunnelDoor");
			switchdoor.model = content.Load<Model>("Model/SwitchDoor");
			latch.model = content.Load<Model>("Model/Latch");
			
			button.model = content.Load<Model>("Model/Button");
			light.model = content.Load<Model>("Model/Light");
			lightfallen.model = content.Load<Model>("Model/LightFallen");
			
			cover.model = content.Load<Model>("Model/Cover");
			coveropen.model = content.Load<Model>("Model/CoverOpen");
			
			hinge.model = content.Load<Model>("Model/Hinge");
			hingecut.model = content.Load<Model>("Model/HingeCut");
			
			ModelBase stone = new ModelBase();
			ModelBase key = new ModelBase();
			ModelBase pipe = new ModelBase();
			ModelBase screwdriver = new ModelBase();
			ModelBase piece = new ModelBase();
			ModelBase wirecutter = new ModelBase();
			
			stone.model = content.Load<Model>("Model/Stone");
			key.model = content.Load<Model>("Model/Key");
			pipe.model = content.Load<Model>("Model/Pipe");
			screwdriver.model = content.Load<Model>("Model/ScrewDriver");
			piece.model = content.Load<Model>("Model/Piece");
			wirecutter.model = content.Load<Model>("Model/Wirecutter");
			
			fade = content.Load<Model>("Model/Fade");
			
			Effect lightingEffect = content.Load<Effect>("Effect/LightingEffect");
			Effect ghostEffect = content.Load<Effect>("Effect/GhostEffect");
			
			// Every model to be drawn with LightingEffect; ghost and fade are left out because
			// they are handled separately below.
			ModelBase[] modelbase = {tunnel, wire, fencedoor, fencedoorclosed, fencedoorlock, stone, fencedoorunlock,
				key, pipe, drum, brokenDrum, shack, shackdoor, safedoor, box, screwdriver, tunneldoor, switchdoor, latch,
				button, light, lightfallen, piece, cover, coveropen, wirecutter, hinge, hingecut};
			
			
			// 45 degree vertical field of view, aspect 650/450 (about 1.44), near plane 0.3 and
			// far plane 100, set once here for all models.
			Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45f), 650f / 450f, 0.3f, 100f);
			
			foreach (ModelBase m in modelbase) {
				foreach (ModelMesh mesh in m.model.Meshes) {
					// One list per mesh, each holding one entry per effect of that mesh, so
					// colors[mesh][effect] lines up with the model's own order.
					List<Vector3> modelColors = new List<Vector3>();
					List<Texture2D> modelTextures = new List<Texture2D>();
					List<Boolean> modelEnabled = new List<Boolean>();
					
					foreach (Effect basicEffect in mesh.Effects) {
						// The cast throws InvalidCastException if a mesh carries any effect other
						// than BasicEffect, so models must be built with the default pipeline
						// effect.
						BasicEffect e = (BasicEffect)basicEffect;
						modelColors.Add(e.DiffuseColor);
						modelTextures.Add(e.Texture);
						modelEnabled.Add(e.Texture != null);
					}
					// Recorded before the swap below, because afterwards the BasicEffect values
					// can no longer be reached through the mesh.
					m.colors.Add(modelColors);
					m.textures.Add(modelTextures);
					m.enabled.Add(modelEnabled);
					
					// Every part of every listed model shares the single lightingEffect instance,
					// so mesh.Effects now yields that one object and the Projection set next is
					// one shared value.
					foreach (ModelMeshPart part in mesh.MeshParts)
						part.Effect = lightingEffect;
					foreach (Effect effect in mesh.Effects)
						effect.Parameters["Projection"].SetValue(projection);
				}
			}
			// Same capture as above for the ghost, but its parts get ghostEffect.
			foreach (ModelMesh mesh in ghost.model.Meshes) {
				List<Vector3> modelColors = new List<Vector3>();
				List<Texture2D> modelTextures = new List<Texture2D>();
				List<Boolean> modelEnabled = new List<Boolean>();
				
				foreach (Effect basicEffect in mesh.Effects) {
					BasicEffect e = (BasicEffect)basicEffect;
					modelColors.Add(e.DiffuseColor);
					modelTextures.Add(e.Texture);
					modelEnabled.Add(e.Texture != null);
				}
				ghost.colors.Add(modelColors);
				ghost.textures.Add(modelTextures);
				ghost.enabled.Add(modelEnabled);
				
				foreach (ModelMeshPart part in mesh.MeshParts)
					part.Effect = ghostEffect;
				foreach (Effect effect in mesh.Effects)
					effect.Parameters["Projection"].SetValue(projection);
			}
			
			{
				// fade keeps BasicEffect, so its typed Projection property is set directly instead
				// of through an effect parameter.
				Model[] modelList = {fade};
				foreach (Model model in modelList) {
					foreach (ModelMesh mesh in model.Meshes)
						foreach (BasicEffect effect in mesh.Effects)
							effect.Projection = projection;
				}
				items = new ModelBase[]{stone, key, pipe, screwdriver, piece, wirecutter};
			}
			
		}
	}
}
