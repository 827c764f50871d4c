/*
 * A safe door opened by the number panel: Init points the panel's openFunction at Open, so a
 * correct code unlocks the door, closes the panel, shows a message, reveals the screwdriver and
 * swings the door open.
 */
using System;
using Microsoft.Xna.Framework;
using ClosedTunnel.Library;
using ClosedTunnel.Sprite.Control;
namespace ClosedTunnel.System3D.Object.DoorObject
{
	public class SafeDoor : Door
	{
		public SafeDoor()
		  : base(ModelLibrary.safedoor)
		{
		}
		public override void Init()
		{
			world.game.numberBox.openFunction = Open;
			base.Init();
		}
		protected override void MouseDown()
		{
			// Only clicks from camera X below -5.2 bring up the panel, pausing the game and
			// showing the cursor.
			if (locked && world.camera.position.X < -5.2f)
			{
				world.game.numberBox.SetZero();
				world.game.numberBox.StartFadeIn();
				world.game.pause = true;
				world.game.stage.main.IsMouseVisible = true;
				world.game.messageBox.Show("番号を合わせないと開かないみたいだ。");
			}
			base.MouseDown();
		}
		public override void Open()
		{
			locked = false;
			world.game.numberBox.Close();
			world.game.messageBox.Show("番号が合ったみたいだ。");
			world.shack.screwdriver.mouseDown = true;
			world.shack.screwdriver.visible = true;
			PlaySound3D(6);
			base.Open();
		}
	}
}
