/*
 * Drives a test scene. Start registers two sample DragonBones projects and the seven SpriteBall
 * expressions. One button spawns a ball armature of random colour at a random spot, and another
 * plays a random animation on the latest ball.
 */
using UnityEngine;
using DragonBones;
using WuZiLianZhu;

public class TestDragonBone : MonoBehaviour {

	public GameObject goParent;
	public GameObject prefabDragonBone;

	/// <summary>
	/// Only the latest ball is kept here; earlier ones stay in the scene but can no longer be
	/// reached from this class.
	/// </summary>
	GameObject goBall;
	// Use this for initialization
	void Start () {
		UnityFactory.factory.LoadDragonBonesData("DragonBone/BirdAndCentaur/skeleton");

		// Load texture atlas data.
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/BirdAndCentaur/texture");


		UnityFactory.factory.LoadDragonBonesData("DragonBone/Green/NewProject_ske");

		// Load texture atlas data.
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/Green/NewProject_tex");

		initDragonBone ();

	}



	/// <summary>
	/// These paths use a subfolder for each expression, such as SpriteBall/Angry/Angry_ske.
	/// </summary>
	void initDragonBone(){
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Angry/Angry_ske");

		// Load texture atlas data.
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Angry/Angry_tex");

		//coward
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Coward/Coward_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Coward/Coward_tex");

		//determined
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Determined/Determined_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Determined/Determined_tex");

		//hate
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Hate/Hate_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Hate/Hate_tex");

		//love
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Love/love_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Love/love_tex");

		//sad
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Sad/Sad_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Sad/Sad_tex");

		//smile
		UnityFactory.factory.LoadDragonBonesData("DragonBone/SpriteBall/Smile/Smile_ske");
		UnityFactory.factory.LoadTextureAtlasData("DragonBone/SpriteBall/Smile/Smile_tex");
	}

	//always need be a dragonball color.
	public void BtnClick(){

		Debug.Log ("BtnClick");

		createDragonBall ();
	}

	void createDragonBall(){
		
		// Range with int bounds excludes the maximum, so rand runs from 0 to 6 and is cast
		// straight to BallColor.
		int rand = Random.Range (0, 7);
		BallColor color = (BallColor)rand;
		Debug.Log ("createDragonBall: " + color);

		GameObject go = NGUITools.AddChild (goParent, prefabDragonBone);
		this.goBall = go;

		// The tile position stays (0, 0); only the colour varies.
		BallTile ball = new BallTile (0, 0, color);

		SpriteBallDragon dragonBall = go.GetComponent<SpriteBallDragon> ();
		dragonBall.SetBall (ball);

		dragonBall.PlayAnim ("move", 1);
		setRandPos (go);
	}


	void setRandPos(GameObject go){

		// Each axis gets an integer from -300 to 299, in units local to the parent.
		int x = Random.Range (-300, 300);
		int y = Random.Range (-300, 300);

		go.transform.localPosition = new Vector3 (x, y, 0);
	}

	void PlayBallAnim(){

	}


	public void OnBtnAnimClick(){

		// Does nothing until a ball has been created, or when that ball lacks SpriteBallDragon.
		if (this.goBall == null) {
			return;
		}

		SpriteBallDragon ballDragon = this.goBall.GetComponent<SpriteBallDragon> ();

		if (ballDragon == null) {
			return;
		}

		// playTimes is -1..5 and animIndex is 1..3, so each of the three animation names is picked
		// equally often.
		int playTimes = Random.Range (-1, 6);

		int animIndex = Random.Range (1, 4);
		string animName = "move";
		if (animIndex == 2)
			animName = "disappear";
		else if (animIndex == 3)
			animName = "idle";
		Debug.Log(animName + ":" + playTimes);
		ballDragon.PlayAnim (animName, playTimes);
	}

}
