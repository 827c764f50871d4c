/*
 * Much of the door logic is driven by world.flags and the selected item in world.game.itemBox.
 * Each click handler is appended after the door's own MouseDown, so Door's open check runs first
 * and a handler that unlocks a door only lets the next click open it. Each door has two boxes: a
 * GroundedAABB floor box from CreateCollision and a model box from UpDateAABB, which Reset
 * refreshes after placing the door.
 */
using System;
using ClosedTunnel.System3D.Container;
using ClosedTunnel.Library;
using ClosedTunnel.System3D.Object.DoorObject;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
namespace ClosedTunnel.System3D.Object.WorldObject
{
  /// <summary>
  /// Groups the tunnel's doors; Init builds each door, its floor collision box and its click
  /// behaviour, Reset places them.
  /// </summary>
  public class Doors : Container3D
  {
    public FenceDoor fenceDoorA;
    public FenceDoor fenceDoorB;
    public TunnelDoor tunnelDoorA;
    public TunnelDoor tunnelDoorB;
    public SwitchDoor switchDoor;
    public FenceDoorClosed fenceDoorClosed;

    public override void Init()
    {
      fenceDoorA = new FenceDoor();
      fenceDoorB = new FenceDoor();
      tunnelDoorA = new TunnelDoor();
      tunnelDoorB = new TunnelDoor();
      switchDoor = new SwitchDoor();
      fenceDoorClosed = new FenceDoorClosed();
      AddChild(fenceDoorA);
      AddChild(fenceDoorB);
      AddChild(tunnelDoorA);
      AddChild(tunnelDoorB);
      AddChild(switchDoor);
      AddChild(fenceDoorClosed);
      // Floor boxes are given as minX, minZ, maxX, maxZ; switchDoor and fenceDoorClosed get
      // zero-size boxes.
      fenceDoorA.CreateCollision(1.30f, -0.50f, 2.00f, 0.50f);
      fenceDoorB.CreateCollision(1.30f, -50.5f, 2.00f, -49.5f);
      tunnelDoorA.CreateCollision(-3.90f, -27.1f, -2.90f, -26.4f);
      tunnelDoorB.CreateCollision(-3.90f, -45.5f, -2.90f, -44.8f);
      switchDoor.CreateCollision(0, 0, 0, 0);
      fenceDoorClosed.CreateCollision(0, 0, 0, 0);
      // The click handlers are added here, once: Reset runs again on every new game.
      fenceDoorB.mouseDownFunction += FenceDoorLockClick;
      tunnelDoorA.mouseDownFunction += TunnelDoorAClick;
      tunnelDoorB.mouseDownFunction += TunnelDoorBClick;
      fenceDoorClosed.mouseDownFunction += delegate () 
{
        // Door.MouseDown has already run and, while locked, done nothing; a locked click instead
        // sets tunnelReturn and calls world.CutHinge.
        if (fenceDoorClosed.locked)
        {
          world.game.messageBox.Show("ドアが曲げられて動かなくなっている。　奥まで行くしかないか・・・。");
          world.flags.tunnelReturn = true;
          world.CutHinge();
        }
        else if (!fenceDoorClosed.opened)
        {
          // When unlocked, Door.MouseDown has just started opening it, so opened is still false
          // here and fenceDoorA's floor box is enabled too.
          fenceDoorA.aabb.enabled = true;
          world.game.messageBox.Show("ドアが開いた。");
        }
        world.flags.fenceDoorClosedClick = true;
      }
;
      base.Init();
    }
    public override void Reset()
    {
      // base.Reset runs first because Door.Reset zeroes angles, speed and locked, which are then
      // set for each door.
      base.Reset();
      fenceDoorA.x = 2.319f;
      fenceDoorA.z = 0.097f;
      fenceDoorA.closeAngle = 0;
      fenceDoorA.openAngle = MathHelper.ToRadians(100);
      fenceDoorA.speed = MathHelper.ToRadians(1.5f);
      fenceDoorA.UpDateAABB();
      fenceDoorB.x = 0.94f;
      fenceDoorB.z = -50.12f;
      // fenceDoorB sits turned 180 degrees and opens 100 degrees further, to 280.
      fenceDoorB.rotationY = MathHelper.ToRadians(180);
      fenceDoorB.closeAngle = MathHelper.ToRadians(180);
      fenceDoorB.openAngle = MathHelper.ToRadians(280);
      fenceDoorB.speed = MathHelper.ToRadians(1.5f);
      fenceDoorB.locked = true;
      fenceDoorB.UpDateAABB();
      tunnelDoorA.x = -3.40f;
      tunnelDoorA.z = -27.40f;
      tunnelDoorA.closeAngle = 0;
      tunnelDoorA.openAngle = MathHelper.ToRadians(80);
      tunnelDoorA.speed = MathHelper.ToRadians(1.5f);
      tunnelDoorA.locked = true;
      tunnelDoorA.UpDateAABB();
      tunnelDoorB.x = -3.40f;
      tunnelDoorB.z = -45.85f;
      tunnelDoorB.closeAngle = 0;
      // tunnelDoorB first opens only 5 degrees; finishOpening then raises the target to 80 degrees
      // at 2 degrees per update, so the next Open swings it wider.
      tunnelDoorB.openAngle = MathHelper.ToRadians(5);
      tunnelDoorB.speed = MathHelper.ToRadians(1.5f);
      tunnelDoorB.finishOpening = delegate () 
{
        tunnelDoorB.openAngle = MathHelper.ToRadians(80);
        tunnelDoorB.speed = MathHelper.ToRadians(2);
        // finishOpening fires after each completed opening, so this ghost check runs at both the 5
        // degree and the 80 degree stop.
        if (world.flags.firstGhostDisappeared && !world.flags.secondGhost)
        {
          world.ghosts.first.Appear();
          world.ghosts.first.type = 1;
          world.ghosts.first.speed = 0.5f;
        }
      }
;
      tunnelDoorB.UpDateAABB();
      switchDoor.x = 3.3f;
      switchDoor.z = -1.9f;
      switchDoor.closeAngle = 0;
      switchDoor.openAngle = MathHelper.ToRadians(100);
      switchDoor.speed = MathHelper.ToRadians(1.5f);
      switchDoor.locked = true;
      switchDoor.UpDateAABB();
      fenceDoorClosed.x = 0.79f;
      fenceDoorClosed.z = -0.03f;
      fenceDoorClosed.visible = false;
      fenceDoorClosed.closeAngle = 0;
      fenceDoorClosed.openAngle = MathHelper.ToRadians(-40);
      fenceDoorClosed.speed = MathHelper.ToRadians(3);
      // Set after base.Reset cleared locked.
      fenceDoorClosed.locked = true;
      fenceDoorClosed.UpDateAABB();
    }
    private void TunnelDoorAClick()
    {
      if (world.flags.tunnelReturn)
      {
        world.game.messageBox.Show("全く動かない。");
      }
    }
    private void TunnelDoorBClick()
    {
      // Trace: the first click lets Door.MouseDown open it 5 degrees, then the second block sets
      // tunnelDoorBStop and turns the floor box off. Later clicks find opened true and reach this
      // block: with item 2 selected the door opens to the wider angle, otherwise the box is turned
      // off again.
      if (!world.flags.tunnelDoorBOpen && world.flags.tunnelDoorBStop)
      {
        if (world.game.itemBox.Selected(2))
        {
          tunnelDoorB.Open();
          world.game.messageBox.Show("ドアをこじ開けた。");
          tunnelDoorB.PlaySound3D(4);
          tunnelDoorB.PlaySound3D(0);
          world.flags.tunnelDoorBOpen = true;
        }
        else
        {
          world.game.messageBox.Show("何かに引っかかって開かない。");
          tunnelDoorB.aabb.enabled = false;
        }
      }
      if (!world.flags.tunnelDoorBStop)
      {
        world.flags.tunnelDoorBStop = true;
        tunnelDoorB.PlaySound3D(8);
        world.game.messageBox.Show("何かに引っかかって開かない。");
        tunnelDoorB.aabb.enabled = false;
      }
    }
    private void FenceDoorLockClick()
    {
      if (fenceDoorB.locked)
      {
        // Unlocking here does not open the door in the same click; Door.MouseDown already ran
        // while it was locked, so another click opens it.
        if (world.game.itemBox.Selected(0))
        {
          fenceDoorB.locked = false;
          world.fenceDoorLock.visible = false;
          world.fenceDoorUnlock.visible = true;
          fenceDoorB.PlaySound3D(4);
          world.game.messageBox.Show("ドアを石で壊した。");
        }
        else
        {
          world.game.messageBox.Show("鍵がかかっていて開かないが、もろくなっている。");
        }
      }
    }
  }
}
