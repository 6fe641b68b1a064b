// A small working replacement for the NGUI members that this project calls (NGUI, a Unity asset, is served by no
// registry), written from its callers here. It draws nothing: the widgets only hold what the code sets.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public string spriteName = "";
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
}

// On a click (the OnClick message) it sends functionName to target, or to its own object where target is null.
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject);
    }
}

// Checking one box unchecks every other box under radioButtonRoot.
public class UICheckbox : MonoBehaviour
{
    public Transform radioButtonRoot;
    bool mChecked;

    public bool isChecked
    {
        get { return mChecked; }
        set { Set(value); }
    }

    public void Set(bool state)
    {
        if (state && radioButtonRoot != null)
            foreach (UICheckbox box in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
                box.mChecked = false;
        mChecked = state;
    }

    // a click checks a box of a radio group and toggles a box on its own
    void OnClick()
    {
        Set(radioButtonRoot != null || !mChecked);
    }
}
