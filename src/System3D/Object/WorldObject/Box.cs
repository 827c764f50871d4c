/*
 * A box that slides once along z, 0.01 per update, the first time Looking() and Distance(2f) both
 * hold; Reset re-arms it. Starting from z 0, it stops after about 21 steps.
 */
using ClosedTunnel.System3D.Container;
using ClosedTunnel.Library;
namespace ClosedTunnel.System3D.Object.WorldObject
{
	public class Box : ClickContainer
	{
		bool moved;
		bool moving;
		
		public Box() : base(ModelLibrary.box)
		{
		}
		
		public override void Reset()
		{
			base.Reset();
			moved = false;
			moving = false;
		}
		
		public override void UpDate()
		{
			if (!moved && Looking() && Distance(2f)) {
				moving = true;
				moved = true;
				PlaySound3D(7);
			}
			if (moving) {
				z -= 0.01f;
				if (z < -0.2f) {
					moving = false;
				}
			}
			base.UpDate();
		}
		
		
	}
}
