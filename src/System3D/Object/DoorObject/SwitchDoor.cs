/*
 * Door fixed by screws. Clicking it while locked unlocks it and hides the world's latch only if
 * item 3 is selected in the item box; otherwise a message says it is fixed. Opening plays 3D sound
 * 6.
 */
using ClosedTunnel.Library;
using Microsoft.Xna.Framework;

namespace ClosedTunnel.System3D.Object.DoorObject
{
	public class SwitchDoor : Door
	{
		public SwitchDoor()
			: base(ModelLibrary.switchdoor)
		{

		}

		protected override void MouseDown()
		{
			base.MouseDown();
			if (locked)
			{
				if (world.game.itemBox.Selected(3))
				{
					locked = false;
					world.latch.visible = false;
                    world.game.messageBox.Show("ネジを外した。");
				}
				else
				{
					world.game.messageBox.Show("ネジで固定されている。");
				}
			}
		}
		
		public override void Open ()
		{
            PlaySound3D(6);

		    base.Open ();
		}
	}
}
