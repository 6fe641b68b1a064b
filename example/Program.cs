// The example host: it plays the Unity engine's part for TheoryManager and no more. It builds the scene, runs the
// frames and reads commands, one a line: `click NAME` sends OnClick to the first active object of that name,
// `wait SECONDS` lets that much game time pass. After each command it runs a frame and prints the screen.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
    static GameObject root;

    public static void Main()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        Start();
        Console.Write(Screen());
        string line;
        while (!Engine.quitCalled && (line = Console.ReadLine()) != null)
        {
            try
            {
                Console.Write(Do(line));
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            Console.Write(Screen());
        }
    }

    // builds the scene and runs the first frame
    public static void Start()
    {
        root = Scene.Build().gameObject;
        Engine.RunFrame(0);
    }

    // one command, then one frame; returns what the host has to say about it
    public static string Do(string line)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, 2);
        float seconds = 0;
        string said = "";
        if (words.Length == 2 && words[0] == "click")
        {
            GameObject target = GameObject.Find(words[1]);
            if (target == null) said = "no " + words[1] + " on the screen\n";
            else target.SendMessage("OnClick");
        }
        else if (words.Length != 2 || words[0] != "wait" || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            said = "commands: click NAME, wait SECONDS\n";
        Engine.RunFrame(seconds);
        return said;
    }

    // a line for each active object that holds a label, sprite, texture or checkbox ([x] checked), indented by depth
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        Show(root.transform, 0, screen);
        return screen.ToString();
    }

    static void Show(Transform t, int depth, StringBuilder screen)
    {
        GameObject go = t.gameObject;
        if (!go.activeSelf) return;
        string line = "";
        UILabel label = go.GetComponent<UILabel>();
        if (label != null) line += " \"" + (label.text ?? "").Replace("\n", "\\n") + "\"";
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null) line += " sprite " + sprite.spriteName;
        UITexture texture = go.GetComponent<UITexture>();
        if (texture != null) line += " texture " + (texture.mainTexture != null ? texture.mainTexture.name : "none");
        UICheckbox box = go.GetComponent<UICheckbox>();
        if (box != null) line += box.isChecked ? " [x]" : " [ ]";
        if (line != "") screen.Append(new string(' ', depth * 2)).Append(go.name).Append(line).Append('\n');
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, screen);
    }
}
