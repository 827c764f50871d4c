/*
 * A pulsing, translucent ghost. Its movement depends on type: 1 chases the camera, 2 walks a
 * looped waypoint route and turns in place before each leg, and any other value keeps it still. It
 * carries a looping 3D sound and an occasional breath sound. When it comes within one unit of the
 * camera it sets game over and turns the camera toward itself; a route ghost also turns to face
 * the camera. SoundPosition uses instance, which Init creates, so Reset and UpDate need Init to
 * have run first.
 */
using System;
using ClosedTunnel.System3D.Container;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using ClosedTunnel.Library;
using ClosedTunnel.System3D.Object.DoorObject;
using ClosedTunnel.System3D.TimeLine;

namespace ClosedTunnel.System3D.Object
{
    public class Ghost:ModelObject
    {
        /// <summary>
        /// alpha and density are recomputed every frame from the two phase angles, which are kept
        /// in degrees.
        /// </summary>
        float alpha, alphaDeg, density, densityDeg;
        /// <summary>
        /// Counts SoundPosition calls; at 60 a breath is offered and the count restarts.
        /// </summary>
        int breathCount;

        public SoundEffectInstance instance,breath;
        public int type;
        public float speed;
        /// <summary>
        /// Route state: targetLooked means the current leg is planned, and targetLooking means the
        /// 60-frame turn is in progress.
        /// </summary>
        bool targetLooking, targetLooked;
        int targetLookCount;
        /// <summary>
        /// yaw is the current heading in degrees. aYaw is the step added to it on each frame of a
        /// turn.
        /// </summary>
        float aYaw, yaw;

        public Vector2[] route;
        public int target;
        /// <summary>
        /// The unit direction of the current leg. moveCount counts frames against moveTargetCount,
        /// the frame length of the leg.
        /// </summary>
        Vector2 aVector;
        bool moving;
        int moveCount, moveTargetCount;
        /// <summary>
        /// Called when a waypoint is reached. By then target already names the next waypoint.
        /// </summary>
        public ReachedTarget reachedTarget;

        /// <summary>
        /// cameraLooked makes the turn toward the camera happen only once; cameraLooking marks its
        /// 10 frames.
        /// </summary>
        bool cameraLooking,cameraLooked;
        int cameraLookCount;

        public Ghost()
            : base(ModelLibrary.ghost)
        { }

        public override void Reset()
        {
            base.Reset();

            alpha = 1f; alphaDeg = 0f;
            density = 0.45f; densityDeg = 0f;
            type = 0; speed = 0.085f;
            breathCount = 0;

            targetLooking = false;
            targetLooked = false;
            targetLookCount = 0;
            target = 0;
            aYaw = 0f; yaw = 0f;
            aVector = Vector2.Zero;
            moving = false;
            moveCount = 0; moveTargetCount = 0;

            cameraLooking = false;
            cameraLookCount = 0;
            cameraLooked = false;

            SoundPosition();
        }

        public override void Init()
        {
            instance = SoundLibrary.sounds[5].CreateInstance();
            breath = SoundLibrary.sounds[6].CreateInstance();
            instance.IsLooped = true;
            SoundLibrary.soundInstance.Add(instance);

            base.Init();
        }

        public override void UpDate()
        {
            alphaDeg += 2f;
            densityDeg += 1f;
            // The phases restart at 0 once they pass 360; alphaDeg goes 358 → 360 → 362 → 0.
            if (alphaDeg > 360f) { alphaDeg = 0f; }
            if (densityDeg > 360f) { densityDeg = 0f; }
            // This maps sin into 0.5..1, for example 90° gives (1 + 3) / 4 = 1 and 270° gives 0.5.
            // One full cycle takes 180 frames.
            alpha = ((float)Math.Sin(MathHelper.ToRadians(alphaDeg)) + 3f) / 4f;
            // Density swings between 0.37 and 0.43 over 360 frames.
            density = (float)Math.Sin(MathHelper.ToRadians(densityDeg));
            density *= 0.03f;
            density += 0.4f;

            switch (type)
            {
                default:
                    break;
                case 1:
                    // Type 1 builds a unit vector toward the camera on the XZ plane and faces
                    // along it. Adding 180° follows the same heading convention as Route, where
                    // atan2 is taken from target to ghost. It then steps speed units per frame.
                    Vector2 v = new Vector2(
                        world.camera.position.X - x,
                        world.camera.position.Z - z
                        );
                    v.Normalize();
                    rotationY = (float)(Math.Atan2(v.X, v.Y) + MathHelper.ToRadians(180));
                    v *= speed;
                    x += v.X;
                    z += v.Y;
                    // Once the squared distance drops below 4 (within 2 units), the chaser jumps
                    // to speed 0.5.
                    if (Math.Pow(x - world.camera.position.X, 2) +
                        Math.Pow(z - world.camera.position.Z, 2) < 4
                        )
                    {
                        speed = 0.5f;
                    }
                    break;
                case 2:
                    Route();
                    break;
            }

            SoundPosition();
            Distance();

            // Applies the turn set up by LookCamera over 10 frames. It then clears
            // world.ghosts.moving, which the Ghosts container checks before updating its ghosts.
            if (cameraLooking)
            {
                cameraLookCount++;
                yaw += aYaw;
                if (yaw < -180f) { yaw += 360f; }
                else if (yaw > 180f) { yaw -= 360f; }
                rotationY = MathHelper.ToRadians(yaw);
                if (cameraLookCount == 10)
                {
                    cameraLookCount = 0;
                    cameraLooking = false;
                    world.ghosts.moving = false;
                }
            }

            base.UpDate();
        }

        /// <summary>
        /// Each effect needs parameters named Alpha, Density, World, View, Random and BasicTexture.
        /// Alpha is scaled by world.alpha, and Random gets a fresh value in 0..1 for every effect
        /// on every frame.
        /// </summary>
        public override void Draw()
        {
            UpDateTransform();

            int indexMesh = 0;
            foreach (ModelMesh mesh in model.model.Meshes)
            {
                int indexEffect = 0;
                foreach (Effect effect in mesh.Effects)
                {
                    effect.Parameters["Alpha"].SetValue(world.alpha * alpha);
                    effect.Parameters["Density"].SetValue(density);
                    effect.Parameters["World"].SetValue(transform);
                    effect.Parameters["View"].SetValue(world.camera.view);
                    effect.Parameters["Random"].SetValue(TimeLine.RandomFunction.NextFloat(0, 1f));
                    effect.Parameters["BasicTexture"].SetValue(model.textures[indexMesh][indexEffect]);
                    indexEffect++;
                }
                indexMesh++;
                mesh.Draw();
            }
        }

        /// <summary>
        /// The 3D position is refreshed before Play so that the loop starts from the ghost's
        /// current location.
        /// </summary>
        public void Appear()
        {
            visible = true;
            SoundPosition();
            instance.Play();
        }

        public void Disappear()
        {
            visible = false;
            instance.Stop();
        }
        /// <summary>
        /// Works in three phases. The planning phase runs while targetLooked is false. The turn
        /// phase adds aYaw for 60 frames. The move phase steps along aVector for moveTargetCount
        /// frames and then snaps onto the waypoint.
        /// </summary>
        void Route()
        {
            if (!targetLooked)
            {
                yaw = MathHelper.ToDegrees(rotationY);
                float angle = MathHelper.ToDegrees(
                    (float)Math.Atan2(
                    x - route[target].X,
                    z - route[target].Y
                    )
                );
                if (angle < -180f) { angle += 360f; }
                else if (angle > 180f) { angle -= 360; }
                // The heading difference is wrapped into −180..180 so the ghost turns the short
                // way, then spread over 60 frames. For example, yaw 170 and angle −170 give −340 →
                // 20, which is 0.33° per frame.
                aYaw = angle - yaw;
                if (aYaw < -180f) { aYaw += 360; }
                else if (aYaw > 180f) { aYaw -= 360f; }
                aYaw /= 60f;

                aVector = new Vector2(
                    route[target].X - x,
                    route[target].Y - z
                    );
                float dist = (float)Math.Sqrt(
                    Math.Pow(aVector.X, 2) +
                    Math.Pow(aVector.Y, 2)
                    );
                aVector.Normalize();
                // aVector has just been normalised to length 1, so this is dist / speed truncated.
                // For example, the leg from (−5.7, −56) to (−5.7, −59.5) is 3.5 long, which at
                // speed 0.05 takes about 70 frames.
                moveTargetCount = (int)(dist / Math.Sqrt(
                    Math.Pow(aVector.X, 2) +
                    Math.Pow(aVector.Y, 2)) / speed);

                targetLooked = true;
                targetLooking = true;
            }

            if (targetLooking)
            {
                targetLookCount++;
                yaw += aYaw;
                if (yaw < -180f) { yaw += 360f; }
                else if (yaw > 180f) { yaw -= 360f; }
                rotationY = MathHelper.ToRadians(yaw);

                if (targetLookCount == 60)
                {
                    targetLookCount = 0;
                    targetLooking = false;
                    moving = true;
                }
            }

            if (moving)
            {
                x += aVector.X * speed;
                z += aVector.Y * speed;
                moveCount++;
                if (moveCount == moveTargetCount)
                {
                    // Snapping onto the exact waypoint absorbs the distance lost to truncation.
                    // After the last waypoint, target wraps to 0. Clearing targetLooked makes the
                    // next frame plan the following leg.
                    x = route[target].X;
                    z = route[target].Y;
                    moving = false;
                    target++;
                    if (target == route.Length)
                    {
                        target = 0;
                    }
                    targetLooked = false;
                    moveCount = 0;

                    if (reachedTarget != null) { reachedTarget(); }
                }
            }
        }

        /// <summary>
        /// Sets up a 10-frame turn toward the camera, using the same wrapping as Route. It also
        /// leaves Route with targetLooked set but neither turning nor moving, so the ghost stops on
        /// its route for good.
        /// </summary>
        void LookCamera()
        {
            yaw = MathHelper.ToDegrees(rotationY);
            float angle = MathHelper.ToDegrees(
                    (float)Math.Atan2(
                    x - world.camera.position.X,
                    z - world.camera.position.Z
                    )
                );
            if (angle < -180f) { angle += 360f; }
            else if (angle > 180f) { angle -= 360; }
            aYaw = angle - yaw;
            if (aYaw < -180f) { aYaw += 360; }
            else if (aYaw > 180f) { aYaw -= 360f; }
            aYaw /= 10f;

            cameraLooking = true;
            targetLooking = false;
            targetLooked = true;
            cameraLooked = true;
            moving = false;
        }

        void Distance()
        {
            // The squared XZ distance is below 1, meaning within one unit of the camera. gameover
            // is set on every frame the ghost stays in range.
            if (Math.Pow(x - world.camera.position.X, 2) +
                Math.Pow(z - world.camera.position.Z, 2) < 1)
            {
                // Only LookCamera sets cameraLooked, so for ghosts other than type 2, LookGhost is
                // called on every frame in range.
                if (!cameraLooked)
                {
                    world.camera.LookGhost(new Vector3(x, y, z));
                }
                if (type == 2)
                {
                    if (!cameraLooked)
                    {
                        LookCamera();
                    }
                }
                else
                {
                    // Non-route ghosts freeze the whole group by clearing the container's moving
                    // flag.
                    world.ghosts.moving = false;
                }
                world.game.gameover = true;
            }
        }

        void SoundPosition()
        {
            // Both positions are halved before use. The listener faces the camera direction
            // flattened onto the XZ plane, and the emitter sits 1.7 units up at the ghost.
            AudioListener listener = new AudioListener();
            listener.Position = world.camera.position * 0.5f;
            listener.Forward = new Vector3(world.camera.vector.X, 0, world.camera.vector.Z);
            AudioEmitter emitter = new AudioEmitter();
            emitter.Position = new Vector3(x, 1.7f, z) * 0.5f;
            instance.Apply3D(listener, emitter);

            breathCount++;
            if (breathCount == 60)
            {
                // The callback captures this call's listener and emitter. It plays the breath only
                // if the previous one has finished.
                ClosedTunnel.System3D.TimeLine.RandomFunction.Random(2, 1, () =>
                {
                    if (breath.State == SoundState.Stopped)
                    {
                        breath.Apply3D(listener, emitter);
                        breath.Play();
                    }
                });
                breathCount = 0;
            }
        }
    }
}
