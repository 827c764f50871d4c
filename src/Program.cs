/*
 * Entry point: creates the Main game, runs its loop, then disposes it.
 */
using ClosedTunnel;

namespace ClosedTunnel
{
	static class Program
	{
		static void Main(string[] args)
		{
			using (Main game = new Main()) {
				game.Run();
			}
		}
	}
}
