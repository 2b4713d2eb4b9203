// Stand-in for the maker's kit scene stack. A scene is a prefab cloned under the scene root: a push
// covers the top scene (onPause, then hidden) and enters the new one (onEnter(para)); a pop exits the
// top scene (onExit, then destroyed) and shows the one below again (onResume).
using System.Collections.Generic;
using TTPGameKit;
using UnityEngine;

namespace NORDETIAGameKit
{
    public class nordetiaSceneManager
    {
        static nordetiaSceneManager _sharedSceneManager;

        readonly List<ttpSceneControllerBase> _scenes = new List<ttpSceneControllerBase>();
        GameObject _root;

        public static nordetiaSceneManager sharedSceneManager()
        {
            if (_sharedSceneManager == null)
            {
                _sharedSceneManager = new nordetiaSceneManager();
            }
            return _sharedSceneManager;
        }

        public void Init(GameObject root)
        {
            _root = root;
        }

        public ttpSceneControllerBase topScene
        {
            get { return _scenes.Count == 0 ? null : _scenes[_scenes.Count - 1]; }
        }

        public T pushScene<T>(GameObject prefab, int para) where T : ttpSceneControllerBase
        {
            ttpSceneControllerBase covered = topScene;
            if (covered != null)
            {
                covered.onPause();
                covered.gameObject.SetActive(false);
            }
            T scene = NGUITools.AddChild(_root, prefab).GetComponent<T>();
            _scenes.Add(scene);
            scene.onEnter(para);
            return scene;
        }

        public void popScene()
        {
            ttpSceneControllerBase top = topScene;
            if (top == null)
            {
                return;
            }
            _scenes.Remove(top);
            top.onExit();
            Object.Destroy(top.gameObject);
            if (topScene != null)
            {
                topScene.gameObject.SetActive(true);
                topScene.onResume();
            }
        }
    }
}
