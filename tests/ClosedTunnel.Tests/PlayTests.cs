/*
 * Plays the game through GameHost. Each test starts a fresh game with NewGame, places the player
 * with Stand or Face, and gives real input: Press and Key go through xdotool, and Click warps the
 * pointer first. World flags and objects are read and set on the game's thread through Do. The
 * tests share one running game, so a test sets every flag it depends on. Select ids match the
 * flags.items slots: 0 stone, 1 key, 2 pipe, 3 screwdriver, 4 piece, 5 wirecutter.
 */
using ClosedTunnel.System3D.Container;
using ClosedTunnel.System3D.Object;
using ClosedTunnel.System3D.Object.WorldObject;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static ClosedTunnel.Tests.GameHost;

namespace ClosedTunnel.Tests
{
	/// <summary>Playing: walking, the item box, items, story events, doors, the safe, the switch, ghosts.</summary>
	public class PlayTests
	{
		[Fact]
		public void Start_ResetsTheGameThenTheGoalMessageMouseLookWalkingAndTheWalls()
		{
			// Standing at z -20 first makes Start's reset show: the position must come back to z
			// 6.
			GameHost host = Get().NewGame();
			host.Stand(0, -20, 0);
			host.ToTitle();
			// Title's Start, which runs game.Reset and then stage.Start, as NewGame does directly.
			host.Click(325, 170);
			host.InGame();
			Assert.Equal(6f, host.Do(m => World(m).camera.position.Z));
			Assert.False(host.Do(m => m.stage.game.messageBox.visible));
			// The goal message is hidden at first and must appear within 120 frames.
			host.Until(m => m.stage.game.messageBox.visible, 120);

			// Speed 8 and the pointer 80 pixels right of the window's centre (325, 225) turn the
			// view to yaw 170.
			host.Do(m => { m.stage.game.speed = 8; Mouse.SetPosition(405, 225); });
			host.Frames(2);
			Assert.Equal(170f, host.Do(m => World(m).camera.yaw), 3);

			// At yaw 180 the player faces -z, so the distance walked from z 8 is 8 minus the new
			// Z.
			host.Stand(0, 8, 180);
			XDoTool("keydown w");
			host.Frames(10);
			// Y above the 1.7 eye height shows the step bob.
			Assert.True(host.Do(m => World(m).camera.position.Y) > 1.7f, "no step");
			host.Frames(20);
			XDoTool("keyup w");
			float walked = 8 - host.Do(m => World(m).camera.position.Z);
			host.Stand(0, 8, 180);
			// The run is also held for 30 frames, the same as the walk (10 + 20), so the two
			// distances compare equal times; running must cover more than 1.5 times as far.
			XDoTool("keydown Shift_L");
			host.Key("w", 30);
			XDoTool("keyup Shift_L");
			float ran = 8 - host.Do(m => World(m).camera.position.Z);
			Assert.True(walked > 0.5f && ran > walked * 1.5f, walked + " " + ran);

			// Walking into the tunnel's side stops at its wall, x -4.7 here.
			host.Stand(0, 6, -90);
			// Yaw -90 faces -x. 150 frames is long enough to reach the wall, so X ends clamped at
			// the wall.
			host.Key("w", 150);
			Assert.Equal(-4.7f, host.Do(m => World(m).camera.position.X), 3);
		}

		[Fact]
		public void Space_OpensTheItemBoxWhereAClickSelectsAHeldItemAndAgainDeselects()
		{
			GameHost host = Get().NewGame();
			// As picking up the stone does.
			host.Do(m => { World(m).flags.items[0] = true; m.stage.game.itemBox.UpdateVisible(); });
			// Opening the box pauses play and shows the pointer, so clicks land on the slots.
			host.Key("space");
			host.Shown(m => m.stage.game.itemBox);
			Assert.True(host.Do(m => m.stage.game.pause && m.IsMouseVisible));
			// Slot 0 at (125, 125) is the stone, held because items[0] is set.
			host.Click(125, 125);
			Assert.True(host.Do(m => m.stage.game.itemBox.Selected(0) && m.stage.game.messageBox.visible));
			host.Until(m => m.stage.game.itemBox.items[0].select.alpha == 1);
			// A click on the slot that is already selected clears the selection.
			host.Click(125, 125);
			Assert.False(host.Do(m => m.stage.game.itemBox.selectFlag));
			// The key is not held, so its slot is hidden and takes no click.
			host.Click(325, 125);
			Assert.False(host.Do(m => m.stage.game.itemBox.selectFlag));
			host.Key("space");
			host.Gone(m => m.stage.game.itemBox);
			// Closing the box with space resumes play.
			Assert.False(host.Do(m => m.stage.game.pause));
		}

		[Fact]
		public void ClickingAnItem_PicksItUpWithItsMessageAndSlot()
		{
			GameHost host = Get().NewGame();
			// The placeholder stone, key and pipe all stand at the origin: one click takes all three.
			host.Stand(0, 2, 180);
			// Press clicks at the window's centre, where the player looks from z 2 toward -z.
			host.Press();
			Assert.True(host.Do(m => World(m).flags.items[0] && World(m).flags.items[1] && World(m).flags.items[2]));
			// Picked items are hidden in the world.
			Assert.False(host.Do(m => World(m).stone.visible || World(m).key.visible || World(m).pipe.visible));
			Assert.True(host.Do(m => m.stage.game.itemBox.items[2].visible && m.stage.game.messageBox.visible));
			// The bulb piece lies on the floor at z -34 once the light has fallen.
			host.Do(m => { World(m).flags.tunnelReturn = true; World(m).piece.visible = true; });
			// A pitch of -40 looks down at the floor two units ahead, at z -34.
			host.Stand(0, -32, 180, -40);
			host.Press();
			Assert.True(host.Do(m => World(m).flags.items[4] && !World(m).piece.visible));
		}

		[Fact]
		public void StoryEvents_FenceDoorShutsTheTunnelIsBlockedUntilTheBentDoorTheDrumAndTheBox()
		{
			GameHost host = Get().NewGame();
			host.Stand(0, 2, 180);
			// Drum is a private field of World, so it is read by reflection. Standing at z 2 is
			// enough for its broken model to be shown.
			Drum drum = host.Do(m => Field<Drum>(World(m), "drum"));
			Assert.True(host.Do(m => Field<ModelObject>(drum, "broken").visible));
			// Reaching z -24.5 shuts fence door A: the flag is set, the open door is hidden and
			// the closed one is shown.
			host.Stand(0, -24.5f, 180);
			Assert.True(host.Do(m => World(m).flags.fenceDoorAclosed && !World(m).doors.fenceDoorA.visible && World(m).doors.fenceDoorClosed.visible));
			host.Key("w", 40);
			// The shut door stops the walk at z -25.
			Assert.Equal(-25f, host.Do(m => World(m).camera.position.Z), 3);
			host.Stand(0.79f, -2, 0);
			// Facing +z from (0.79, -2), this press sets tunnelReturn and locks the closed fence
			// door.
			host.Press();
			Assert.True(host.Do(m => World(m).flags.tunnelReturn && World(m).doors.fenceDoorClosed.locked));
			host.Stand(0, -25, 180);
			host.Key("w", 30);
			// With tunnelReturn set, walking goes on past z -25.
			Assert.True(host.Do(m => World(m).camera.position.Z) < -25.5f);
			// The box in the shack slides back once, when looked at from within 2.
			host.Stand(0, -53, 0);
			host.Stand(-7.75f, -56, 180);
			// The box is read once here. Its z is then checked after 30 frames of looking at it
			// from within 2.
			ModelObject box = host.Do(m => Field<ModelObject>(World(m).shack, "box"));
			host.Frames(30);
			Assert.True(host.Do(m => box.z) < -0.2f);
		}

		[Fact]
		public void Doors_OpenWithTheirItems()
		{
			GameHost host = Get().NewGame();
			host.Do(m => World(m).flags.tunnelReturn = true);
			// Read once, then only touched inside later Do calls, on the game's thread.
			var doors = host.Do(m => World(m).doors);

			// Fence door B: locked, its lock broken with the stone, then it opens.
			host.Face(0.94f, -48, 0.94f, -50.12f);
			// Without the stone selected, a press leaves the door locked.
			host.Press();
			Assert.True(host.Do(m => doors.fenceDoorB.locked));
			host.Select(0);
			host.Press();
			Assert.False(host.Do(m => doors.fenceDoorB.locked || World(m).fenceDoorLock.visible));
			// Once unlocked, a further press opens the door over several frames, hence the Until.
			host.Press();
			host.Until(m => doors.fenceDoorB.opened);

			// The switch door: screwed shut, unscrewed with the screwdriver.
			host.Face(2, -1.9f, 3.3f, -1.9f);
			host.Press();
			Assert.True(host.Do(m => doors.switchDoor.locked));
			host.Select(3);
			host.Press();
			Assert.False(host.Do(m => doors.switchDoor.locked || World(m).latch.visible));
			host.Press();
			host.Until(m => doors.switchDoor.opened);

			// Tunnel door B sticks at 5 degrees, and is forced with the pipe.
			host.Do(m => m.stage.game.itemBox.selectFlag = false);
			// The selection was cleared just before this, so the pipe is not used on the first
			// press.
			host.Face(-2.5f, -44, -3.4f, -45.85f);
			host.Press();
			host.Frames(10);
			// After 10 frames the door has stuck: it is stopped but not open.
			Assert.True(host.Do(m => World(m).flags.tunnelDoorBStop && !World(m).flags.tunnelDoorBOpen));
			host.Select(2);
			host.Press();
			host.Until(m => doors.tunnelDoorB.opened && doors.tunnelDoorB.rotationY > 1f);

			// The shack door: unlocked with the key.
			var shackDoor = host.Do(m => World(m).shack.shackDoor);
			// Clearing the selection keeps the pipe from being used on the shack door.
			host.Do(m => m.stage.game.itemBox.selectFlag = false);
			host.Face(-3.5f, -56.8f, -5.38f, -56.8f);
			host.Press();
			Assert.True(host.Do(m => shackDoor.locked));
			host.Select(1);
			host.Press();
			Assert.False(host.Do(m => shackDoor.locked));
			host.Press();
			host.Until(m => shackDoor.opened);

			// The hinge of the bent door: cut with the wirecutter.
			host.Select(5);
			// Facing +z at (0, -1.5), with the wirecutter selected, the press cuts the hinge.
			host.Stand(0, -1.5f, 0);
			host.Press();
			// Cutting the hinge also unlocks the bent fence door.
			Assert.True(host.Do(m => World(m).flags.hingeCut && !World(m).hinge.visible && World(m).hingecut.visible && !doors.fenceDoorClosed.locked));
		}

		[Fact]
		public void Safe_NumberPanelOpensOnlyOn8527AndShowsTheScrewdriver()
		{
			GameHost host = Get().NewGame();
			host.Do(m => World(m).flags.tunnelReturn = true);
			host.Stand(0, -53, 0);
			host.Face(-5.8f, -57.5f, -6.6f, -58.6f);
			// Pressing on the safe shows the number panel and pauses play.
			host.Press();
			host.Shown(m => m.stage.game.numberBox);
			Assert.True(host.Do(m => m.stage.game.pause));
			// The wheels wrap: down from 0 gives 9.
			Turn(host, 0, false, 2);
			Turn(host, 1, true, 5);
			Turn(host, 2, true, 2);
			// Three correct wheels are not enough: the panel stays and the screwdriver stays
			// hidden.
			Assert.True(host.Do(m => m.stage.game.numberBox.visible && !World(m).shack.screwdriver.visible), "opened before 8527");
			Turn(host, 3, false, 3);
			host.Gone(m => m.stage.game.numberBox);
			Assert.True(host.Do(m => World(m).shack.screwdriver.visible && !m.stage.game.pause));
			// Taking the screwdriver.
			host.Stand(-5.8f, -57.5f, -90);
			host.Press();
			Assert.True(host.Do(m => World(m).flags.items[3]));
		}

		static void Turn(GameHost host, int wheel, bool up, int times)
		{
			for (int i = 0; i < times; i++) {
				// Up buttons are at x 358 and down buttons at x 292, with one row per wheel at y
				// 64 + 50 × wheel (wheel 3 is at y 214). Each turn waits for the page to take
				// clicks again.
				host.Click(up ? 358 : 292, 64 + 50 * wheel);
				host.Until(m => m.stage.clickable);
			}
		}

		[Fact]
		public void Switch_DropsTheLightAfter160TicksAndTheCoverCutWithThePieceGivesTheWirecutterAndGhosts()
		{
			GameHost host = Get().NewGame();
			// Opening the switch door directly skips the screwdriver step.
			host.Do(m => { World(m).doors.switchDoor.locked = false; World(m).doors.switchDoor.Open(); });
			host.Until(m => World(m).doors.switchDoor.opened);
			host.Stand(0, -1.5f, 0);
			host.Press();
			// Pressing the switch drops the light and sets checkpoint 1.
			Assert.True(host.Do(m => World(m).flags.lightFell && World(m).flags.checkCount == 1));
			host.Frames(130);
			Assert.True(host.Do(m => World(m).tunnelLight.visible));
			// Still up after 130 frames and down after 40 more: the 160-tick drop falls between
			// the two checks.
			host.Frames(40);
			Assert.True(host.Do(m => !World(m).tunnelLight.visible && World(m).lightFallen.visible && World(m).piece.visible));

			host.Do(m => World(m).flags.tunnelReturn = true);
			host.Stand(0, -53, 0);
			host.Stand(-5.8f, -57.5f, -90);
			// Without the piece selected, this press does not show the wirecutter.
			host.Press();
			Assert.False(host.Do(m => World(m).shack.wirecutter.visible));
			host.Select(4);
			host.Press();
			// With the piece, the wirecutter appears and checkpoint 2 is set. The next press takes
			// it and brings in the second ghost.
			Assert.True(host.Do(m => World(m).shack.wirecutter.visible && World(m).flags.checkCount == 2));
			host.Press();
			host.Frames(3);
			Assert.True(host.Do(m => World(m).flags.items[5] && World(m).flags.secondGhost && World(m).ghosts.second.visible));
		}

		[Fact]
		public void Ghosts_WalkTheirRoutesChaseAndACatchLeadsToGameOver()
		{
			GameHost host = Get().NewGame();
			host.Do(m => World(m).flags.tunnelReturn = true);
			host.Stand(0, -53, 0);
			// As taking the wirecutter does.
			host.Do(m => World(m).ghosts.Comein());
			host.Frames(3);
			Ghost second = host.Do(m => World(m).ghosts.second);
			// Type 2 walks its route; after the player crosses x 0, type becomes 1 (the chase
			// checked below).
			Assert.True(host.Do(m => second.visible && second.type == 2));
			// It turns for 60 ticks, then walks to its first waypoint, where the shack door opens.
			host.Until(m => second.target == 1, 120);
			Assert.True(host.Do(m => World(m).shack.shackDoor.opened || World(m).shack.shackDoor.opening));
			// Past x 0 they chase, and fence door B shuts.
			host.Stand(1, -53, -90);
			Assert.True(host.Do(m => second.type == 1 && World(m).flags.fenceDoorBclosed && World(m).flags.checkCount == 3));
			// The ghost must catch the player within 400 frames. Camera.looking is then expected
			// to be set.
			host.Until(m => m.stage.game.gameover, 400);
			Assert.True(host.Do(m => World(m).camera.looking));
			host.Shown(m => m.stage.gameover);
			Assert.False(host.Do(m => m.stage.game.visible));
		}

		[Fact]
		public void GameClear_WalkingOutThroughTheOpenedDoorShowsTheClearPageWhoseButtonLeadsToTheTitle()
		{
			GameHost host = Get().NewGame();
			// Reaching z -24.5 shuts fence door A. Select only sets the item box's selection, so
			// the wirecutter does not have to be held.
			host.Stand(0, -24.5f, 180);
			host.Select(5);
			host.Stand(0.79f, -2, 0);
			host.Press();
			// Cutting the hinge unlocks the bent door; the next press opens it.
			Assert.False(host.Do(m => World(m).doors.fenceDoorClosed.locked));
			host.Press();
			host.Until(m => World(m).doors.fenceDoorClosed.opened);
			host.Stand(1.6f, -1, 0);
			XDoTool("keydown w");
			// Walking toward +z from (1.6, -1), through the open door, must reach game clear
			// within 120 frames.
			host.Until(m => m.stage.game.gameclear, 120);
			XDoTool("keyup w");
			host.Shown(m => m.stage.gameclear);
			// The clear page's button, which leads to the title.
			host.Click(325, 280);
			host.Shown(m => m.stage.title);
		}

		[Fact]
		public void InactiveWindow_PausesTheStage()
		{
			GameHost host = Get().NewGame();
			// Saves the game window's id so focus can be given back afterwards.
			string window = XDoTool("getwindowfocus");
			XDoTool("windowfocus " + XDoTool("search --maxdepth 0 --name \"\""));
			host.Frames(150);
			// After 150 frames without focus, the goal message, which otherwise shows within 120
			// frames, is still hidden.
			Assert.False(host.Do(m => m.IsActive || m.stage.game.messageBox.visible));
			XDoTool("windowfocus " + window);
			host.Until(m => m.stage.game.messageBox.visible, 150);
		}
	}
}
