/*
 * Loads the game's sound effects once and plays them by integer index through two separate tables.
 * Short effects go into sounds and are started at the current volume on each Play. Long or
 * positional effects are wrapped in SoundEffectInstance objects in soundInstance, and Pause,
 * Resume, Stop, SetVolume, PlayLoop and Play3D act on those. Load must run before any other
 * member, because both tables stay null until then. The volume field is shared by both tables.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using System.Collections.Generic;

namespace ClosedTunnel.Library
{
    public class SoundLibrary
    {
        /// <summary>
        /// Level from 0 to 1. Play reads it on every call, but instances only pick it up through
        /// SetVolume, PlayLoop or Play3D.
        /// </summary>
        public static float volume=0.5f;
        private static AudioListener listener = new AudioListener();
        private static AudioEmitter emitter = new AudioEmitter();
        /// <summary>
        /// Indices follow the order in Load: 0 put, 1 click, 2 footstep, 3 horror, 4 get, 5 ghost,
        /// 6 breath.
        /// </summary>
        public static SoundEffect[] sounds;
        /// <summary>
        /// Indices follow the order in Load, from 0 fencedoor to 12 cut; for example 6 is keyOpen
        /// and 10 is fall.
        /// </summary>
        public static List<SoundEffectInstance> soundInstance;

        public static void Load(ContentManager content)
        {
            SoundEffect put = content.Load<SoundEffect>("Sound/Put");
            SoundEffect click = content.Load<SoundEffect>("Sound/Click");
            SoundEffect footstep = content.Load<SoundEffect>("Sound/Footstep");
            SoundEffect fencedoor = content.Load<SoundEffect>("Sound/Fencedoor");
            SoundEffect horror = content.Load<SoundEffect>("Sound/Horror");
            SoundEffect ambient = content.Load<SoundEffect>("Sound/Ambient");
            SoundEffect dropA = content.Load<SoundEffect>("Sound/DropA");
            SoundEffect dropB = content.Load<SoundEffect>("Sound/DropB");
            SoundEffect get = content.Load<SoundEffect>("Sound/Get");
            SoundEffect destroy = content.Load<SoundEffect>("Sound/Destroy");
            SoundEffect irondoor = content.Load<SoundEffect>("Sound/Irondoor");
            SoundEffect keyOpen = content.Load<SoundEffect>("Sound/KeyOpen");
            SoundEffect box = content.Load<SoundEffect>("Sound/Box");
            SoundEffect ghost = content.Load<SoundEffect>("Sound/Ghost");
            SoundEffect breath = content.Load<SoundEffect>("Sound/Breath");
            SoundEffect fenceDoorStop = content.Load<SoundEffect>("Sound/FencedoorStop");
            SoundEffect irondoorClose = content.Load<SoundEffect>("Sound/IrondoorClose");
            SoundEffect fall = content.Load<SoundEffect>("Sound/Fall");
            SoundEffect cover = content.Load<SoundEffect>("Sound/Cover");
            SoundEffect cut = content.Load<SoundEffect>("Sound/Cut");

            

            // These seven effects are played without a kept instance, so Pause, Resume and Stop
            // cannot reach them.
            sounds = new SoundEffect[]
            {
                put,click,footstep,horror,
                get,ghost,breath
            };
            
            soundInstance = new List<SoundEffectInstance>(new SoundEffectInstance[]
            {
                fencedoor.CreateInstance(),
                ambient.CreateInstance(),
                dropA.CreateInstance(),
                dropB.CreateInstance(),
                destroy.CreateInstance(),
                irondoor.CreateInstance(),
                keyOpen.CreateInstance(),
                box.CreateInstance(),
                fenceDoorStop.CreateInstance(),
                irondoorClose.CreateInstance(),
                fall.CreateInstance(),
                cover.CreateInstance(),
                cut.CreateInstance()
            });
            // Index 1 is the ambient track, the only instance set to loop.
            soundInstance[1].IsLooped=true;
        }

        public static void Pause()
        {
            foreach (SoundEffectInstance instance in soundInstance)
            {
                instance.Pause();
            }
        }

        public static void Resume()
        {
            foreach (SoundEffectInstance instance in soundInstance)
            {
                // Only paused instances are resumed, so ones that were stopped or never played
                // stay silent.
                if(instance.State == SoundState.Paused)
                {
                    instance.Resume();
                }
            }
        }

        public static void Stop()
        {
            foreach (SoundEffectInstance instance in soundInstance)
            {
                instance.Stop();
            }
        }

        public static void SetVolume(float value)
        {
            volume = value;

            foreach (SoundEffectInstance instance in soundInstance)
            {
                instance.Volume = volume;
            }
        }

        public static void Play(int index)
        {
            sounds[index].Play(volume,0,0);
        }

        public static void PlayLoop(int index)
        {
            soundInstance[index].Volume = volume;
            soundInstance[index].Play();
        }

        public static void Play3D(int index,Vector3 emitterPosition,Vector3 listenerPosition, Vector3 listenerVector)
        {
            listener.Position = listenerPosition * 0.5f;
            // Forward is flattened onto the XZ plane, so looking up or down does not change the
            // panning.
            listener.Forward = new Vector3(listenerVector.X, 0, listenerVector.Z);

            // The emitter height is fixed at the camera's standing eye height of 1.7 and both
            // positions are halved, so only the horizontal offset matters. For example, an emitter
            // at (3.3, 1.7, -1.5) becomes (1.65, 0.85, -0.75).
            emitter.Position = new Vector3(emitterPosition.X,1.7f,emitterPosition.Z) * 0.5f;
            // The shared listener and emitter are overwritten on each call, so the 3D settings are
            // applied here, just before Play.
            soundInstance[index].Apply3D(listener, emitter);
            soundInstance[index].Volume = volume;
            soundInstance[index].Play();
        }
    }
}
