using UnityEngine;
using System.Collections.Generic;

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

        /// <summary>
        /// The map guides' table, steps and panel are not in the repo, so no map guide starts:
        /// null, as the map reads a missing table.
        /// </summary>
        public List<int> GetAllGuideID()
        {
            return null;
        }

        public List<int> GetCompleteGuideList()
        {
            return GameDataManager.Instance().GetCompleteGuideList();
        }

        /// <summary>
        /// The guide the player stopped in, which the map starts again on entering.
        /// </summary>
        public int GetGuideStage()
        {
            return GameDataManager.Instance().GetGuideStage();
        }

        public void BeginNewGuide(int guideId)
        {
            _crtGuideId = guideId;
        }

        /// <summary>
        /// The building (by its English name) and the stage the running guide's step points at;
        /// the steps come with the guides' table, so none is named yet.
        /// </summary>
        public string GetClickBuilding()
        {
            return string.Empty;
        }

        public int GetClickStage()
        {
            return 0;
        }
    }
}
