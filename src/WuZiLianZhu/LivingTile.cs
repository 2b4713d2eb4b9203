using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// A creature filling its cell. Every auto step it crawls up to step cells, keeping its
	/// direction while it can and otherwise taking the first free one; each clear next to it takes
	/// one blood, and at none it dies.
	/// </summary>
	public class LivingTile : TileBase
	{
		LivingTileType _type;
		int _blood;
		int _step;
		TileBase _originalPos;

		public LivingTile(int x, int y, LivingTileType type, int blood, int step):base(x, y){
			_type = type;
			_blood = blood;
			_step = step;
			_direction = Direction.ColUp;
			_originalPos = new TileBase(x, y);
		}

		public LivingTileType GetLivingType(){
			return _type;
		}

		public void SetBlood(int blood){
			_blood = blood;
		}

		public int GetBlood(){
			return _blood;
		}

		public int GetStep(){
			return _step;
		}

		public bool IsDead(){
			return _blood <= 0;
		}

		/// <summary>
		/// Where the creature stood before this auto step's crawl; its sprite moves from here.
		/// </summary>
		public TileBase GetOriginalPos(){
			return _originalPos;
		}

		public void SetOriginalPos(){
			_originalPos = new TileBase(_x, _y);
		}

		public override TileBase CopyTo(int x, int y){
			LivingTile tile = (LivingTile)base.CopyTo(x, y);
			tile.SetOriginalPos();
			return tile;
		}
	}
}
