/*
 * Runs the tunnel game scene: builds the model tree, steps the camera, scripted events and
 * collision each frame, and restores state on Reset or Retry. Progress lives in the shared flags;
 * Event reads camera position and flags to fire one-shot triggers, and the four checkpoint methods
 * rebuild ghosts, doors and items for the stage the player reached. Retry chooses the checkpoint
 * from flags.checkCount. Random water drops are timed by a frame counter and placed around the
 * camera as 3D sounds.
 */
using System;

using ClosedTunnel.System3D.Container;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Library;
using ClosedTunnel.System3D.TimeLine;
using ClosedTunnel.System3D.Collision2D;
using ClosedTunnel.System3D.Object.WorldObject;
using Microsoft.Xna.Framework.Input;

namespace ClosedTunnel.System3D.Object
{
    public class World : Container3D
    {
        /// <summary>
        /// Shared progress flags; Init allocates items and Reset clears each flag it names, so a
        /// new flag must be added to both to start clean.
        /// </summary>
        public float alpha;

        public Sprite.Page.GameStage game;

        public Light light = new Light();

        public Camera camera = new Camera();

        public CollisionAABB collision = new CollisionAABB();

        public Flags flags;

        public Button button = new Button();

        public Shack shack = new Shack();

        public Ghosts ghosts = new Ghosts();

        public Doors doors = new Doors();

        public ModelObject fenceDoorLock;
        public ModelObject fenceDoorUnlock;
        public ModelObject latch;
        public ModelObject tunnelLight;            
        public ClickContainer lightFallen;
        public ClickContainer hinge;
        public ModelObject hingecut;

        Fade fade = new Fade();

        Drum drum = new Drum();

        ModelObject tunnel;

        public Item stone;
        public Item key;
        public Item pipe;
        public Item piece;
        ClickContainer wire;

        int dropCount;

        /// <summary>
        /// Index matches flags.checkCount: 0 to 3 select First to Fourth checkpoint.
        /// </summary>
        CheckPoint[] checkPoints;
                
        Random random = new Random();

        /// <summary>
        /// World points at itself before any AddChild so every child receives this world through
        /// AddChild.
        /// </summary>
        public override void Init()
        {
            flags.items = new bool[6];

            world = this;
            camera.world = this;

            tunnel = new ModelObject(ModelLibrary.tunnel);
            fenceDoorLock = new ModelObject(ModelLibrary.fencedoorlock);
            fenceDoorUnlock = new ModelObject(ModelLibrary.fencedoorunlock);
            latch = new ModelObject(ModelLibrary.latch);
            tunnelLight = new ModelObject(ModelLibrary.light);

            hinge = new ClickContainer(ModelLibrary.hinge);
            hingecut = new ModelObject(ModelLibrary.hingecut);

            lightFallen = new ClickContainer(ModelLibrary.lightfallen);
            lightFallen.mouseDownFunction = new MouseDownFunction(LightFallenClick);
            // The box is computed from the model first, then its top is lowered to 0.5 so only the
            // low part is clickable.
            lightFallen.UpDateAABB();
            lightFallen.maxCorner.Y = 0.5f;
            hinge.mouseDownFunction = new MouseDownFunction(CutHinge);

            stone = new Item(0);
            key = new Item(1);
            pipe = new Item(2);
            piece = new Item(4);

            stone.getMessage = "石を手に入れた。";
            key.getMessage = "鍵を手に入れた。";
            pipe.getMessage = "鉄パイプを手に入れた。";
            piece.getMessage = "電球の破片を拾った。";

            wire = new ClickContainer(ModelLibrary.wire);
            // Added with +=, so this handler runs in addition to any the wire already has. With
            // the wirecutter selected before the hinge is cut, it shows a hint and stops; a click
            // right after CutHinge, which set fenceDoorClosedClick, only clears that flag.
            wire.mouseDownFunction += new MouseDownFunction(() =>
                {
                    if (!flags.fenceDoorClosedClick)
                    {
                        if (game.itemBox.Selected(5))
                        {
                            game.messageBox.Show("ドアの蝶番を切った方がいいだろう。");
                            return;
                        }
                    }
                    else
                    {
                        flags.fenceDoorClosedClick = false;
                    }
                });
            
            // Add order is the order children are updated and drawn in each frame.
            AddChild(tunnel);
            AddChild(doors);
            AddChild(fade);

            AddChild(fenceDoorLock);
            AddChild(fenceDoorUnlock);

            AddChild(drum);

            AddChild(stone);
            AddChild(key);
            AddChild(pipe);
            AddChild(shack);
            
            AddChild(latch);
            AddChild(button);

            AddChild(tunnelLight);

            AddChild(lightFallen);
            AddChild(piece);

            AddChild(hinge);
            AddChild(hingecut);

            AddChild(ghosts);

            AddChild(wire);
            
            
            // The collision system needs the camera before its Init runs.
            collision.camera = camera;
            collision.Init();

            hinge.UpDateAABB();
            wire.UpDateAABB();
            
            checkPoints = new CheckPoint[4] {
                new CheckPoint(FirstCheckPoint),
                new CheckPoint(SecondCheckPoint),
                new CheckPoint(ThirdCheckPoint),
                new CheckPoint(FourthCheckPoint) };
            
            // The piece and wire corners below are assigned after base.Init, so these values are
            // the ones in place once each child's Init has run.
            base.Init();

            // A 1 by 0.1 by 1 box centred at z = -34 on the tunnel floor.
            piece.maxCorner = new Vector3(0.5f, 0.1f, -33.5f);
            piece.minCorner = new Vector3(-0.5f, 0.0f, -34.5f);

            wire.minCorner.Z = -0.1f;
        }

        /// <summary>
        /// The view matrix is rebuilt from the current camera state before any child draws with it.
        /// </summary>
        public override void Draw()
        {
            camera.UpDateView();            
            base.Draw();
        }

        /// <summary>
        /// Flags are cleared before base.Reset, which makes every child visible; the objects hidden
        /// at the start are hidden again after it so that reset does not undo them.
        /// </summary>
        public override void Reset()
        {
            camera.Reset();
            
            light.Create();

            dropCount = 0;
            camera.position.Z = 6;

            flags.fenceDoorAclosed = false;
            flags.tunnelReturn = false;

            flags.checkCount = 0;
            flags.firstGhost = false;

            flags.tunnelDoorBStop = false;
            flags.tunnelDoorBOpen = false;

            flags.firstGhostDisappeared = false;
            flags.lightFell = false;

            flags.secondGhost = false;

            flags.fenceDoorClosedClick = false;
            flags.hingeCut = false;
            flags.fenceDoorBclosed = false;
            flags.firstGhostAppeared = false;
            
            for (int i = 0; i < 6; i++) {flags.items[i] = false;}
            
            base.Reset();

            fenceDoorUnlock.visible = false;

            lightFallen.visible = false;
            piece.visible = false;
            hingecut.visible = false;
        }

        /// <summary>
        /// Order per frame: move the camera, fire triggers on the new position, resolve collisions,
        /// then update children.
        /// </summary>
        public override void UpDate()
        {
            camera.UpDate();
            Event();
            collision.Collision();
            base.UpDate();
        }

        /// <summary>
        /// flags.checkCount outside 0 to 3 throws when indexing checkPoints.
        /// </summary>
        public void Retry()
        {
            game.stage.main.IsMouseVisible = false;
            Mouse.SetPosition(325, 225);
            game.messageBox.Reset();
            game.waitList.Clear();
            checkPoints[flags.checkCount]();
        }

        /// <summary>
        /// Acts only with item 5 selected and the hinge still intact, so repeated clicks do
        /// nothing; unlocking fenceDoorClosed is what later lets the exit door open.
        /// </summary>
        public void CutHinge()
        {
            if (game.itemBox.Selected(5) && !flags.hingeCut)
            {
                flags.fenceDoorClosedClick = true;
                hinge.PlaySound3D(12);
                world.game.messageBox.Show("蝶番を切断した。");
                flags.hingeCut = true;
                hinge.visible = false;
                hingecut.visible = true;
                doors.fenceDoorClosed.locked = false;
            }
        }

        /// <summary>
        /// Shows its message only while item 4 is held.
        /// </summary>
        private void LightFallenClick()
        {
            if (flags.items[4])
            {
                world.game.messageBox.Show("電灯が落ちてしまったみたいだ。");
            }
        }

        /// <summary>
        /// Each trigger tests and then sets its own flag so it fires once per run until Reset or a
        /// checkpoint clears it.
        /// </summary>
        private void Event()
        {
            DropEvent();

            // The door-closing trigger at -24 is tested before the clamp at -25, so it is
            // reachable.
            if (camera.position.Z < -24 && !flags.fenceDoorAclosed)
            {
                flags.fenceDoorAclosed = true;
                SoundLibrary.Play(3);
                SoundLibrary.PlayLoop(1);
                doors.fenceDoorA.CloseAABB();
                doors.fenceDoorA.visible = false;
                doors.fenceDoorClosed.visible = true;

                // The message is deferred through the game's wait list by a count of 100.
                game.AddWait(new Wait(100, () => 
                    {
                        game.messageBox.Show("気味が悪くなってきた。やっぱり戻ろう。");
                    }));
            }

            if (camera.position.Z > -50 && flags.items[3] && !flags.firstGhost)
            {
                flags.firstGhost = true;
                game.messageBox.Show("誰かいるのか？");
            }

            // Until tunnelReturn is set, the camera cannot pass z = -25.
            if (!flags.tunnelReturn && camera.position.Z < -25)
            {
                camera.position.Z = -25;
            }

            // A type 0 ghost still on screen switches to type 2 at speed 0.05 once the player
            // moves past x = -3.9 beyond z = -50.
            if (ghosts.first.type == 0 && ghosts.first.visible && camera.position.X < -3.9f && camera.position.Z > -50)
            {
                ghosts.first.type = 2;
                ghosts.first.speed = 0.05f;
            }

            // Game clear needs the exit door open and the camera back past z = 1; the fadeOutFlag
            // test keeps it from restarting the fade on later frames.
            if (doors.fenceDoorClosed.opened && camera.position.Z > 1 && !game.fadeOutFlag)
            {
                game.pause = true;
                game.gameclear = true;
                game.finishFadeOut = game.stage.gameclear.StartFadeIn;
                game.StartFadeOut();
                game.pause = true;
                SoundLibrary.Pause();
                game.stage.main.IsMouseVisible = true;
            }
        }

        /// <summary>
        /// Each checkpoint resets the camera, sets its spot and yaw, and calls camera.UpDate so the
        /// new pose takes effect before the next frame.
        /// </summary>
        private void FirstCheckPoint()
        {
            camera.Reset();
            camera.position.X = 0;
            camera.position.Z = -45;
            camera.yaw = 0;
            camera.UpDate();

            ghosts.first.Reset();
            ghosts.first.z = -30;
            ghosts.first.speed = 0.5f;
            ghosts.first.Appear();
            ghosts.moving = true;

            doors.tunnelDoorA.rotationY = 0;
            doors.tunnelDoorA.opened = false;
            doors.tunnelDoorA.opening = false;
            doors.tunnelDoorA.aabb.enabled = true;
        }

        /// <summary>
        /// A wirecutter-free stage: a held piece is dropped back into the scene and the item box
        /// refreshed so it disappears from the inventory.
        /// </summary>
        private void SecondCheckPoint()
        {
            camera.Reset();
            camera.position.X = 0;
            camera.position.Z = -2;
            camera.yaw = 180;
            camera.UpDate();

            ghosts.first.Reset();
            ghosts.first.x = -4;
            ghosts.first.z = -45.1f;
            ghosts.first.speed = 0.5f;
            ghosts.first.visible = false;
            ghosts.first.instance.Stop();

            doors.tunnelDoorB.rotationY = 0;
            doors.tunnelDoorB.opened = false;
            doors.tunnelDoorB.opening = false;
            doors.tunnelDoorB.aabb.enabled = true;
            ghosts.moving = true;

            if (flags.items[4])
            {
                flags.items[4] = false;
                piece.visible = true;
                game.itemBox.UpdateVisible();
            }
        }

        /// <summary>
        /// Re-hides ghosts and returns a held wirecutter (item 5) to the shack, re-closing the
        /// shack door so that part replays.
        /// </summary>
        private void ThirdCheckPoint()
        {
            camera.Reset();
            camera.position.X = 0;
            camera.position.Z = -56;
            camera.yaw = -90;
            camera.UpDate();

            doors.tunnelDoorB.rotationY = 0;
            doors.tunnelDoorB.opened = false;
            doors.tunnelDoorB.opening = false;
            doors.tunnelDoorB.aabb.enabled = true;

            ghosts.first.Reset();
            ghosts.first.x = -4;
            ghosts.first.z = -45.1f;
            ghosts.first.speed = 0.05f;
            ghosts.first.visible = false;
            ghosts.first.type = 1;

            ghosts.second.Reset();
            ghosts.second.x = -3.4f;
            ghosts.second.z = -56;
            ghosts.second.speed = 0.05f;
            ghosts.second.visible = false;
            ghosts.second.type = 2;

            ghosts.third.Reset();
            ghosts.third.x = -3.4f;
            ghosts.third.z = -56;
            ghosts.third.speed = 0.05f;
            ghosts.third.visible = false;
            ghosts.third.type = 2;

            ghosts.moving = true;

            if (flags.items[5])
            {
                flags.items[5] = false;
                shack.wirecutter.visible = true;
                game.itemBox.UpdateVisible();
            }

            flags.secondGhost = false;
            shack.shackDoor.rotationY = 0;
            shack.shackDoor.opened = false;
            shack.shackDoor.opening = false;
            shack.shackDoor.aabb.enabled = true;
        }

        /// <summary>
        /// Restores the hinge puzzle: the hinge is whole and fenceDoorClosed locked again, so the
        /// player must cut it anew.
        /// </summary>
        private void FourthCheckPoint()
        {
            camera.Reset();
            camera.position.X = 0;
            camera.position.Z = -60;
            camera.yaw = 0;
            camera.UpDate();
            
            ghosts.first.Reset();
            ghosts.first.x = -4;
            ghosts.first.z = -45.1f;
            ghosts.first.speed = 0.05f;
            ghosts.first.visible = false;
            ghosts.first.type = 1;

            ghosts.second.Reset();
            ghosts.second.x = -7.7f;
            ghosts.second.z = -55.5f;
            ghosts.second.speed = 0.05f;
            ghosts.second.visible = false;
            ghosts.second.type = 1;

            ghosts.third.Reset();
            ghosts.third.x = -7.7f;
            ghosts.third.z = -59.5f;
            ghosts.third.speed = 0.05f;
            ghosts.third.visible = false;
            ghosts.third.type = 1;

            ghosts.moving = true;

            // The second and third ghosts appear after a wait of 10 rather than at once.
            game.AddWait(new Wait(10, () =>
            {
                ghosts.second.Appear();
                ghosts.third.Appear();
            }));

            flags.firstGhostAppeared = false;
            flags.fenceDoorClosedClick = false;
            flags.hingeCut = false;
            hinge.visible = true;
            hingecut.visible = false;
            doors.fenceDoorClosed.locked = true;
            
            doors.fenceDoorA.aabb.enabled = false;
            
            flags.hingeCut = false;
            doors.fenceDoorClosed.rotationY = 0;
            doors.fenceDoorClosed.opened = false;
            doors.fenceDoorClosed.opening = false;
            doors.fenceDoorB.rotationY = MathHelper.ToRadians(180);
            doors.fenceDoorB.opened = false;
            doors.fenceDoorB.opening = false;
            doors.fenceDoorB.aabb.enabled = true;
        }

        /// <summary>
        /// dropCount passes 60 on every 61st call, then resets; at that moment, inside -50 &lt; z
        /// &lt; -1, a drop has a 1 in 5 chance.
        /// </summary>
        private void DropEvent()
        {
            dropCount++;

            if (dropCount > 60)
            {
                dropCount = 0;

                if (camera.position.Z < -1 && camera.position.Z > -50)
                {
                    RandomFunction.Random(5, 1, () => {Drop();});
                }
            }
        }

        /// <summary>
        /// Radius 1 to 5 at height 1.7, turned by a random whole-degree yaw and moved to the
        /// camera; e.g. radius 3 at 90 degrees gives (0, 1.7, -3) before translation.
        /// random.Next(2, 4) yields sound 2 or 3.
        /// </summary>
        private void Drop()
        {
            Vector3 dropPosition = new Vector3(RandomFunction.NextFloat(1.0f, 5.0f), 1.7f, 0.0f);
            dropPosition = Vector3.Transform(dropPosition, Matrix.CreateRotationY(MathHelper.ToRadians(random.Next(0, 360))));
            dropPosition = Vector3.Transform(dropPosition, Matrix.CreateTranslation(camera.position));
            SoundLibrary.Play3D(random.Next(2, 4), dropPosition, camera.position, camera.vector);
        }
    }
}
