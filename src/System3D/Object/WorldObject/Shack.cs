/*
 * Builds and scripts the shack area. Shack holds the shack and safe doors, a box, a tied cover and
 * two pickups. Taking the screwdriver makes the first ghost appear, and taking the wirecutter
 * calls Ghosts.Comein. Shack.UpDate shuts the shack door behind the player. Once the second ghost
 * is in play and the player is back past X = 0, it switches the remaining ghosts to chasing and
 * closes fence door B. Ghosts defines the three ghosts' routes and starting states and opens or
 * closes doors when they reach waypoints. It also stages the first ghost's entrance through tunnel
 * door B.
 */
using System;
using ClosedTunnel.System3D.Container;
using ClosedTunnel.System3D.Object.DoorObject;
using Microsoft.Xna.Framework;

namespace ClosedTunnel.System3D.Object.WorldObject
{
    public class Shack : ModelObject
    {
        /// <summary>
        /// Public because the Ghosts reach handlers open and close this door.
        /// </summary>
        public ShackDoor shackDoor = new ShackDoor();
        SafeDoor safeDoor = new SafeDoor();

        Box box = new Box();
        public Item screwdriver;
        ClickContainer cover;
        ModelObject coverOpen;
        public Item wirecutter;

        public Shack()
            : base(Library.ModelLibrary.shack)
        { }

        public override void Init()
        {
            screwdriver = new Item(3);
            screwdriver.getMessage = "ドライバーを手に入れた。";
            // Adds to the pickup's click handler, so picking up the screwdriver also makes the
            // first ghost appear.
            screwdriver.mouseDownFunction += world.ghosts.first.Appear;

            cover = new ClickContainer(Library.ModelLibrary.cover);
            cover.mouseDownFunction += CoverClick;

            coverOpen = new ModelObject(Library.ModelLibrary.coveropen);

            wirecutter = new Item(5);
            wirecutter.getMessage = "ワイヤーカッターが入っていた。";
            // Picking up the wirecutter starts the second and third ghosts through Comein.
            wirecutter.mouseDownFunction += world.ghosts.Comein;

            shackDoor.mouseDownFunction += DoorClick;

            AddChild(shackDoor);
            AddChild(safeDoor);
            AddChild(box);
            AddChild(screwdriver);
            AddChild(cover);
            AddChild(coverOpen);
            AddChild(wirecutter);
            shackDoor.CreateCollision(-5.7f, -56.5f, -4.7f, -55.8f);
            safeDoor.CreateCollision(0, 0, 0, 0);

            base.Init();
        }

        public override void Reset()
        {
            base.Reset();

            // Everything below is set on every Reset, so a restarted game has both doors locked
            // and closed at angle 0, both pickups hidden and the cover intact.
            x = -7.8f;
            z = -57.5f;

            shackDoor.x = 2.42f;
            shackDoor.z = 0.7f;
            shackDoor.closeAngle = 0f;
            shackDoor.openAngle = MathHelper.ToRadians(100f);
            shackDoor.speed = MathHelper.ToRadians(1.5f);
            shackDoor.locked = true;
            shackDoor.UpDateAABB();

            safeDoor.x = 1.2f;
            safeDoor.z = -1.1f;
            safeDoor.closeAngle = 0f;
            safeDoor.openAngle = MathHelper.ToRadians(100f);
            safeDoor.speed = MathHelper.ToRadians(1.5f);
            safeDoor.locked = true;
            safeDoor.UpDateAABB();

            box.UpDateAABB();

            screwdriver.UpDateAABB();
            screwdriver.visible = false;

            wirecutter.UpDateAABB();
            wirecutter.visible = false;

            cover.UpDateAABB();
            coverOpen.visible = false;
        }

        public override void UpDate()
        {
            // Closes the shack door once the player is inside the shack area (Z < −50, X < −7)
            // with the door open and flags.items[4] set, but only before the second ghost has been
            // triggered.
            if (world.camera.position.Z < -50f
                && world.camera.position.X < -7f
                && shackDoor.opened && world.flags.items[4]
                && !world.flags.secondGhost
                )
            {
                shackDoor.Close();
            }

            // Runs once, guarded by fenceDoorBclosed. Setting that flag also lets Ghosts.UpDate
            // stage the first ghost's entrance.
            if (world.camera.position.X > 0f
                && world.flags.secondGhost
                && !world.flags.fenceDoorBclosed
                )
            {
                world.ghosts.second.type = 1;
                world.ghosts.third.type = 1;
                world.flags.checkCount = 3;

                world.doors.fenceDoorB.Close();
                world.flags.fenceDoorBclosed = true;
            }

            base.UpDate();
        }

        void CoverClick()
        {
            // Opening the cover requires item 4 to be selected in the item box. It swaps the cover
            // for its open model, reveals the wirecutter and sets checkCount to 2.
            if (world.game.itemBox.Selected(4))
            {
                cover.PlaySound3D(11);
                world.game.messageBox.Show("ひもを切ってふたを開けた。");
                cover.visible = false;
                coverOpen.visible = true;
                wirecutter.mouseDown = true;
                wirecutter.visible = true;
                world.flags.checkCount = 2;
            }
            else
            {
                world.game.messageBox.Show("頑丈なひもで固定されていて開かない。");
            }
        }

        void DoorClick()
        {
            // Unlocking requires item 1 to be selected. Once the door is unlocked, this handler
            // does nothing more.
            if (shackDoor.locked)
            {
                if (world.game.itemBox.Selected(1))
                {
                    Library.SoundLibrary.Play3D(
                        6,
                        new Vector3(-4.7f, 1.7f, -55.1f),
                        world.camera.position,
                        world.camera.vector
                        );
                    shackDoor.locked = false;
                    world.game.messageBox.Show("鍵が開いた。");
                }
                else
                {
                    world.game.messageBox.Show("鍵がかかっていて開かない。");
                }
            }
        }
    }

    /// <summary>
    /// Holds the three scripted ghosts. The moving flag gates whether they are updated at all,
    /// while the trigger checks in UpDate run every frame regardless.
    /// </summary>
    public class Ghosts : Container3D
    {
        public Ghost first = new Ghost();
        public Ghost second = new Ghost();
        public Ghost third = new Ghost();
        public bool moving;
        public override void Init()
        {
            // Route points are (x, z) pairs.
            first.route = new Vector2[]
            {
                new Vector2(-2.3f,-26.7f),new Vector2(-4.9f,-26.7f),new Vector2(-4.9f,-45.1f),new Vector2(-4,-45.1f),
            };
            first.reachedTarget = FirstReach;
            second.route = new Vector2[]
            {
                new Vector2(-3.5f,-56),new Vector2(-5.7f,-56),new Vector2(-5.7f,-59.5f),new Vector2(-9.7f,-59.5f),
                new Vector2(-9.7f,-55.5f),new Vector2(-5.7f,-55.5f),
            };
            second.reachedTarget = SecondReach;
            third.route = new Vector2[] 
            {
                new Vector2(-3.5f,-56),new Vector2(-5.9f,-56),new Vector2(-5.7f,-55.5f),new Vector2(-7.7f,-55.5f),
                new Vector2(-7.7f,-59.5f),new Vector2(-5.7f,-59.5f),
            };
            third.reachedTarget = ThirdReach;

            AddChild(first);
            AddChild(second);
            AddChild(third);

            base.Init();
        }

        /// <summary>
        /// The first ghost waits hidden at z = −30. The other two start hidden on the same spot as
        /// route ghosts (type 2) at speed 0.05.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            first.z = -30f;
            first.speed = 0.5f;
            first.visible = false;

            second.x = -3.4f;
            second.z = -56;
            second.speed = 0.05f;
            second.visible = false;
            second.type = 2;

            third.x = -3.4f;
            third.z = -56;
            third.speed = 0.05f;
            third.visible = false;
            third.type = 2;

            moving = true;
        }

        public override void UpDate()
        {
            // Once the player comes back past Z = −35 while the first ghost is visible and still
            // idle, it starts chasing.
            if (world.camera.position.Z > -35f
                && first.visible
                && first.type == 0)
            {
                first.type = 1;
            }

            if (moving)
            {
                base.UpDate();
            }

            // Runs once, guarded by firstGhostAppeared. It opens tunnel door B, puts the first
            // ghost at (−4, −45.1) as a slow chaser, shows it, and queues the door to close after
            // a wait of 10.
            if (world.camera.position.Z > -50f
                && world.flags.fenceDoorBclosed
                && !world.flags.firstGhostAppeared)
            {
                world.doors.tunnelDoorB.speed = MathHelper.ToRadians(1.5f);
                world.doors.tunnelDoorB.Open();
                first.type = 1;
                first.x = -4;
                first.z = -45.1f;
                first.speed = 0.05f;
                first.Appear();

                world.flags.firstGhostAppeared = true;
                world.game.AddWait(new ClosedTunnel.System3D.TimeLine.Wait(10, world.doors.tunnelDoorB.Close));
            }
        }

        public void Comein()
        {
            world.flags.secondGhost = true;
            // The third ghost is queued with a wait of 200 rather than 0, so it appears after the
            // second.
            world.game.AddWait(new ClosedTunnel.System3D.TimeLine.Wait(0, second.Appear));
            world.game.AddWait(new ClosedTunnel.System3D.TimeLine.Wait(200, third.Appear));
        }

        void FirstReach()
        {
            // target has already moved on, so case 1 means waypoint 0 was reached, case 2 means
            // waypoint 1, and case 0 means the last waypoint before the wrap.
            switch (first.target)
            {
                default:
                    break;
                case 1:
                    world.doors.tunnelDoorA.locked = false;
                    world.doors.tunnelDoorA.Open();
                    world.doors.tunnelDoorA.PlaySound3D(0);
                    break;
                case 2:
                    world.doors.tunnelDoorA.Close();
                    world.doors.tunnelDoorA.locked = true;
                    break;
                case 0:
                    world.doors.tunnelDoorB.Close();
                    // The handler hides the first ghost once door B has finished closing. Setting
                    // type to 0 stops the ghost from moving in the meantime.
                    world.doors.tunnelDoorB.finishClosing += () =>
                    {
                        first.Disappear();
                        world.flags.firstGhostDisappeared = true;
                    };
                    first.type = 0;
                    break;
            }
        }

        void SecondReach()
        {
            // Reaching waypoint 0 opens the shack door, and reaching waypoint 1 closes it.
            switch (second.target)
            {
                default:
                    break;
                case 1:
                    world.shack.shackDoor.Open();
                    break;
                case 2:
                    world.shack.shackDoor.Close();
                    break;
                case 0:
                    // After the first lap, target jumps to 2, so later laps cycle through
                    // waypoints 2..5 and never fire the door cases again. The next frame plans the
                    // leg toward this new target.
                    second.target = 2;
                    break;
            }
        }

        void ThirdReach()
        {
            switch (third.target)
            {
                default:
                    break;
                case 1:
                    world.shack.shackDoor.Open();
                    break;
                case 2:
                    world.shack.shackDoor.Close();
                    break;
                case 0:
                    // Does the same for the third ghost: after its first lap it skips to waypoint
                    // 2, which keeps it looping over waypoints 2..5 and leaves the shack door
                    // alone.
                    third.target = 2;
                    break;
            }
        }
    }
}
