/*
 * Switch in the world whose first press after the switch door opens sets lightFell and plays a
 * sound. It also schedules a 160-frame wait, after which the tunnel light is swapped for its
 * fallen model, a piece appears and a crash sound plays. The flag is set at once, so later presses
 * only reach base.MouseDown.
 */
using ClosedTunnel.Library;
using ClosedTunnel.System3D.Container;
using ClosedTunnel.System3D.TimeLine;
using Microsoft.Xna.Framework;

namespace ClosedTunnel.System3D.Object.WorldObject
{
	public class Button : ClickContainer
	{
		public Button()
			: base(ModelLibrary.button)
		{

		}
		
		public override void Init()
		{
			UpDateAABB();
			base.Init();
		}

		protected override void MouseDown()
		{
			if (world.doors.switchDoor.opened == true && !world.flags.lightFell)
			{
				world.flags.lightFell=true;

				SoundLibrary.Play3D(6,new Vector3(3.3f,1.7f,-1.5f),world.camera.position,world.camera.vector);
                world.game.messageBox.Show("スイッチを押した。・・・何も起こらないか？");
                world.game.AddWait(
                    new Wait(
                    160, 
                    () =>
				{
					world.tunnelLight.visible = false;
					world.lightFallen.visible = true;
                    world.piece.visible = true;
                    SoundLibrary.Play3D(10, new Vector3(0, 1.7f, -15), world.camera.position, world.camera.vector);
                    world.game.messageBox.Show("何かが壊れる音がした。");
                })
                    );
                world.flags.checkCount=1;
			}
            
			base.MouseDown();
		}
	}
}
