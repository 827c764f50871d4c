/*
 * A drum that is swapped for its broken model the first time the intact drum's Distance(3f) check
 * passes, playing sound 4 at a fixed world point.
 */
using ClosedTunnel.System3D.Container;
using ClosedTunnel.Library;
using Microsoft.Xna.Framework;
namespace ClosedTunnel.System3D.Object.WorldObject
{
	public class Drum : Container3D
	{
		private ModelObject drum;
		private ModelObject broken;
		
		public override void Init()
		{
			drum = new ModelObject(ModelLibrary.drum);
			broken = new ModelObject(ModelLibrary.brokenDrum);
			
			drum.UpDateAABB();
			AddChild(drum);
			AddChild(broken);
			base.Init();
		}
		
		public override void Reset()
		{
			base.Reset();
			broken.visible = false;
		}
		
		public override void UpDate()
		{
			// The broken.visible test limits the swap to once, until Reset hides the broken model
			// again.
			if (drum.Distance(3f) && broken.visible == false) {
				SoundLibrary.Play3D(4, new Vector3(5.9f, 1.7f, -58.5f), world.camera.position,
				                    world.camera.vector);
				drum.visible = false;
				broken.visible = true;
			}
			base.UpDate();
		}
	}
}
