/*
 * Item panel holding six ItemUnit slots with their inspection texts, plus the id of the selected
 * item. Init must run before UpdateVisible. UpdateVisible copies the world's per-item flags onto
 * slot visibility each time it is called.
 */
using ClosedTunnel.Library;

namespace ClosedTunnel.Sprite.Control
{
	public class ItemBox : BlackSprite
	{
		public int selectId;
		public bool selectFlag;
		public ItemUnit[] items = new ItemUnit[6];

		public ItemBox()
			: base(0.5f,650,450)
		{
		}

		public override void Reset()
		{
			base.Reset();
			selectId = 0;
			selectFlag=false;
			Hide();
		}

		public override void Init()
		{
			TextureSprite back = new TextureSprite(TextureLibrary.item);
			back.x = 10;
			back.y = 10;
			AddChild(back);
			
			for(int index=0;index<6;index++)
			{
				items[index] = new ItemUnit(index);
				// Slots form a 3-by-2 grid 200 pixels apart; index 4 lands at (250, 250).
				items[index].x= 50 + 200 * (index % 3);
				items[index].y= 50 + 200 * (index / 3);
				AddChild(items[index]);
			}

			items[0].clickMessage="拾った石だ。";
			items[1].clickMessage="落ちていた鍵だ。";
			items[2].clickMessage="錆びた鉄パイプだ。";
			items[3].clickMessage="金庫の中に入っていたドライバーだ。";
			items[4].clickMessage="鋭くとがっている。";
			items[5].clickMessage="大きめのワイヤーカッターだ。";

			base.Init();
		}

		public bool Selected(int id)
		{
			// An id only counts while selection is active.
			return selectFlag && selectId == id;
		}
		
		public void UpdateVisible()
		{
		    for(int index=0;index<6;index++)
		    {
		     items[index].visible=  stage.game.viewport.world.flags.items[index];   
		    }
		}
	}
}
