/*
 * Gives one shared factory whose Init registers DragonBones skeleton and texture atlas data for
 * seven SpriteBall expressions with the global UnityFactory.
 */
using UnityEngine;
using DragonBones;

public class TALVOZODragonBoneFactory{

	public static TALVOZODragonBoneFactory mInst = null;

	/// <summary>
	/// Creates the instance on the first call and returns that same one afterwards; mInst is
	/// public, so it can also be replaced directly.
	/// </summary>
	public static TALVOZODragonBoneFactory SharedIntance(  ){

		if (mInst == null) {
			mInst = new TALVOZODragonBoneFactory ();
		}

		return mInst;
	}

	public void Init(){
		// Each expression loads its _ske data first and then its _tex atlas, both as resource
		// paths under DragonBone/SpriteBall.
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Angry_ske");

		// Load texture atlas data.
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Angry_tex");

		//coward
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Coward_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Coward_tex");

		//determined
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Determined_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Determined_tex");

		//hate
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Hate_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Hate_tex");

		//love
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Love_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Love_tex");

		//sad
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Sad_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Sad_tex");

		//smile
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Smile_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Smile_tex");
	}

}
