/*
 * Checks game rules against real game objects. CollisionAABB, Door, TrackBar and Wait/GameStage
 * are built on their own and stepped by hand. The ghost and retry tests go through the shared
 * GameHost instead. There, Do runs a lambda against the game and returns its value, Stand places
 * the player, and Until waits for a condition within a limit. World reaches the flags, ghosts,
 * doors and camera the assertions read.
 */
using ClosedTunnel.Library;
using ClosedTunnel.Sprite.Control;
using ClosedTunnel.Sprite.Page;
using ClosedTunnel.System3D.Collision2D;
using ClosedTunnel.System3D.Object;
using ClosedTunnel.System3D.Object.DoorObject;
using ClosedTunnel.System3D.TimeLine;
using Microsoft.Xna.Framework;
using Xunit;
using static ClosedTunnel.Tests.GameHost;

namespace ClosedTunnel.Tests
{
	/// <summary>The rules the jobs rest on.</summary>
	public class RuleTests
	{
		/// <summary>
		/// Puts the camera at standing height, runs one collision pass and returns where it was
		/// moved to on the ground plane. The tests chain calls, so each call starts its move from
		/// where the last one left the player.
		/// </summary>
		static Vector2 Place(CollisionAABB collision, float x, float z)
		{
			collision.camera.position = new Vector3(x, 1.7f, z);
			collision.Collision();
			return new Vector2(collision.camera.position.X, collision.camera.position.Z);
		}

		[Fact]
		public void CollisionAABB_KeepsThePlayerOnWalkableBoxesSlidingAlongWallsThroughOpenDoorsOnlyAndOutOfNoEntryBoxes()
		{
			var collision = new CollisionAABB { camera = new Camera() };
			collision.Init();
			Assert.Equal(new Vector2(1, -10), Place(collision, 1, -10));
			// Walking diagonally into the tunnel's side keeps the move along it.
			Assert.Equal(new Vector2(2.9f, -10.5f), Place(collision, 3.1f, -10.5f));
			// The gap between the tunnel and the entrance is walkable only through a door's box.
			var door = new GroundedAABB(1.3f, -0.5f, 2.0f, 0.5f) { enabled = false };
			collision.AddGroundedAABB(door);
			// Puts the player just south of the door box. From there, the step to Z 0 stops at the
			// box's edge -0.5 while the box is disabled, and goes through once it is enabled.
			Place(collision, 1.6f, -0.6f);
			Assert.Equal(new Vector2(1.6f, -0.5f), Place(collision, 1.6f, 0));
			door.enabled = true;
			Assert.Equal(new Vector2(1.6f, 0), Place(collision, 1.6f, 0));
			// Inside the shack, the player is pushed out of a no-entry box at its nearest edge.
			Place(collision, 0, -53);
			Assert.Equal(new Vector2(-5.9f, -57.5f), Place(collision, -6, -57.5f));
		}

		[Fact]
		public void Door_TurnsBySpeedAndStopsExactlyAtItsOpenAndCloseAngles()
		{
			// A zero-size box is enough here, because only its enabled flag, switched by Open and
			// Close, is checked.
			var door = new Door(ModelLibrary.box) { aabb = new GroundedAABB(0, 0, 0, 0) };
			door.openAngle = MathHelper.ToRadians(100);
			door.speed = MathHelper.ToRadians(1.5f);
			int finished = 0;
			door.finishOpening = () => finished++;
			door.Open();
			Assert.True(door.aabb.enabled);
			// 100° at 1.5° per update needs 66.7 updates, so after 66 (99°) the door is not yet
			// open. The next two updates must stop it at exactly openAngle, not 100.5°, and fire
			// finishOpening once.
			for (int i = 0; i < 66; i++)
				door.UpDate();
			Assert.False(door.opened);
			door.UpDate();
			door.UpDate();
			Assert.True(door.opened);
			Assert.Equal(door.openAngle, door.rotationY);
			Assert.Equal(1, finished);
			door.Close();
			Assert.False(door.aabb.enabled);
			// Closing needs about 67 updates. The extra one shows the angle stays at exactly 0.
			for (int i = 0; i < 68; i++)
				door.UpDate();
			Assert.False(door.opened);
			Assert.Equal(0, door.rotationY);
		}

		[Fact]
		public void Ghosts_ARouteGhostGoesOnFromItsThirdPointAfterALapAndCatchesFacingThePlayer()
		{
			GameHost host = Get().NewGame();
			host.Do(m => World(m).flags.tunnelReturn = true);
			host.Stand(0, -53, 0);
			Ghost second = host.Do(m => World(m).ghosts.second);
			// Starts the ghost just short of route point 5, so its next step finishes the lap.
			host.Do(m => { second.Appear(); second.x = -5.6f; second.z = -55.5f; second.target = 5; });
			host.Until(m => second.target != 5, 120);
			Assert.Equal(2, host.Do(m => second.target));
			Assert.Equal(new Vector2(-5.7f, -55.5f), host.Do(m => new Vector2(second.x, second.z)));
			// Puts the ghost on the player standing at Z -53, which ends the game.
			host.Do(m => { second.x = 0.5f; second.z = -53; });
			host.Until(m => m.stage.game.gameover, 10);
			Assert.True(host.Do(m => World(m).camera.looking));
			// It turns to the player over 10 ticks, as a chasing ghost faces, then all the ghosts stop.
			host.Until(m => !World(m).ghosts.moving, 20);
			// The third argument rounds both values to one decimal place.
			Assert.Equal(90f, host.Do(m => MathHelper.ToDegrees(second.rotationY)), 1);
		}

		[Fact]
		public void TrackBar_MapsItsRangeOntoBarPositions15To145AndBack()
		{
			// The range 4–12 maps linearly onto 15–145, so 8, the middle, gives 15 + 130 × 4 / 8 =
			// 80.
			var speed = new TrackBar(4, 12);
			speed.Init();
			speed.SetValue(8);
			Assert.Equal(80, speed.bar.x);
			Assert.Equal(8f, speed.GetValue(), 3);
			speed.SetValue(4);
			Assert.Equal(15, speed.bar.x);
			speed.SetValue(12);
			Assert.Equal(145, speed.bar.x);
			var brightness = new TrackBar(0.05f, 0.5f);
			brightness.Init();
			brightness.SetValue(0.05f);
			Assert.Equal(15, brightness.bar.x);
			// Moving the bar directly checks the reverse mapping: 145 reads back as the top of the
			// range.
			brightness.bar.x = 145;
			Assert.Equal(0.5f, brightness.GetValue(), 3);
		}

		[Fact]
		public void Wait_FiresOnTheTickAfterItsTargetOnceAndLeavesTheList()
		{
			var game = new GameStage();
			int fired = 0;
			game.AddWait(new Wait(2, () => fired++));
			// The wait is held in a local because firing removes it from the list.
			Wait wait = game.waitList[0];
			wait.UpDate();
			wait.UpDate();
			Assert.Equal(0, fired);
			wait.UpDate();
			Assert.Equal(1, fired);
			Assert.Empty(game.waitList);
		}

		[Fact]
		public void Retry_PutsThePlayerAndTheStoryBackAtTheCheckpointThatCheckCountNames()
		{
			GameHost host = Get().NewGame();
			// Each checkpoint gives back what was found after it: 1 the bulb piece, 2 the wirecutter;
			// 3 uncuts the hinge and relocks the bent door.
			float[,] checkpoints = { { -45, 0 }, { -2, 180 }, { -56, -90 }, { -60, 0 } };
			for (int k = 0; k < 4; k++) {
				Vector3 at = host.Do(m => {
					World world = World(m);
					world.flags.checkCount = k;
					// Marks both items and the hinge as taken before each Retry, so givenBack only
					// holds if Retry undid them.
					world.flags.items[4] = world.flags.items[5] = world.flags.hingeCut = true;
					m.stage.game.Retry();
					bool givenBack = k == 1 ? world.piece.visible && !world.flags.items[4]
						: k == 2 ? world.shack.wirecutter.visible && !world.flags.items[5]
						: k == 3 ? !world.flags.hingeCut && world.hinge.visible && world.doors.fenceDoorClosed.locked : true;
					// Packs Z, yaw and the give-back result into one vector, so a single assert
					// checks all three. Checkpoint 0 always passes the give-back check.
					return new Vector3(world.camera.position.Z, world.camera.yaw, givenBack ? 1 : 0);
				});
				Assert.Equal(new Vector3(checkpoints[k, 0], checkpoints[k, 1], 1), at);
			}
			// Checkpoint 3 brings the shack ghosts in after 10 ticks.
			host.Until(m => World(m).ghosts.second.visible && World(m).ghosts.third.visible, 20);
		}
	}
}
