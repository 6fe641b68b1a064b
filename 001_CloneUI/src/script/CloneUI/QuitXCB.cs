/*
 * Shares its GameObject through the static QuitBtn once Start has run. QuitProgram quits only
 * outside the editor.
 */
using UnityEngine;

public class QuitXCB : MonoBehaviour {

    public static GameObject QuitBtn;

	// Use this for initialization
	void Start () {
        QuitBtn = this.gameObject;
	}

    //退出程序
    public void QuitProgram()
    {
        if (Application.isEditor)
        {
        }
        else
        {
            Application.Quit();
        }
    }
}
