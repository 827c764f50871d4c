/*
 * A bare parameterless, void callback type in the TimeLine namespace.
 */
namespace ClosedTunnel.System3D.TimeLine
{
	public delegate void Function();
}
