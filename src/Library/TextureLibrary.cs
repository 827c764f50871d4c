/*
 * Holds every 2D texture and the Japanese sprite font the menus and HUD draw, as static fields
 * shared across the program. Load fills them all from one ContentManager, so it must run before
 * anything reads a field; until then each field is null. The two arrays are indexed by meaning:
 * items by item id and numbers by digit.
 */
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Sprite;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ClosedTunnel.Library
{
    /// <summary>
    /// Static only: fields have no instance copy, so a second Load call replaces every reference in
    /// place for all readers.
    /// </summary>
    public class TextureLibrary
    {
        public static Texture2D title;
        public static Texture2D start;
        public static Texture2D setting;
        public static Texture2D quit;

        public static Texture2D howtoplay;
        public static Texture2D howtoplaytext;

        public static Texture2D back;

        public static Texture2D center;
        public static Texture2D off;
        public static Texture2D on;

        public static Texture2D speed;
        public static Texture2D volume;

        public static Texture2D undo;
        public static Texture2D bar;
        public static Texture2D track;
        public static Texture2D point;

        public static Texture2D pixel;

        public static Texture2D backtogame;
        public static Texture2D backtotitle;
        public static Texture2D information;
        public static Texture2D yes;
        public static Texture2D no;

        public static Texture2D brightness;

        public static Texture2D item;
        public static Texture2D select;
        public static Texture2D up;
        public static Texture2D down;

        public static Texture2D gameover;
        public static Texture2D retry;

        public static Texture2D gameclear;
        public static Texture2D thanks;

        /// <summary>
        /// Slot order matches the item ids used elsewhere: 0 stone, 1 key, 2 pipe, 3 screwdriver, 4
        /// piece, 5 wirecutter.
        /// </summary>
        public static Texture2D[] items;
        /// <summary>
        /// Indexed by the digit itself, so numbers[7] is the texture loaded from "Sprite/Number/7".
        /// </summary>
        public static Texture2D[] numbers;

        public static SpriteFont japanese;

        /// <summary>
        /// Asset names are paths relative to the ContentManager's root directory; a missing asset
        /// makes content.Load throw, leaving the fields after it unset.
        /// </summary>
        public static void Load(ContentManager content)
        {
            title = content.Load<Texture2D>("Sprite/Title");
            start = content.Load<Texture2D>("Sprite/Start");
            setting = content.Load<Texture2D>("Sprite/Setting");
            quit = content.Load<Texture2D>("Sprite/Quit");

            howtoplay = content.Load<Texture2D>("Sprite/HowToPlay");
            howtoplaytext = content.Load<Texture2D>("Sprite/HowToPlayText");

            back = content.Load<Texture2D>("Sprite/Back");

            center = content.Load<Texture2D>("Sprite/Center");
            off = content.Load<Texture2D>("Sprite/OFF");
            on = content.Load<Texture2D>("Sprite/ON");

            speed = content.Load<Texture2D>("Sprite/Speed");
            volume = content.Load<Texture2D>("Sprite/Volume");

            undo = content.Load<Texture2D>("Sprite/Undo");
            bar = content.Load<Texture2D>("Sprite/Bar");
            track = content.Load<Texture2D>("Sprite/Track");
            point = content.Load<Texture2D>("Sprite/Point");

            pixel = content.Load<Texture2D>("Sprite/Pixel");

            backtogame = content.Load<Texture2D>("Sprite/BackToGame");
            backtotitle = content.Load<Texture2D>("Sprite/BackToTitle");
            information = content.Load<Texture2D>("Sprite/Information");
            yes = content.Load<Texture2D>("Sprite/Yes");
            no = content.Load<Texture2D>("Sprite/No");

            brightness = content.Load<Texture2D>("Sprite/Brightness");

            item = content.Load<Texture2D>("Sprite/Item");
            // Loaded from the Items folder, while up and down come from the Number folder.
            select = content.Load<Texture2D>("Sprite/Items/Select");
            up = content.Load<Texture2D>("Sprite/Number/Up");
            down = content.Load<Texture2D>("Sprite/Number/Down");

            gameover = content.Load<Texture2D>("Sprite/GameOver");
            retry = content.Load<Texture2D>("Sprite/Retry");

            gameclear = content.Load<Texture2D>("Sprite/GameClear");
            thanks = content.Load<Texture2D>("Sprite/Thanks");

            // The array length is fixed at 6, so the order of these Load calls fixes each item's
            // id.
            items = new Texture2D[6] { content.Load<Texture2D>("Sprite/Items/Stone"),
                content.Load<Texture2D>("Sprite/Items/Key"),
                content.Load<Texture2D>("Sprite/Items/Pipe"),
                content.Load<Texture2D>("Sprite/Items/ScrewDriver"),
                content.Load<Texture2D>("Sprite/Items/Piece"),
                content.Load<Texture2D>("Sprite/Items/Wirecutter") };

            numbers = new Texture2D[10];

            // Appends the loop counter to the path, giving asset names Sprite/Number/0 through
            // Sprite/Number/9.
            for (int i = 0; i < 10; i++)
            {
                numbers[i] = content.Load<Texture2D>("Sprite/Number/" + i);
            }

            japanese = content.Load<SpriteFont>("Font/Japanese");
        }
    }
}
