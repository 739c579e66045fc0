/*
 * Stand-in for Unity's world-space parts: Camera (orthographic and perspective projection for an
 * unrotated camera), Screen, Input, BoxCollider2D, Physics (no physics world: casts hit nothing),
 * AnimationCurve, ParticleSystem, Animator, SpriteRenderer and RectTransformUtility.
 */
using System;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here, while in Unity Screen.width and Screen.height are
        /// read-only properties giving the real window size in pixels.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Input
    {
        static bool[] buttons = new bool[3];

        /// <summary>
        /// Set by the host.
        /// </summary>
        public static Vector3 mousePosition;

        /// <summary>
        /// This gives only what SetMouseButton last stored, and false until then. Unity reads the
        /// real mouse and has no SetMouseButton.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return buttons[button];
        }

        public static void SetMouseButton(int button, bool down)
        {
            buttons[button] = down;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;
        public float fieldOfView = 60;
        private float _aspect;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && go.tag == "MainCamera" && c.isActiveAndEnabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The screen's aspect until one is set.
        /// </summary>
        public float aspect
        {
            get { return _aspect > 0 ? _aspect : (float)Screen.width / Screen.height; }
            set { _aspect = value; }
        }

        // Half the view's height at distance d.
        float halfHeight(float d)
        {
            return orthographic ? orthographicSize : d * (float)Math.Tan(fieldOfView * Math.PI / 360);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = position - transform.position;
            float h = halfHeight(p.z);
            return new Vector3(p.x / (2 * h * aspect) + 0.5f, p.y / (2 * h) + 0.5f, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = halfHeight(position.z);
            float x = (position.x / Screen.width - 0.5f) * 2 * h * aspect;
            float y = (position.y / Screen.height - 0.5f) * 2 * h;
            return transform.position + new Vector3(x, y, position.z);
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.localScale;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    scale = Vector3.Scale(scale, t.localScale);
                }
                return new Bounds(transform.position + Vector3.Scale(offset, scale), new Vector3(size.x * Math.Abs(scale.x), size.y * Math.Abs(scale.y), 0));
            }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// There is no physics world here, so a cast hits nothing.
        /// </summary>
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent = 0, float outTangent = 0)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        /// <summary>
        /// Hermite between the keys by their tangents; the end values outside them.
        /// </summary>
        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float d = b.time - a.time, t = (time - a.time) / d, t2 = t * t, t3 = t2 * t;
                    return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * d * a.outTangent
                        + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * d * b.inTangent;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 5;
        public bool loop = true;
        // Plays on awake, as Unity's default.
        private bool playing = true;
        private float startTime = Time.time;

        public bool isPlaying
        {
            get { return playing && (loop || Time.time - startTime < duration); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string name)
        {
            return this.name == name;
        }
    }

    public class Animator : Behaviour
    {
        private string state;

        public void Play(string stateName)
        {
            state = stateName;
        }

        /// <summary>
        /// layerIndex is ignored here, so every layer reports the last state passed to Play; Unity
        /// keeps a state for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { name = state };
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // This always returns true and leaves out the rectangle's rotation. Unity intersects
            // the screen ray with the rectangle's plane and returns false when it misses.
            worldPoint = cam == null ? new Vector3(screenPoint.x, screenPoint.y, rect.position.z) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
            return true;
        }
    }
}
