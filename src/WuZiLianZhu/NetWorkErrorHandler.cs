using UnityEngine;

namespace WuZiLianZhu
{
    /// <summary>
    /// Tells the player that a call to the game server failed: an alert over the scenes.
    /// </summary>
    public class NetWorkErrorHandler
    {
        static NetWorkErrorHandler mInst = null;

        public static NetWorkErrorHandler SharedInstance()
        {
            if (mInst == null)
            {
                mInst = new NetWorkErrorHandler();
            }
            return mInst;
        }

        public void ShowDialog(string title, string content)
        {
            ShowDialog(title, content, null, false);
        }

        public void ShowDialog(string title, string content, System.Action cbOk, bool isShowClose)
        {
            createDialog().Show(title, content, delegate { if (cbOk != null) cbOk(); }, null, isShowClose, 0f);
        }

        /// <summary>
        /// The player chooses: OK goes on with the data on this device, the close button asks the
        /// server again (the close callback runs after OK too, so only a close without OK retries).
        /// </summary>
        public void ShowDialog(TALVOZORestfulApiErrorType errorType, string errorStr, System.Action switchToLocal, System.Action retry)
        {
            string title = LocalTextManager.SharedTextManager().GetText(604);
            bool isLocal = false;
            createDialog().Show(title, errorType + ": " + errorStr, delegate { isLocal = true; switchToLocal(); }, delegate { if (!isLocal) retry(); }, true, 0f);
        }

        private DialogAlert createDialog()
        {
            GameObject parent = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel");
            return TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(parent).GetComponent<DialogAlert>();
        }
    }
}
