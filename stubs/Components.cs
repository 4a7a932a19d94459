// Stand-in for the Unity engine: the built-in components and assets the scripts use, and ray casts
// against box colliders. Clips and sounds play for their length; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    /// <summary>An axis-aligned box at the object's position plus center; rotation is not applied.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    /// <summary>Sleeps and wakes; no gravity and no collisions.</summary>
    public class Rigidbody : Component
    {
        bool sleeping;

        public void Sleep() => sleeping = true;
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main =>
            Engine.scene.Find(go => go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() && go.GetComponent<Camera>().enabled)?.GetComponent<Camera>();

        /// <summary>A perspective ray from the camera through the pixel (0,0 is the bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float slope = MathF.Tan(fieldOfView * MathF.PI / 360f);
            var view = new Vector3((position.x / Screen.width * 2 - 1) * slope * Screen.width / Screen.height, (position.y / Screen.height * 2 - 1) * slope, 1);
            return new Ray(transform.position, transform.rotation * view);
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        public float frameRate = 30;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip playing;
        float startTime;

        /// <summary>A clip of the source's frames firstFrame..lastFrame, one frame longer with addLoopFrame.</summary>
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame = false) =>
            clips[newName] = new AnimationClip { name = newName, frameRate = clip.frameRate, length = (lastFrame - firstFrame + (addLoopFrame ? 1 : 0)) / clip.frameRate };

        public AnimationClip GetClip(string name) => clips.TryGetValue(name, out AnimationClip found) ? found : null;

        /// <summary>Starts the clip of that name, unless it is the one already playing.</summary>
        public void CrossFade(string animation)
        {
            AnimationClip next = GetClip(animation) ?? (clip && clip.name == animation ? clip : null);
            if (next && !(next == playing && isPlaying))
            {
                playing = next;
                startTime = Time.time;
            }
        }

        public bool isPlaying => playing && Time.time - startTime < playing.length;
        public bool IsPlaying(string name) => isPlaying && playing.name == name;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        AudioClip playing;
        float startTime;

        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip)
        {
            if (!clip) return;
            playing = clip;
            startTime = Time.time;
        }

        public bool isPlaying => playing && Time.time - startTime < playing.length;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }

    public class Texture : Object
    {
    }

    public class GUISkin : Object
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform => collider.transform;
    }

    /// <summary>Rays against the boxes of enabled colliders on active objects, triggers included. Objects on layer 2
    /// (Ignore Raycast) and boxes that hold the origin are skipped.</summary>
    public static class Physics
    {
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) => Raycast(start, end - start, out hitInfo, (end - start).magnitude);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            Vector3 way = direction.normalized;
            foreach (Collider collider in Engine.Colliders().Where(c => c.gameObject.layer != 2))
            {
                Bounds box = collider.bounds;
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float from = origin[axis], step = way[axis], low = box.min[axis], high = box.max[axis];
                    inside &= from >= low && from <= high;
                    if (step == 0)
                    {
                        if (from < low || from > high) far = -1;
                        continue;
                    }
                    float enter = (low - from) / step, exit = (high - from) / step;
                    near = MathF.Max(near, MathF.Min(enter, exit));
                    far = MathF.Min(far, MathF.Max(enter, exit));
                }
                if (!inside && near <= far && near < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = collider, point = origin + way * near, distance = near };
            }
            return hitInfo.collider;
        }

        /// <summary>No trigger messages between these two.</summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2) => Engine.ignored.Add((collider1, collider2));
    }
}
