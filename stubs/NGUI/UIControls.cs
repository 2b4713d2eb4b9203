// Stand-in for the NGUI library's controls (buttons, toggles, popup lists, inputs, progress bars,
// grids, scroll views). Their values are kept; a click toggles a toggle and runs a button's bound
// methods; "current" names the control whose change is being reported.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] bool mEnabled = true;

    public virtual bool isEnabled
    {
        get { return mEnabled; }
        set { mEnabled = value; }
    }

    void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

public class UIToggle : UIWidgetContainer
{
    public static UIToggle current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue != value)
            {
                mValue = value;
                UIToggle previous = current;
                current = this;
                EventDelegate.Execute(onChange);
                current = previous;
            }
        }
    }

    void OnClick()
    {
        value = !value;
    }
}

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem != value)
            {
                mSelectedItem = value;
                // current stays this list after the change, so a handler the scene binds to it,
                // called afterwards with the host's call, reads the list as NGUI would hand it over.
                current = this;
                EventDelegate.Execute(onChange);
            }
        }
    }

    // A popup list of a scene that is not written (a placeholder) lists two blank entries, named by
    // their place, for the scene's code to pick from.
    void Awake()
    {
        if (gameObject.isPlaceholder && items.Count == 0)
        {
            items.Add("0");
            items.Add("1");
        }
    }

    // A click picks the next entry, as choosing it from the opened list does.
    void OnClick()
    {
        value = items[(items.IndexOf(value) + 1) % items.Count];
    }

    public void AddItem(string text)
    {
        items.Add(text);
    }

    public void Clear()
    {
        items.Clear();
    }
}

public class UIInput : MonoBehaviour
{
    [SerializeField] string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? string.Empty; }
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;

    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UIGrid : UIWidgetContainer
{
    // Children are laid out by drawing only; the grid's children are its transform's children.
    public virtual void Reposition()
    {
    }
}

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
    }
}

public class UIDragScrollView : MonoBehaviour
{
}
