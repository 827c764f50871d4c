/*
 * Callback type handed to a Wait constructor, as GameStage.GameOver does.
 */
namespace ClosedTunnel.System3D.TimeLine
{
	public delegate void FinishWaiting();
}
