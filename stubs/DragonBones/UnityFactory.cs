// Stand-in for the DragonBones runtime's UnityFactory. The skeleton and atlas art is not in the repo:
// loading records the name as blank data, and an armature is built on a new GameObject.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class DragonBonesData
    {
        public string name;
    }

    public class UnityTextureAtlasData
    {
        public string name;
    }

    public class UnityFactory
    {
        public static readonly UnityFactory factory = new UnityFactory();

        readonly List<string> loaded = new List<string>();

        public DragonBonesData LoadDragonBonesData(string dragonBonesJSONPath, string name = null)
        {
            loaded.Add(dragonBonesJSONPath);
            return new DragonBonesData { name = name ?? dragonBonesJSONPath };
        }

        public UnityTextureAtlasData LoadTextureAtlasData(string textureAtlasJSONPath, string name = null, float scale = 0, bool isUGUI = false)
        {
            loaded.Add(textureAtlasJSONPath);
            return new UnityTextureAtlasData { name = name ?? textureAtlasJSONPath };
        }

        public UnityArmatureComponent BuildArmatureComponent(string armatureName, string dragonBonesName = null, string skinName = null, string textureAtlasName = null, GameObject gameObject = null)
        {
            GameObject go = gameObject ?? new GameObject(armatureName);
            UnityArmatureComponent armature = go.AddComponent<UnityArmatureComponent>();
            armature.armatureInternal = new Armature { name = armatureName };
            return armature;
        }
    }
}
