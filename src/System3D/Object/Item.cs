/*
 * A pickup in the world. Clicking it sets its flag, shows getMessage, refreshes the item box,
 * plays sound 4 and hides the pickup.
 */
using ClosedTunnel.System3D.Container;
using ClosedTunnel.Library;
namespace ClosedTunnel.System3D.Object
{
	public class Item : ClickContainer
	{
		private int id;
		
		public string getMessage = "";
		
		/// <summary>
		/// ModelLibrary.Load must have run first, or items[id] is still null.
		/// </summary>
		public Item(int id) : base(ModelLibrary.items[id])
		{
			this.id = id;
		}
		
		public override void Init()
		{
			UpDateAABB();
			base.Init();
		}
		
		protected override void MouseDown()
		{
			world.flags.items[id] = true;
			world.game.messageBox.Show(getMessage);
			world.game.itemBox.UpdateVisible();
			SoundLibrary.Play(4);
			visible = false;
		}
	}
}
