// Stand-in for the Unity engine's rendering, camera, particle and animation components. They draw and
// play nothing; an animator is always in its last state, tagged "Over", so done-callbacks fire.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;

        public void Play(string stateName)
        {
        }

        public void SetTrigger(string name)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }
    }

    public struct AnimatorStateInfo
    {
        public bool IsTag(string tag)
        {
            return tag == "Over";
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip = new AnimationClip();

        public bool Play(string animation)
        {
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public Rect rect;

        /// <summary>
        /// All three conversions return the point unchanged in this stub, unlike Unity, which maps
        /// it through the camera's projection and transform.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class ParticleSystem : Component
    {
        public float startLifetime;

        public struct MinMaxCurve
        {
            public float constant { get; set; }
        }

        public struct LimitVelocityOverLifetimeModule
        {
            public MinMaxCurve limit { get; set; }
        }

        public LimitVelocityOverLifetimeModule limitVelocityOverLifetime
        {
            get { return new LimitVelocityOverLifetimeModule(); }
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
