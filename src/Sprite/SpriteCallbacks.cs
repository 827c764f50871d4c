/*
 * Parameterless callback types that sprites use for clicks and for finished fade-ins and
 * fade-outs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ClosedTunnel.Sprite
{
	public delegate void MouseDownFunction();
	public delegate void FinishFadeOut();
	public delegate void FinishFadeIn();
}
