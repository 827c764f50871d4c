/*
 * AABBOver and AABBOut: parameterless, void callback types.
 */
namespace ClosedTunnel.System3D.Collision2D
{
	public delegate void AABBOver();
	public delegate void AABBOut();
}
