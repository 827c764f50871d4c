/*
 * An inventory slot showing the texture TextureLibrary.items[id]. Clicking it toggles a dark-red
 * selection frame and records the choice in stage.game.itemBox through selectFlag and selectId.
 * Selecting a unit fades out the frame of every other visible unit in itemBox.items.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using ClosedTunnel.Library;

namespace ClosedTunnel.Sprite.Control
{
    public class ItemUnit : ButtonSprite
    {
        public TextureSprite select;
        int id;
        public string clickMessage = "";
         
        /// <summary>
        /// The texture is looked up in the base constructor, so TextureLibrary must already be
        /// loaded when a unit is built.
        /// </summary>
        public ItemUnit(int id)
            :base(TextureLibrary.items[id])
        {
            this.id = id;          
        }

        /// <summary>
        /// This depends on Init having run, because select is only created there.
        /// </summary>
        public override void Reset()
        {
            visible = false;
            select.visible = false;
            base.Reset();
        }

        public override void Init()
        {
            mouseDownFunction = Click;

            select = new TextureSprite(TextureLibrary.select);
            // The frame is shifted 15 pixels up and left so that it surrounds the item image.
            select.x = -15;select.y = -15;
            select.color = Color.DarkRed;
            select.setClickable = true;
            select.Hide();

            AddChild(select);

            base.Init();
        }

        public void Click()
        {
            // A visible frame means this unit is the current selection, so the click deselects it.
            // Otherwise the unit shows its message, becomes the selection and clears the other
            // frames before fading its own frame in.
            if (select.visible)
            {
                select.StartFadeOut();
                stage.game.itemBox.selectFlag = false;
            }
            else
            {
                stage.game.messageBox.Show(clickMessage);
                stage.game.itemBox.selectFlag = true;
                stage.game.itemBox.selectId = id;
                foreach (ItemUnit unit in stage.game.itemBox.items)
                {
                    if (unit.id != id)
                    {
                        if (unit.select.visible)
                        {
                            unit.select.StartFadeOut();
                        }
                    }
                }
                select.StartFadeIn();
            }
        }
    }
}
