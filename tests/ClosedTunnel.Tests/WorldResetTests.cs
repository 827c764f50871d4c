using Xunit;
using static ClosedTunnel.Tests.GameHost;

namespace ClosedTunnel.Tests
{
	public class WorldResetTests
	{
		[Fact]
		public void NewGame_AfterTheHingeWasCut_LetsItBeCutAgain()
		{
			GameHost host = Get().NewGame();
			host.Select(5);
			host.Stand(0, -1.5f, 0);
			host.Press();
			Assert.True(host.Do(m => World(m).flags.hingeCut));
			host.NewGame();
			Assert.True(host.Do(m => World(m).doors.fenceDoorClosed.locked && World(m).hinge.visible));
			host.Select(5);
			host.Stand(0, -1.5f, 0);
			host.Press();
			Assert.True(host.Do(m => World(m).flags.hingeCut && !World(m).doors.fenceDoorClosed.locked));
		}
	}
}
