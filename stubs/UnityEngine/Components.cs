// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.AI): the built-in components the game uses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera")); } }
    }

    public class Canvas : Behaviour { }

    public class Projector : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;
    }

    public class LODGroup : Component
    {
        private LOD[] lods = new LOD[0];
        /// <summary>
        /// LODs are only stored in this stub and never switch any renderer on or off, unlike Unity,
        /// which picks a level from the object's height on screen.
        /// </summary>
        public void SetLODs(LOD[] value) { lods = value; }
        public LOD[] GetLODs() { return lods; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public enum HumanBodyBones { LeftHand, RightHand }

    public class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<string, float> floats = new Dictionary<string, float>();
        public bool applyRootMotion = true;

        /// <summary>
        /// An unknown parameter name is just stored in this stub and reads back, where Unity logs a
        /// warning that the parameter does not exist.
        /// </summary>
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }

        // The bone is the descendant named after it.
        public Transform GetBoneTransform(HumanBodyBones bone) { return gameObject.Tree().FirstOrDefault(g => g.name == bone.ToString())?.transform; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        private string value = "";

        // Prints its text when it changes, as the screen would show it.
        public string text
        {
            get { return value; }
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                Debug.Log("[" + name + "] " + value);
            }
        }
    }
}

namespace UnityEngine.AI
{
    // Goes straight to its destination, frame by frame.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 velocity;
        private Vector3 destination;
        private bool moving;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            moving = true;
            return true;
        }

        public void Stop()
        {
            moving = false;
            velocity = Vector3.zero;
        }

        private void Update()
        {
            Vector3 way = destination - transform.position;
            if (moving && way.magnitude > speed * Time.deltaTime)
            {
                velocity = way.normalized * speed;
                transform.position += velocity * Time.deltaTime;
                return;
            }
            if (moving)
                transform.position = destination;
            Stop();
        }
    }
}
