/*
 * Square footprint of size tiles anchored at cell id x * 100 + y; left and bottom are the anchor's
 * x and y, right and top are inclusive, and two footprints can be tested for overlap.
 */
using UnityEngine;

namespace WuZiLianZhu
{
    public class SpaceHolder : ModelSpriteBase
    {

        private int _cid;
        private int _size;

        /// <summary>
        /// Defaults to size 1 at cell 0.
        /// </summary>
        public SpaceHolder () : this(1, 0)
        {	
        }

        public SpaceHolder (int size) : this(size, 0)
        {
        }

        public SpaceHolder (int size, int pos)
        {
            _size = size;
            _cid = pos;
        }

        public int getSize()
        {
            return _size;
        }

        public int getPosition()
        {
            return _cid;
        }

        public Vector2 getPositionPx()
        {
            float tileWidth = PlayerMapDefine.MAP_TILE_WIDTH;
            Vector2 pos = PlayerMap.cidToVecotr2(_cid);
            // Moves from the anchor tile's centre to the footprint's centre: size 3 shifts one
            // tile width per axis, size 1 not at all.
            float centreShift = (_size - 1) / 2.0f * tileWidth;
            return new Vector2(pos.x + centreShift, pos.y + centreShift);
        }

        public void setPosition(int cid)
        {
            _cid = cid;
        }

        public int getLeft()
        {
            return _cid / 100;
        }

        public int getRight()
        {
            return getLeft() + _size - 1;
        }

        public int getBottom()
        {
            return _cid % 100;
        }

        public int getTop()
        {
            return getBottom() + _size - 1;
        }

        /// <summary>
        /// Edges are inclusive, so sharing a tile column counts: cid 0 with size 2 (right 1) and
        /// cid 100 with size 1 (left 1) intersect.
        /// </summary>
        public bool isIntersection(SpaceHolder sh)
        {
            if (getLeft() > sh.getRight() ||
                getRight() < sh.getLeft() ||
                getBottom() > sh.getTop() ||
                getTop() < sh.getBottom())
                {
                    return false;
                }
            return true;
        }
    }
}
