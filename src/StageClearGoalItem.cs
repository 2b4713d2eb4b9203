/*
 * Shows one clear goal as a tile icon plus a counter label under this object. init picks the icon
 * from the goal type, records the goal count and lays the label out as "xN" beside the icon.
 * PlayAnimMoveToPanel then tweens the item and its parts into the panel layout, after which the
 * label switches to "done/goal" and updateNum keeps it current. goSprite, _goalNum and the before
 * and after layout fields are shared by all of these steps.
 */
using UnityEngine;
using WuZiLianZhu;

//一个过关条件的ui表示
public class StageClearGoalItem : MonoBehaviour {

	/// <summary>
	/// Holds the spawned icon instance, set by whichever create helper runs. It stays null for an
	/// unmatched goal type, and setBeforeGoals, setSpriteSize and PlayAnimMoveToPanel each check
	/// for that.
	/// </summary>
	GameObject goSprite;
	public GameObject goNumber;
	public GameObject goDoneIcon;

	private int _goalNum;
	/// <summary>
	/// There are two layouts. Before the move, the label sits to the right of the icon at 0.7
	/// scale; after it, icon and label both shift left and the label grows to 0.86.
	/// </summary>
	Vector3 _labelBeforeSize = new Vector3 (0.7f, 0.7f, 0.7f);
	Vector3 _labelAfterSize = new Vector3 (0.86f , 0.86f, 0.86f);
	Vector3 _labelBeforePos = new Vector3 (48, 0, 0);
	Vector3 _labelAfterPos = new Vector3 (-33, 0, 0);
	Vector3 _spriteBeforePos = new Vector3 (-20, 0, 0);
	Vector3 _spriteAfterPos = new Vector3 (-110, 0, 0);
	/// <summary>
	/// Used only for the "xN" stage; animMoveDone turns the label white.
	/// </summary>
	Color _labelColor = new Color (0.52156862745f, 0.36470588235f, 0.29803921568f);

	public void init(TALVOZOStageClearGoal goal)
	{
		// Lv5 and Special goals of the same letter share a ball color and differ only in the
		// isSpecial flag passed to the ball.
		TALVOZOClearModeType modeType = (TALVOZOClearModeType)goal.type;

		GameObject prefbSprite = null;
		if (modeType == TALVOZOClearModeType.ElementALv5) {
			prefbSprite = createSpriteBall (BallColor.Red, false);
		}else if (modeType == TALVOZOClearModeType.ElementBLv5){
			prefbSprite = createSpriteBall (BallColor.Blue, false);
		}else if (modeType == TALVOZOClearModeType.ElementCLv5){
			prefbSprite = createSpriteBall (BallColor.Green, false);
		}else if (modeType == TALVOZOClearModeType.ElementDLv5){
			prefbSprite = createSpriteBall (BallColor.Yellow, false);
		}
		else if (modeType == TALVOZOClearModeType.ElementELv5){
			prefbSprite = createSpriteBall (BallColor.CadetBlue, false);
		}
		else if (modeType == TALVOZOClearModeType.ElementFLv5){
			prefbSprite = createSpriteBall (BallColor.Salmon, false);
		}
		else if (modeType == TALVOZOClearModeType.ElementGLv5){
			prefbSprite = createSpriteBall (BallColor.RosyBrown, false);
		}
		else if (modeType == TALVOZOClearModeType.ElementASpecial) {
			prefbSprite = createSpriteBall (BallColor.Red, true);
		}else if (modeType == TALVOZOClearModeType.ElementBSpecial){
			prefbSprite = createSpriteBall (BallColor.Blue, true);
		}else if (modeType == TALVOZOClearModeType.ElementCSpecial){
			prefbSprite = createSpriteBall (BallColor.Green, true);
		}else if (modeType == TALVOZOClearModeType.ElementDSpecial){
			prefbSprite = createSpriteBall (BallColor.Yellow, true);
		}
		else if (modeType == TALVOZOClearModeType.ElementESpecial){
			prefbSprite = createSpriteBall (BallColor.CadetBlue, true);
		}
		else if (modeType == TALVOZOClearModeType.ElementFSpecial){
			prefbSprite = createSpriteBall (BallColor.Salmon, true);
		}
		else if (modeType == TALVOZOClearModeType.ElementGSpecial){
			prefbSprite = createSpriteBall (BallColor.RosyBrown, true);
		}
		else if (modeType == TALVOZOClearModeType.Jelly) {
			prefbSprite = createSpritJelly ();
		} else if (modeType == TALVOZOClearModeType.ElementAny) {
			prefbSprite = createSpritAnyBall ();
		} else if (modeType == TALVOZOClearModeType.Stone) {
			prefbSprite = createSpritStone ();
		} else if (modeType == TALVOZOClearModeType.Caterpillar) {
			prefbSprite = createSpriteLivingTile (new LivingTile (0,0,LivingTileType.Caterpillar,1,1));
		} else if (modeType == TALVOZOClearModeType.FlyBug) {
			prefbSprite = createSpriteLivingTile (new LivingTile (0,0,LivingTileType.FlyBug,1,1));
		} else if (modeType == TALVOZOClearModeType.BigGuy) {
			prefbSprite = createSpriteLivingTile (new LivingTile (0,0,LivingTileType.BigGuy,1,1));
		} else {
			NORDETIALogger.LogWarning ("TALVOZOClearModeType Error: " + modeType);
		}


		_goalNum = goal.value;
		// updateNum runs first to set the done icon, so a goal value of 0 shows it at once.
		// setBeforeGoals must come after, because it overwrites the "0/N" text with "xN".
		updateNum (goal.value);
		setBeforeGoals ();

	}

	/// <summary>
	/// remainNum is the number of targets still left. With a goal of 10 and remainNum 4 the label reads "6/10".
	/// </summary>
	public void updateNum(int remainNum)
	{
		UILabel lblNum = goNumber.GetComponent<UILabel> ();
		int doneNum = _goalNum - remainNum;
		lblNum.text = doneNum + "/" + _goalNum;

		// When the goal is reached the label reads, for example, "10/10" and the done icon shows.
		// Deactivating and reactivating the object fires OnDisable and OnEnable on its components
		// and children.
		if (remainNum == 0) {
			goDoneIcon.SetActive (true);
			gameObject.SetActive (false);
			gameObject.SetActive (true);
		} else {
			goDoneIcon.SetActive (false);
		}
	}

	GameObject createSpriteBall(BallColor color, bool isSpecial)
	{
		BallTile ball = new BallTile (0, 0, color);
		ball.SetIsSpecial (isSpecial);
		GameObject prefabBall = TALVOZOSpriteFactory.sharedPrefabManager().prefabBallTile;
		goSprite = NGUITools.AddChild (gameObject, prefabBall);
		SpriteBall sp = goSprite.GetComponent<SpriteBall> ();
		sp.SetBall (ball);
		sp.SetSortLayer (TALVOZODefine.TopLayer, 1);
		sp.goCollider.SetActive (false);
		return prefabBall;
	}

	GameObject createSpritJelly()
	{
		GameObject prefabJelly = TALVOZOSpriteFactory.sharedPrefabManager().prefabJellyTile;
		goSprite = NGUITools.AddChild (gameObject, prefabJelly);
		SpriteJellyTile sj = goSprite.GetComponent<SpriteJellyTile> ();
		UISprite sp = sj.goSprite.GetComponent<UISprite> ();
		sj.goCollider.SetActive (false);
		return prefabJelly;
	}

	GameObject createSpritStone()
	{
		GameObject prefabWall = TALVOZOSpriteFactory.sharedPrefabManager().prefabWall;
		goSprite = NGUITools.AddChild (gameObject, prefabWall);
		SpriteWall sw = goSprite.GetComponent<SpriteWall> ();
		sw.goCollider.SetActive (false);
		return prefabWall;
	}

	GameObject createSpriteLivingTile(LivingTile lt)
	{
		GameObject prefabLiving = TALVOZOSpriteFactory.sharedPrefabManager().prefabLivingTile;
		goSprite = NGUITools.AddChild (gameObject, prefabLiving);
		lt.SetBlood (2);
		SpriteLiving sl = goSprite.GetComponent<SpriteLiving> ();
		sl.SetLivingTile (lt);
		sl.goCollider.SetActive (false);
		sl.SetSortLayer (TALVOZODefine.TopLayer, 1);
		// Stopping the armature animation keeps the goal icon still, and a BigGuy icon is also
		// shrunk to 0.7.
		if (sl._armature != null) {
			sl._armature.animation.Stop ();
		}
		if (lt.GetLivingType () == LivingTileType.BigGuy) {
			goSprite.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
		}
		return prefabLiving;
	}

	GameObject createSpritAnyBall()
	{
		GameObject prefabMagic = TALVOZOSpriteFactory.sharedPrefabManager().prefabAnyBall;
		goSprite = NGUITools.AddChild (gameObject, prefabMagic);
		SpriteTile st = goSprite.GetComponent<SpriteTile> ();
		st.goCollider.SetActive (false);
		return prefabMagic;
	}

	void setBeforeGoals()
	{
		// Resets the icon to scale 1 and sprite depth 101 before placing the icon and label in the
		// before layout.
		setSpriteSize (1);
		goNumber.transform.localPosition = _labelBeforePos;
		goNumber.transform.localScale = _labelBeforeSize;
		if (goSprite != null) {
			goSprite.transform.localPosition = _spriteBeforePos;
		}
		UILabel lblGoal = goNumber.GetComponent<UILabel> ();
		lblGoal.color = _labelColor;
		lblGoal.text = "x" + _goalNum;
	}

	public void PlayAnimMoveToPanel(Vector3 pos, Vector3 size, float duration)
	{
		if (goSprite != null) {
			// The item's own scale tween runs only when an icon exists. The position and label
			// tweens always run, all with the same duration and easeInBack.
			iTween.ScaleTo (gameObject, iTween.Hash ("scale", size, "islocal", true, "time", duration, "easetype", iTween.EaseType.easeInBack));
		}
		iTween.MoveTo (gameObject, iTween.Hash ("position", pos, "islocal", true, "time", duration, "easetype", iTween.EaseType.easeInBack));
		if (goSprite != null) {
			iTween.MoveTo (goSprite, iTween.Hash ("position", _spriteAfterPos, "islocal", true, "time", duration, "easetype", iTween.EaseType.easeInBack));
		}
		iTween.MoveTo (goNumber, iTween.Hash ("position", _labelAfterPos, "islocal", true, "time", duration, "easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo (goNumber, iTween.Hash ("scale", _labelAfterSize, "islocal", true, "time", duration, "easetype", iTween.EaseType.easeInBack));
		// animMoveDone is invoked by name once the tweens' duration has passed.
		Invoke ("animMoveDone", duration);
	}

	void setSpriteSize(float size)
	{
		if (goSprite != null) {
			SpriteTile sp = goSprite.GetComponent<SpriteTile> ();
			if (sp != null) {
				sp.SetScale (size);
			}
			UISprite tileSprite = sp.goSprite.GetComponent<UISprite> ();
			tileSprite.depth = 101;
		}
	}

	void animMoveDone()
	{
		UILabel lblGoal = goNumber.GetComponent<UILabel> ();
		lblGoal.color = Color.white;
		goNumber.SetActive (false);
		goNumber.SetActive (true);
		// Passing the full goal count as remaining shows "0/N", for example "0/10", which replaces
		// the "xN" text. The toggle above fires OnDisable and OnEnable on the label.
		updateNum (_goalNum);
	}
}
