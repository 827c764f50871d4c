/*
 * Declares the parameterless, void SafeDoorOpen callback type.
 */
namespace ClosedTunnel.Sprite.Control
{
	public delegate void SafeDoorOpen();
}
