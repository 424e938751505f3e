// Stand-in for the Unity engine (UnityEngine): physics, layers, cameras, animation, sound and assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static Dictionary<string, int> layers;
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>Unity's built-in layers and the project's own, named in Layers.txt.</summary>
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                layers = new Dictionary<string, int> { { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 } };
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Layers.txt")))
                {
                    int space = line.IndexOf(' ');
                    layers[line.Substring(space + 1)] = int.Parse(line.Substring(0, space));
                }
            }
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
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
        public Collider collider;
        public float distance;
        /// <summary>
        /// With no collider this throws a NullReferenceException, where Unity's
        /// RaycastHit.transform gives null.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>The nearest solid, enabled BoxCollider on an active object of a layer in the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            Vector3 d = direction.normalized;
            foreach (BoxCollider box in Engine.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<BoxCollider>()))
            {
                // Trigger colliders are always skipped here, while Unity's Raycast hits them by
                // default, as Physics.queriesHitTriggers starts out true.
                if (!box.enabled || box.isTrigger || box.destroyed)
                {
                    continue;
                }
                // Each box is treated as axis-aligned and sized by its own localScale only, so the
                // rotation and the parents' scale are ignored, unlike Unity's colliders, which
                // turn and scale with their transform. Only BoxColliders are tested.
                Vector3 half = Vector3.Scale(box.size, box.transform.localScale) / 2;
                Vector3 min = box.transform.position + box.center - half;
                Vector3 max = box.transform.position + box.center + half;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-8f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) far = -1;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / dir[i], t2 = (hi[i] - o[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near <= hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = box, distance = near };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class CharacterController : Collider
    {
    }

    public class Camera : Behaviour
    {
        public float[] layerCullDistances = new float[32];

        /// <summary>A perspective camera with a 60 degree field of view.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(30 * Mathf.Deg2Rad);
            float x = (2 * position.x / Screen.width - 1) * tan * Screen.width / Screen.height;
            float y = (2 * position.y / Screen.height - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        /// <summary>The stand-in's own: whether the clip plays on until another is played.</summary>
        public bool loop;
    }

    /// <summary>Legacy animation: one clip plays at a time.</summary>
    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        AnimationClip current;
        float startTime;

        public bool Play(string clipName)
        {
            current = clips.FirstOrDefault(c => c.name == clipName);
            startTime = Time.time;
            if (current == null)
            {
                Debug.LogError("The animation state " + clipName + " could not be played because it couldn't be found!");
            }
            return current != null;
        }

        public bool isPlaying { get { return current != null && (current.loop || Time.time - startTime < current.length); } }

        public bool IsPlaying(string clipName)
        {
            return isPlaying && current.name == clipName;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// No clip is played, so isPlaying stays true until Stop is called, whereas Unity's turns
        /// false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public class SkinnedMeshRenderer : Component
    {
    }

    public class Material : Object
    {
        public Texture2D mainTexture;
    }

    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
    }

    [Serializable]
    public class AnimationCurve
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public Sprite sprite;

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0, 1); } }
    }
}
