using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// The player's avatar on the stage path of the 3D town. It stands in the map's UI over the icon of
/// the last stage reached, follows that icon as the camera moves, and walks on to the next stage's
/// icon when a stage is won.
/// </summary>
public class StagePlayerAvatarManager : MonoBehaviour
{
	public GameObject NodeAvater;
	public GameObject prefabMainPlayerAvatar;

	private GameObject _goMainPlayer = null;

	public void MoveMainPlayerToNextStage()
	{
		Vector3 pos;
		if (getLastStagePos(out pos)) {
			iTween.MoveTo(getMainPlayer(), iTween.Hash("position", pos, "time", 1f, "easetype", iTween.EaseType.easeOutSine));
		}
	}

	public void OnCameraMove()
	{
		Vector3 pos;
		if (getLastStagePos(out pos)) {
			getMainPlayer().transform.position = pos;
		}
	}

	GameObject getMainPlayer()
	{
		if (_goMainPlayer == null) {
			_goMainPlayer = NGUITools.AddChild(NodeAvater, prefabMainPlayerAvatar);
		}
		return _goMainPlayer;
	}

	/// <summary>
	/// The last stage icon's place in the UI camera's world, as the map puts its effects over the
	/// town; false while that icon is not on the map.
	/// </summary>
	bool getLastStagePos(out Vector3 pos)
	{
		pos = Vector3.zero;
		PlayerMapSceneController controller = GetComponent<PlayerMapSceneController>();
		GameObject goStage = controller.GetLastStageIcon();
		if (goStage == null) {
			return false;
		}
		Vector3 posView = controller.Get3DSceneCamera().WorldToViewportPoint(goStage.transform.position);
		pos = controller.uiCamera.ViewportToWorldPoint(posView);
		return true;
	}
}
