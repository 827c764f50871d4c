/*
 * Same shape as the Sprite delegate of that name, yet a separate type that does not convert to it.
 */
namespace ClosedTunnel.System3D.Container
{
	public delegate void MouseDownFunction();
}
