/*
 * A message bar that types its text in one character at a time. Show fades the box in, and the
 * fade-in callback starts typing. Once every character is shown, the box waits and then fades
 * itself out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ClosedTunnel.Library;
namespace ClosedTunnel.Sprite.Control
{
	public class MessageBox : BlackSprite
	{
		bool typing = false;
		int index = 0;
		float textAlpha = 0f;
		bool finishTyping = false;
		int fadeOutCount = 0;
		
		string text = "";
		
		public MessageBox() : base(0.5f, 650f, 50f) {
			finishFadeIn = new FinishFadeIn(StartTyping);
			setClickable = true;
		}
		
		public override void Reset()
		{
			typing = false;
			text = "";
			index = 0;
			finishTyping = false;
			fadeOutCount = 0;
			Hide();
			base.Reset();
		}
		
		public override void Draw() {
			base.Draw();
			
			if(typing) {
				// The prefix up to and including the character at index is drawn again at
				// textAlpha over the settled prefix, so only that new character appears to fade
				// in.
				spriteBatch.DrawString(TextureLibrary.japanese, text.Substring(0, index + 1),
				                       new Vector2(10f, 415f), color * WorldAlpha() * textAlpha);
			}
			spriteBatch.DrawString(TextureLibrary.japanese, text.Substring(0, index), new Vector2(10f, 415f),
			                       color * WorldAlpha());
		}
		
		public override void Update()
		{
			if (typing) {
				if (textAlpha == 1f) {
					index++;
					textAlpha = 0f;
					if(text.Length < index + 1) {
						typing = false;
						finishTyping = true;
					}
				}
				else {
					// Rises 0.2 per update, and the clamp pins it to exactly 1f after about five
					// steps; the next update advances index, so each character takes about six
					// updates.
					textAlpha += 0.2f;
					if(textAlpha > 1f) textAlpha = 1f;
				}
			} else if (finishTyping){
				fadeOutCount++;
				// Holds the finished text for 151 updates before fading out.
				if(fadeOutCount > 150) {
					finishTyping = false;
					fadeOutCount = 0;
					StartFadeOut();
				}
			}
			
			base.Update();
		}
		
		public void Show(string text)
		{
			// Repeating the text already on screen does nothing, so repeated calls while it is
			// shown do not restart the animation.
			if (!(this.text == text && visible)) {
				this.text = text;
				index = 0;
				finishTyping = false;
				fadeOutCount = 0;
				fadeOutFlag = false;
				StartFadeIn();
			}
		}
		
		private void StartTyping()
		{
			typing = true;
		}
		
	}
}
