// Stand-in for the maker's kit scene controller: a scene on the kit's scene stack
// (NORDETIAGameKit.nordetiaSceneManager) is told when it enters, is covered, shows again and exits.
using UnityEngine;

namespace TTPGameKit
{
    public class ttpSceneControllerBase : MonoBehaviour
    {
        public virtual void onEnter(int para)
        {
        }

        public virtual void onPause()
        {
        }

        public virtual void onResume()
        {
        }

        public virtual void onExit()
        {
        }
    }
}
