/*
 * UI button handlers that call Init and Login on the shared WeChat object without passing
 * callbacks.
 */
using UnityEngine;

public class TestWechatController : MonoBehaviour
{

    public void OnBtnInitClick()
    {
        Debug.Log("OnBtnInitClick()");
        NORDETIAWechat.sharedIntance().Init(null);
    }

    public void OnBtnLoginClick()
    {
        Debug.Log("OnBtnLoginClick()");
        NORDETIAWechat.sharedIntance().Login(null);
    }

}
