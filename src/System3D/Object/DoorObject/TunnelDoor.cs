/*
 * The tunnel door model: it plays sound 0 when Close starts and sound 9 when closing finishes.
 */
using ClosedTunnel.System3D.Container;
using ClosedTunnel.Library;
namespace ClosedTunnel.System3D.Object.DoorObject
{
	public class TunnelDoor : Door
	{
		public TunnelDoor() : base(ModelLibrary.tunneldoor) {
			this.finishClosing = () => {
				PlaySound3D(9);
			};
		}
		
		public override void Close() {
			PlaySound3D(0);
			base.Close();
		}
	}
}
