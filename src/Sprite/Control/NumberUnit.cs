/*
 * A single-digit dial from 0 to 9. It stacks ten digit sprites and keeps only the one for value
 * visible. Its up and down buttons wrap around the range, and after each step they call
 * stage.game.numberBox.Check so the surrounding box can test the combination.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using ClosedTunnel.Library;

namespace ClosedTunnel.Sprite.Control
{
    public class NumberUnit : Sprite
    {
        public int value;
        TextureSprite[] number = new TextureSprite[10];
        ButtonSprite up, down;

        public override void Init()
        {
            for (int i = 0; i < 10; i++ )
            {
                number[i] = new TextureSprite(TextureLibrary.numbers[i]);
                // Each digit is centred horizontally on the unit's origin.
                number[i].x = -number[i].texture.Width / 2;
                // Digit 0 starts out as the only visible one, which matches value's default of 0.
                if (i > 0) { number[i].Hide(); }
                AddChild(number[i]);
            }

            up = new ButtonSprite(TextureLibrary.up);
            up.x = 16; up.y = -3; up.mouseDownFunction = UpClick;
            down = new ButtonSprite(TextureLibrary.down);
            down.x = -50; down.y = -3; down.mouseDownFunction = DownClick;

            AddChild(up);
            AddChild(down);

            base.Init();
        }

        /// <summary>
        /// Resets the dial at once without fading: every digit is hidden, then 0 is forced fully
        /// opaque and visible.
        /// </summary>
        public void SetZero()
        {
            value = 0;
            for (int i = 0; i < 10;i++ )
            {
                number[i].Hide();
            }
            number[0].alpha = 1f;
            number[0].visible = true;
        }

        /// <summary>
        /// The argument must lie in 0..9 because it indexes number. The old digit fades out while
        /// the new one fades in. When the value is unchanged, both fades are started on the same
        /// sprite.
        /// </summary>
        public void SetValue(int value)
        {
            number[this.value].StartFadeOut();
            this.value = value;
            number[value].StartFadeIn();
        }

        void UpClick()
        {
            int n = value + 1;
            // Wraps upward, for example 9 + 1 = 10 → 0.
            if (n >9) { n = 0; }
            SetValue(n);
            stage.game.numberBox.Check();
        }

        void DownClick()
        {
            int n = value - 1;
            // Wraps downward, for example 0 − 1 = −1 → 9.
            if (n < 0) { n = 9; }
            SetValue(n);
            stage.game.numberBox.Check();
        }
    }
}
