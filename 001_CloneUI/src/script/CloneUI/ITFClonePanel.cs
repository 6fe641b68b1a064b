/*
 * Instantiates UI prefabs from Resources under "Prefabs/UI/" and attaches them to a parent at unit
 * scale. CloneGameWindows takes its parent from the caller. The static helpers look up the object
 * tagged "UIParent" at each call, so that object must exist in the scene first. One helper builds
 * a password panel whose two buttons send a caller-chosen message, and the other builds an error
 * panel that removes itself.
 */
using UnityEngine;

public class ITFClonePanel
{
    public void CloneGameWindows(string name, Transform parent)
    {
        GameObject clonePrefab = Resources.Load("Prefabs/UI/" + name) as GameObject;
        GameObject go = Object.Instantiate(clonePrefab) as GameObject;
        go.transform.parent = parent;
        go.name = name;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
    }

    public static void CreateInputPassword(string fuctionName)
    {
        GameObject InputPasswordPrefab = Resources.Load("Prefabs/UI/InputPassword") as GameObject;
        GameObject InputPassword = Object.Instantiate(InputPasswordPrefab) as GameObject;
        // FindGameObjectWithTag runs on every call; the panel is placed at local z -6 under that
        // parent.
        InputPassword.transform.parent = GameObject.FindGameObjectWithTag("UIParent").transform;
        InputPassword.name = "InputPassword";
        InputPassword.transform.localScale = Vector3.one;
        InputPassword.transform.localPosition = new Vector3(0, 0, -6);

        UIButtonMessage but1 = InputPassword.transform.FindChild("Button1").GetComponent<UIButtonMessage>();
        UIButtonMessage but2 = InputPassword.transform.FindChild("Button2").GetComponent<UIButtonMessage>();
        // Both buttons target the topmost ancestor of the new panel, which is whatever root holds
        // "UIParent", so the method named by fuctionName must exist on a component of that root.
        but1.target = InputPassword.transform.root.gameObject;
        but1.functionName = fuctionName;
        but2.target = InputPassword.transform.root.gameObject;
        but2.functionName = fuctionName;
    }

    public static void CloneErrorWindows()
    {
        GameObject ErrorPanelPrefab = Resources.Load("Prefabs/UI/PaasswordError") as GameObject;
        GameObject ErrorPanel = Object.Instantiate(ErrorPanelPrefab) as GameObject;
        ErrorPanel.transform.parent = GameObject.FindGameObjectWithTag("UIParent").transform;
        ErrorPanel.name = "PaasswordError";
        ErrorPanel.transform.localScale = Vector3.one;
        ErrorPanel.transform.localPosition = new Vector3(0, 0, -15);
        // The delayed Destroy removes the error panel three seconds later, so callers never have
        // to close it.
        Object.Destroy(ErrorPanel, 3.0f);
    }
}
