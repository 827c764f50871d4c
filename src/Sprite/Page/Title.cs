/*
 * The title menu with start, how-to-play, setting and quit buttons. Each click stores the next
 * action in finishFadeOut and then starts a fade-out, so the action runs only after the menu has
 * faded. Start also resets stage.game before the fade. Quit ends the program through
 * stage.main.Exit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using ClosedTunnel.Library;

namespace ClosedTunnel.Sprite.Page
{
    public class Title:Sprite
    {
        TextureSprite title;
        ButtonSprite start,howtoplay,setting,quit;

        public override void Init()
        {
            title = new TextureSprite(TextureLibrary.title); 
            title.x = 67;title.y = 30;
            start = new ButtonSprite(TextureLibrary.start);
            start.x = 280;start.y = 150;
            start.mouseDownFunction = StartClick;
            howtoplay = new ButtonSprite(TextureLibrary.howtoplay);
            howtoplay.x = 230;howtoplay.y = 210;
            howtoplay.mouseDownFunction = HowToPlayClick;
            setting = new ButtonSprite(TextureLibrary.setting);
            setting.x = 278;setting.y = 280;
            setting.mouseDownFunction = SettingClick;
            quit = new ButtonSprite(TextureLibrary.quit);
            quit.x = 280;quit.y = 340;
            quit.mouseDownFunction = QuitClick;

            AddChild(title);
            AddChild(start);
            AddChild(howtoplay);
            AddChild(setting);
            AddChild(quit);

            // The menu starts hidden and appears when something calls StartFadeIn on it.
            Hide();
            base.Init();
        }


        void StartClick()
        {
            // The game is reset before the fade starts, so it is already back in its starting
            // state when stage.Start runs.
            stage.game.Reset();
            finishFadeOut = stage.Start;
            StartFadeOut();
        }

        void SettingClick()
        {
            finishFadeOut = stage.setting.StartFadeIn;
            StartFadeOut();
        }

        void HowToPlayClick()
        {
            finishFadeOut = stage.howtoplay.StartFadeIn;
            StartFadeOut();
        }

        void QuitClick()
        {
            finishFadeOut = stage.main.Exit;
            StartFadeOut();
        }
    }
}
