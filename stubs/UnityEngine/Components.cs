// Stand-in for the Unity engine (UnityEngine): Animator, Rigidbody2D, AudioSource and Camera keep
// their state; nothing animates, moves, sounds or renders.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed { get; set; } = 1;

        public void SetBool(string name, bool value) => bools[name] = value;

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            speed = ((Animator)source).speed;
        }
    }

    /// <summary>No physics runs here: forces are only added up.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 totalForce { get; set; }

        public void AddForce(Vector2 force) => totalForce += force;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }

        /// <summary>True from Play until Stop (clips have no length here).</summary>
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            AudioSource a = (AudioSource)source;
            clip = a.clip;
            volume = a.volume;
            loop = a.loop;
            mute = a.mute;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active and enabled Camera in the scene, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    foreach (Camera camera in go.GetComponents<Camera>())
                    {
                        if (camera.enabled && go.activeInHierarchy)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>One world unit per pixel, the screen centre at the camera's position; z is the distance from it.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 at = transform.position;
            return new Vector3(position.x - Screen.width / 2f + at.x, position.y - Screen.height / 2f + at.y, position.z + at.z);
        }
    }
}
