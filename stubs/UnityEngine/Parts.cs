// Stand-in for the Unity engine (the host, not rebuilt): transforms, and the parts that only keep state for the
// host to read (animator, renderer, physics bodies, camera, audio, UI). Nothing is drawn or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class SelectionBase : Attribute { }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // Parent scale is left out here; Unity scales the local position by each parent's
            // scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        // Keeps the world position and rotation, as Unity does.
        public void SetParent(Transform newParent)
        {
            // Unlike Unity, which also adjusts the local scale, only position and rotation are
            // kept, so a child moved under a scaled parent changes its world size.
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : rotation * translation;
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
    }

    public class RectTransform : Transform
    {
        public Vector3 anchoredPosition3D;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;
    }

    public class Sprite : Object { }

    // Counts an active renderer as seen by the camera.
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        /// <summary>
        /// Unity sends these only when a camera starts or stops seeing the renderer, not on enable
        /// and disable.
        /// </summary>
        void OnEnable() => gameObject.SendMessage("OnBecameVisible");
        void OnDisable() => gameObject.SendMessage("OnBecameInvisible");
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode) => Console.WriteLine($"Physics: force {force} on {gameObject.name}");
    }

    public struct LayerMask { }

    public struct RaycastHit2D { }

    // An orthographic camera: the viewport spans its size and aspect around its position.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 16f / 9;
        /// <summary>
        /// Any camera found counts here; Unity's main is the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ViewportToWorldPoint(Vector3 position) =>
            transform.position + new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float volume = 1;
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => Console.WriteLine($"Sound: {clip.name} at volume {volume}");
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action calls;
        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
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
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
