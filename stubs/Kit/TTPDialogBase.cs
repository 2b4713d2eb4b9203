// Stand-in for the maker's kit dialog: its OK and close buttons, the OK callback (fw) and the close
// callback (_cbClose). Closing runs destroySelf after the close animation's time (drawing only here),
// which runs _cbClose and destroys the dialog.
using UnityEngine;

public class TTPDialogBase : MonoBehaviour
{
    public UILabel lblTitle;
    public GameObject btnOk;
    public GameObject btnClose;
    public float closeDuration = 0.3f;

    protected TTPGameKit.TTPTools.commonCallback fw;
    protected TTPGameKit.TTPTools.commonCallback _cbClose;

    protected virtual void doShowDialog()
    {
        gameObject.SetActive(true);
        UIEventListener.Get(btnOk).onClick = btnOkClick;
        UIEventListener.Get(btnClose).onClick = btnCloseClick;
    }

    public virtual void btnOkClick(GameObject go)
    {
        if (fw != null)
        {
            fw();
        }
        close();
    }

    public void btnCloseClick(GameObject go)
    {
        close();
    }

    protected virtual void close()
    {
        Invoke("destroySelf", closeDuration);
    }

    void destroySelf()
    {
        if (_cbClose != null)
        {
            _cbClose();
        }
        Destroy(gameObject);
    }
}
