using Xunit;
using static ClosedTunnel.Tests.GameHost;

namespace ClosedTunnel.Tests
{
	public class WorldResetTests
	{
		[Fact]
		public void NewGame_AfterTheHingeWasCut_LetsItBeCutAgainAndRunsEachDoorClickOnce()
		{
			GameHost host = Get().NewGame();
			host.Select(5);
			host.Stand(0, -1.5f, 0);
			host.Press();
			Assert.True(host.Do(m => World(m).flags.hingeCut));
			host.NewGame();
			Assert.True(host.Do(m => World(m).doors.fenceDoorClosed.locked && World(m).hinge.visible));
			// Past Z -24 the bent door is shown; this time a click on it cuts the hinge, and it does not
			// also open at once.
			host.Stand(0, -24.5f, 180);
			host.Select(5);
			host.Stand(0.79f, -2, 0);
			host.Press();
			Assert.True(host.Do(m => World(m).flags.hingeCut && !World(m).doors.fenceDoorClosed.locked));
			Assert.Equal("蝶番を切断した。", host.Do(m => Field<string>(m.stage.game.messageBox, "text")));
			Assert.False(host.Do(m => World(m).doors.fenceDoorA.aabb.enabled));
			// Tunnel door B sticks on the first click even with the pipe selected.
			host.Select(2);
			host.Face(-2.5f, -44, -3.4f, -45.85f);
			host.Press();
			host.Frames(10);
			Assert.True(host.Do(m => World(m).flags.tunnelDoorBStop && !World(m).flags.tunnelDoorBOpen));
		}
	}
}
