using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// A tile's sprite on the board: the tile it draws, its picture, the collider that takes the
	/// player's press and drag, and the red mark of a cell a picked ball cannot reach.
	/// </summary>
	public class SpriteTile : MonoBehaviour
	{
		public GameObject goSprite;
		public GameObject goCollider;
		public GameObject goSpriteRed;

		protected TileBase _tile;

		protected virtual void Awake()
		{
			goSpriteRed.SetActive(false);
		}

		/// <summary>
		/// Binds the sprite to its tile and hands the collider's press and drag to the operation.
		/// </summary>
		public void Init(TileBase tile, SpritePressDelegate pressCallBack, SpriteDragDelegate dragCallback)
		{
			_tile = tile;
			UIEventListener listener = UIEventListener.Get(goCollider);
			listener.onPress = (go, isPressed) => { if (pressCallBack != null) pressCallBack(gameObject, isPressed); };
			listener.onDrag = (go, delta) => { if (dragCallback != null) dragCallback(gameObject, delta); };
		}

		public TileBase GetTile()
		{
			return _tile;
		}

		public void SetIsClickable(bool isClickable)
		{
			goCollider.SetActive(isClickable);
		}

		public void SetSortLayer(string layer, int order)
		{
			goSprite.GetComponent<UISprite>().depth = order;
		}

		public void SetScale(float size)
		{
			transform.localScale = new Vector3(size, size, size);
		}

		public void DelayPlayShakeRotaion(float delay)
		{
			iTween.RotateAdd(goSprite, iTween.Hash("amount", new Vector3(0, 0, 10), "time", 0.2f, "delay", delay));
		}

		/// <summary>
		/// Drops the sprite from where it was made onto its cell, then calls back.
		/// </summary>
		public void FallTo(Vector3 pos, Vector3 localPosition, float newBallFlyToBoardDuration, FlyToCompleteDelegate cb)
		{
			transform.localPosition = localPosition;
			iTween.MoveTo(gameObject, iTween.Hash("position", pos, "islocal", true, "time", newBallFlyToBoardDuration,
				"oncomplete", "onFallDone", "oncompletetarget", gameObject));
			_fallDone = cb;
		}

		FlyToCompleteDelegate _fallDone;

		void onFallDone()
		{
			if (_fallDone != null)
				_fallDone(gameObject);
		}

		/// <summary>
		/// Moves the sprite to the cell its tile crawled or drifted to, renamed after it as the scene
		/// names its sprites ("x_y" at the end); the time it takes.
		/// </summary>
		public float MoveToNewPos()
		{
			float time = 0.3f;
			name = name.Substring(0, name.Length - 3) + _tile.GetCoordString();
			iTween.MoveTo(gameObject, iTween.Hash("position", TALVOZOGameSceneController.GetPosByTile(_tile), "islocal", true, "time", time));
			return time;
		}
	}
}
