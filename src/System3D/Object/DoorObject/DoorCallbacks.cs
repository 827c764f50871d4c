/*
 * Parameterless callback types; TunnelDoor uses FinishClosing to play a sound.
 */
namespace ClosedTunnel.System3D.Object.DoorObject
{
	public delegate void FinishOpening();
	public delegate void FinishClosing();
}
