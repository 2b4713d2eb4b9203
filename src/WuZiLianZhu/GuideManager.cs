using UnityEngine;

namespace WuZiLianZhu
{
    /// <summary>
    /// The map's guides. While a guide runs and the player has not closed the guides, the player's
    /// resources are the copy in _temporaryrData, so the guide does not spend the saved ones.
    /// </summary>
    public class GuideManager
    {
        static GuideManager mInst = null;

        public static GuideManager SharedGuideManager()
        {
            if (mInst == null)
            {
                mInst = new GuideManager();
            }
            return mInst;
        }

        public TemporaryPlayerData _temporaryrData = null;

        /// <summary>
        /// The guide running, 0 for none; the guides begin on the map.
        /// </summary>
        private int _crtGuideId = 0;

        /// <summary>
        /// The player's choice to close the guides, as the map stores it.
        /// </summary>
        public bool _isCloseguide
        {
            get { return PlayerPrefs.GetInt("IsCloseGuide") == 1; }
        }

        public bool HasGuideRunning()
        {
            return _crtGuideId > 0;
        }
    }
}
