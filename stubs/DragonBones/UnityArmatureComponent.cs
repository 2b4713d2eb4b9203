// Stand-in for the DragonBones runtime's armature display and its animation. Nothing is drawn: an
// animation played a number of times is over at once (its art is blank), a looping one plays on.
using UnityEngine;

namespace DragonBones
{
    public class Armature
    {
        public string name;
        public readonly Animation animation = new Animation();
    }

    public class WorldClock
    {
    }

    public class AnimationState
    {
        public string name;
    }

    public class Animation
    {
        public string lastAnimationName { get; private set; }

        public bool isPlaying { get; private set; }

        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            lastAnimationName = animationName;
            isPlaying = playTimes <= 0;
            return new AnimationState { name = animationName };
        }

        public void Stop(string animationName = null)
        {
            isPlaying = false;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour, IArmatureDisplay
    {
        internal Armature armatureInternal;
        readonly Animation animationInternal = new Animation();

        public string sortingLayerName;
        public int sortingOrder;

        public Armature armature
        {
            get { return armatureInternal; }
        }

        public Animation animation
        {
            get { return animationInternal; }
        }

        public void _onClear()
        {
            armatureInternal = null;
        }

        public void Dispose(bool disposeProxy = true)
        {
            _onClear();
            if (disposeProxy)
            {
                Destroy(gameObject);
            }
        }
    }
}
