/*
 * Builds message boxes from prefabs. The alert overloads attach under the object tagged
 * "UIParent", make sure the box has an ITFMessageBox component, and store that component in the
 * static messagebos so DestoryTip can later remove the newest alert. In the one-button alert the
 * button goes to ClickEvent, which destroys that box. In the two-button alert both buttons send
 * caller-named messages to the hierarchy root. The exam and result panels attach under the object
 * tagged "theory" and route both buttons to a caller-given target, without touching messagebos.
 */
using UnityEngine;

public class ITFMessageBox : MonoBehaviour {
    /// <summary>
    /// Holds only the most recent alert; opening another replaces it, and earlier boxes can then no
    /// longer be reached through it.
    /// </summary>
    static ITFMessageBox messagebos;

    public static ITFMessageBox alert(string title, string message)
    {
        GameObject MessageBoxPrefab = Resources.Load("Prefabs/UI/MessageBox1") as GameObject;
        GameObject go = Object.Instantiate(MessageBoxPrefab) as GameObject;
        go.transform.parent = GameObject.FindGameObjectWithTag("UIParent").transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0,0,-10);       
    
        // Looks for an existing component first so that a prefab already carrying ITFMessageBox
        // does not get a second one.
        messagebos = go.GetComponent<ITFMessageBox>();
        if (null == messagebos)
        {
            messagebos = go.AddComponent<ITFMessageBox>();
        }
         go.transform.FindChild("title").GetComponent<UILabel>().text = title;
         go.transform.FindChild("message").GetComponent<UILabel>().text = message;
        UIButtonMessage but = go.GetComponentInChildren<UIButtonMessage>();
        // The button calls ClickEvent on this same box, so pressing it closes the box that owns
        // it.
        but.target = messagebos.gameObject;
        but.functionName = "ClickEvent";
        return messagebos;
    }

    public static ITFMessageBox alert(string title, string message,string yesEvent, string noEvent)
    {
        GameObject MessageBoxPrefab = Resources.Load("Prefabs/UI/MessageBox2") as GameObject;
        GameObject go = Object.Instantiate(MessageBoxPrefab) as GameObject;
        go.transform.parent = GameObject.FindGameObjectWithTag("UIParent").transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, -10);      
        messagebos = go.GetComponent<ITFMessageBox>();
        if (null == messagebos)
        {
            messagebos = go.AddComponent<ITFMessageBox>();
        }
        go.transform.FindChild("title").GetComponent<UILabel>().text = title;
        go.transform.FindChild("message").GetComponent<UILabel>().text = message;
        UIButtonMessage but1 = go.transform.FindChild("Button1").GetComponent<UIButtonMessage>();
        UIButtonMessage but2 = go.transform.FindChild("Button2").GetComponent<UIButtonMessage>();
        // Both buttons message the root of the hierarchy, not the box itself, so the receivers
        // must close the box themselves, for example through DestoryTip.
        but1.target = go.transform.root.gameObject;
        but1.functionName = yesEvent;
        but2.target = go.transform.root.gameObject;
        but2.functionName = noEvent;
        return messagebos;
    }

    public void ClickEvent()
    {
        Debug.Log("destory");
        Destroy(gameObject);
    }

    public static void DestoryTip()
    {
        // Removes only the box stored by the last alert call.
        Destroy(messagebos.gameObject);
    }

    /// <summary>
    /// Both buttons send the same fuctionName to methodTarget. The box is named "TestMessageBox",
    /// which lets a receiver find it by that name.
    /// </summary>
    public static void ShowExamMessageBox(string title, string message, string fuctionName, GameObject methodTarget)
    {
        GameObject MessageBoxPrefab = Resources.Load("Prefabs/UI/TestMessageBox") as GameObject;
        GameObject go = Object.Instantiate(MessageBoxPrefab) as GameObject;
        go.name = "TestMessageBox";
        go.transform.parent = GameObject.FindGameObjectWithTag("theory").transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, -10);
        go.transform.FindChild("title").GetComponent<UILabel>().text = title;
        go.transform.FindChild("message").GetComponent<UILabel>().text = message;
        UIButtonMessage but1 = go.transform.FindChild("Button1").GetComponent<UIButtonMessage>();
        UIButtonMessage but2 = go.transform.FindChild("Button2").GetComponent<UIButtonMessage>();
        but1.target = methodTarget;
        but1.functionName = fuctionName;
        but2.target = methodTarget;
        but2.functionName = fuctionName;
    }
    /// <summary>
    /// Works like ShowExamMessageBox, but fills the "score" and "comment" labels and names the
    /// panel "ResulPanel".
    /// </summary>
    public static void ShowExamResult(string score,string comment,string fuctionName, GameObject methodTarget)
    {
        GameObject ResultPrefab = Resources.Load("Prefabs/UI/ResulPanel") as GameObject;
        GameObject go = Object.Instantiate(ResultPrefab) as GameObject;
        go.name = "ResulPanel";
        go.transform.parent = GameObject.FindGameObjectWithTag("theory").transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0, 0, -10);
        go.transform.FindChild("score").GetComponent<UILabel>().text = score;
        go.transform.FindChild("comment").GetComponent<UILabel>().text = comment;
        UIButtonMessage but1 = go.transform.FindChild("Button1").GetComponent<UIButtonMessage>();
        UIButtonMessage but2 = go.transform.FindChild("Button2").GetComponent<UIButtonMessage>();
        but1.target = methodTarget;
        but1.functionName = fuctionName;
        but2.target = methodTarget;
        but2.functionName = fuctionName; 
    }

}
