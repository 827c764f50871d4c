/*
 * The end screen. It starts hidden and shows a clear banner, a thanks image and a back-to-title
 * button. The button calls stage.BackTitle and fades this page out; the title page fades in once
 * that fade finishes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using ClosedTunnel.Library;

namespace ClosedTunnel.Sprite.Page
{
    public class GameClear : Sprite
    {
        TextureSprite gameClear, thanks;
        ButtonSprite backToTitle;

        public override void Init()
        {
            Hide();

            gameClear = new TextureSprite(TextureLibrary.gameclear);
            gameClear.x = 175; gameClear.y = 50;

            thanks = new TextureSprite(TextureLibrary.thanks);
            thanks.x = 390; thanks.y = 420;

            backToTitle = new ButtonSprite(TextureLibrary.backtotitle);
            backToTitle.x = 164; backToTitle.y = 260;
            backToTitle.mouseDownFunction = () =>
                {
                    // finishFadeOut is assigned before StartFadeOut so the title fades in only
                    // after this page has faded away.
                    finishFadeOut = stage.title.StartFadeIn;
                    stage.BackTitle();
                    StartFadeOut();
                };

            AddChild(gameClear);
            AddChild(thanks);
            AddChild(backToTitle);

            base.Init();
        }
    }
}
