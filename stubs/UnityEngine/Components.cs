// Stand-in for the Unity engine: audio, animation, camera and rendering components as plain state (nothing is played or drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    // Plays nothing: isPlaying is true from Play (with a clip) until Stop or Pause; a clip never ends by itself.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        private bool m_playing;

        public bool isPlaying
        {
            get { return m_playing && clip != null; }
        }

        public void Play()
        {
            m_playing = clip != null;
        }

        public void Stop()
        {
            m_playing = false;
        }

        public void Pause()
        {
            m_playing = false;
        }
    }

    // Keeps the parameters it is given; the state machine always reports the "Default" state.
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> m_bools = new Dictionary<string, bool>();
        private Dictionary<string, int> m_ints = new Dictionary<string, int>();
        private Dictionary<int, float> m_layerWeights = new Dictionary<int, float>();

        public float speed = 1f;

        internal override Component CloneForInstantiate()
        {
            Animator copy = (Animator)base.CloneForInstantiate();
            copy.m_bools = new Dictionary<string, bool>(m_bools);
            copy.m_ints = new Dictionary<string, int>(m_ints);
            copy.m_layerWeights = new Dictionary<int, float>(m_layerWeights);
            return copy;
        }

        public void SetBool(string name, bool value)
        {
            m_bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_bools.TryGetValue(name, out value) && value;
        }

        public void SetInteger(string name, int value)
        {
            m_ints[name] = value;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            m_layerWeights[layerIndex] = weight;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo("Default");
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string m_name;

        internal AnimatorStateInfo(string name)
        {
            m_name = name;
        }

        public bool IsName(string name)
        {
            return name == m_name;
        }
    }

    // Legacy animation: remembers the clip asked for; isPlaying from Play until Stop.
    public class Animation : Behaviour
    {
        private string m_clip;

        public bool isPlaying
        {
            get { return m_clip != null; }
        }

        public bool Play(string animation)
        {
            m_clip = animation;
            return true;
        }

        public void Stop()
        {
            m_clip = null;
        }
    }

    public class Camera : Behaviour
    {
        // No projection is modelled: the world position is returned as it is.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Renderer : Component
    {
        private Material m_material;

        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = new Material();
                }
                return m_material;
            }
            set { m_material = value; }
        }

        // Each copy gets its own material, as renderer.material is per renderer in Unity.
        internal override Component CloneForInstantiate()
        {
            Renderer copy = (Renderer)base.CloneForInstantiate();
            copy.m_material = m_material == null ? null : m_material.Copy();
            return copy;
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        // No geometry exists; the target mesh is left as it is.
        public void BakeMesh(Mesh mesh)
        {
        }
    }

    public class MeshFilter : Component
    {
        private Mesh m_mesh;

        public Mesh mesh
        {
            get
            {
                if (m_mesh == null)
                {
                    m_mesh = new Mesh();
                }
                return m_mesh;
            }
            set { m_mesh = value; }
        }

        internal override Component CloneForInstantiate()
        {
            MeshFilter copy = (MeshFilter)base.CloneForInstantiate();
            copy.m_mesh = null;
            return copy;
        }
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        internal Material Copy()
        {
            Material copy = new Material();
            copy.name = name;
            foreach (KeyValuePair<string, float> pair in m_floats)
            {
                copy.m_floats[pair.Key] = pair.Value;
            }
            return copy;
        }

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }
    }
}
