// The scene that Unity would load: built in code from what TheoryManager reads (no scene file is written).
using UnityEngine;

/// <summary>
/// Builds, in code, the object tree that TheoryManager works on and stores its parts in the
/// manager's fields. The tree is a root carrying TheoryManager, a tagged Stage with three tab
/// sprites, and a tagged theory object holding the practice, explanation, simulation-test and
/// question panels. Each clickable object gets a UIButtonMessage naming a handler, and most of them
/// point at the root, so a click reaches the root's method of that name. The helpers are called
/// only from Build, which must set the static root before the first Button call, and it ends by
/// hiding the panels that start closed.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Set by Build before any button is made; Button copies it into each UIButtonMessage target,
    /// so it must not be null at that point.
    /// </summary>
    static GameObject root;

    /// <summary>
    /// The new object is registered as a scene root on creation, and the parent setter takes it out
    /// of the root list again when it is moved under parent.
    /// </summary>
    static GameObject Add(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static UILabel Label(GameObject parent, string name, string text)
    {
        UILabel label = Add(parent, name).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    // a button whose UIButtonMessage sends function to the root, labelled with text
    static GameObject Button(GameObject parent, string name, string function, string text)
    {
        return Button(Add(parent, name), function, text);
    }

    /// <summary>
    /// Without text no label is added, as for the tabs; an empty string still adds a UILabel, which
    /// the choice fields below depend on.
    /// </summary>
    static GameObject Button(GameObject go, string function, string text)
    {
        if (text != null) go.AddComponent<UILabel>().text = text;
        UIButtonMessage message = go.AddComponent<UIButtonMessage>();
        message.target = root;
        message.functionName = function;
        return go;
    }

    static UISprite Tab(GameObject parent, string name, string sprite)
    {
        // Tabs carry no label, only a sprite, and the screen shows the tab by its spriteName.
        UISprite tab = Button(parent, name, "CheckChangeInitialized", null).AddComponent<UISprite>();
        tab.spriteName = sprite;
        return tab;
    }

    static UICheckbox Subject(GameObject parent, string name, string text)
    {
        GameObject go = Add(parent, name);
        // The checkbox is added before the button's label and UIButtonMessage, and SendMessage
        // visits components in the order they were added, so on a click the box is already checked
        // when ChangeTestInfoTitle reaches the root. Both subject boxes share SimulationTestPanel
        // as radioButtonRoot, so checking one unchecks the other.
        UICheckbox box = go.AddComponent<UICheckbox>();
        box.radioButtonRoot = parent.transform;
        Button(go, "ChangeTestInfoTitle", text);
        return box;
    }

    static GameObject Tagged(GameObject parent, string name, string tag)
    {
        GameObject go = Add(parent, name);
        go.tag = tag;
        return go;
    }

    public static TheoryManager Build()
    {
        // Clears the engine's root list, destroy queue, time and quit flag; without it a second
        // Build would leave the old scene in the root list, where GameObject.Find could still
        // return its objects.
        Engine.Reset();
        // Must exist before the first Button call, since Button reads root.
        root = new GameObject("UI Root");
        root.tag = "UIParent";
        TheoryManager m = root.AddComponent<TheoryManager>();

        GameObject stage = Tagged(root, "Stage", "Stage");
        m.pratice = Tab(stage, "ExaminationPractice", "kaotilianxi_02");
        m.simulation = Tab(stage, "SimulationTest", "monikaoshi_01");
        m.explain = Tab(stage, "ExplainKnowledge", "zhishijiangjie_01");
        Button(stage, "Return", "ClickReturnBackToWhere", "返回");
        GameObject quit = Button(stage, "Quit", "QuitProgram", "退出");
        // With a null target the QuitProgram message goes to the Quit object itself, so its own
        // components, such as the QuitXCB added next, receive it instead of the root.
        quit.GetComponent<UIButtonMessage>().target = null;
        quit.AddComponent<QuitXCB>();

        GameObject theory = Tagged(stage, "theory", "theory");
        m.ExaminationPraticepanel = Add(theory, "ExaminationPraticepanel");
        Button(m.ExaminationPraticepanel, "ChapterPractice", "ChooseExaminationPracticeType", "章节练习");
        Button(m.ExaminationPraticepanel, "CollectTopic", "ChooseExaminationPracticeType", "我的收藏");
        Button(m.ExaminationPraticepanel, "ErrorTopic", "ChooseExaminationPracticeType", "我的错题");
        // Clear is given no function name, so its UIButtonMessage sends nothing on a click.
        m.Clear = Button(theory, "Clear", null, "清空");
        Tagged(theory, "TypeGird", "TypeGird");
        Tagged(theory, "Gird", "Gird");

        m.ExplainKonwledgePanel = Add(theory, "ExplainKonwledgePanel");
        Button(m.ExplainKonwledgePanel, "TrafficFlags", "ChooseExplainKonwledgeType", "交通标志");
        Button(m.ExplainKonwledgePanel, "PoliceSigns", "ChooseExplainKonwledgeType", "交警手势");
        Button(m.ExplainKonwledgePanel, "AccidentGraphic", "ChooseExplainKonwledgeType", "事故图示");
        Button(m.ExplainKonwledgePanel, "TrafficRules", "ChooseExplainKonwledgeType", "交通法规");

        m.SimulationTestPanel = Add(theory, "SimulationTestPanel");
        m.mTitle = Label(m.SimulationTestPanel, "mTitle", "科目一");
        m.mCount = Label(m.SimulationTestPanel, "mCount", "100题");
        m.mTimes = Label(m.SimulationTestPanel, "mTimes", "45分钟");
        m.mSubject1 = Subject(m.SimulationTestPanel, "Subject1", "科目一");
        m.mSubject4 = Subject(m.SimulationTestPanel, "Subject4", "科目四");
        // Runs while the panel is still active: the radio loop gathers boxes through
        // GetComponentsInChildren, which sees active objects only, and Subject1 starts checked.
        m.mSubject1.Set(true);
        Button(m.SimulationTestPanel, "Start", "StartSimulationTest", "开始考试");

        m.Topic = Add(theory, "Topic");
        // BlockGird sits under an object that holds a UIPanel; the manager keeps only BlockGird's
        // Transform.
        GameObject blockPanel = Add(m.Topic, "BlockPanel");
        blockPanel.AddComponent<UIPanel>();
        m.BlockGird = Add(blockPanel, "BlockGird").transform;

        m.Topicpanel = Add(m.Topic, "Topicpanel");
        m.title = Label(m.Topicpanel, "title", "");
        m.content = Label(m.Topicpanel, "content", "");
        m.url = Add(m.Topicpanel, "url").AddComponent<UITexture>();
        m.Choice = Add(m.Topicpanel, "Choice");
        // GetComponent finds the UILabel that Button added, because the text is an empty string
        // rather than null.
        m.choicea = Button(m.Choice, "oa", "DoTheQuestion", "").GetComponent<UILabel>();
        m.choiceb = Button(m.Choice, "ob", "DoTheQuestion", "").GetComponent<UILabel>();
        m.choicec = Button(m.Choice, "oc", "DoTheQuestion", "").GetComponent<UILabel>();
        m.choiced = Button(m.Choice, "od", "DoTheQuestion", "").GetComponent<UILabel>();
        m.Judge = Add(m.Topicpanel, "Judge");
        Button(m.Judge, "yes", "DoTheQuestion", "正确");
        Button(m.Judge, "no", "DoTheQuestion", "错误");

        m.Answerpanel = Add(m.Topic, "Answerpanel");
        m.msg = Label(m.Answerpanel, "msg", "");
        m.answer = Label(m.Answerpanel, "answer", "");
        m.youanswer = Label(m.Answerpanel, "youanswer", "");
        m.collecttag = Add(m.Topic, "collecttag");
        m.collecttag.AddComponent<UISprite>().spriteName = "collect";

        m.ChoiceButton1 = Add(m.Topic, "ChoiceButton1");
        Button(m.ChoiceButton1, "Pre", "ChangeCurTopicId", "上一题");
        Button(m.ChoiceButton1, "Next", "ChangeCurTopicId", "下一题");
        m.collect1 = Button(m.ChoiceButton1, "Collect1", "CollectOrLookAnswer", "收藏此题").GetComponent<UILabel>();
        m.lookanswerbtn = Button(m.ChoiceButton1, "LookAnswer", "CollectOrLookAnswer", "查看答案");
        m.LookAnswer = m.lookanswerbtn.GetComponent<UILabel>();
        m.removeError = Button(m.Topic, "RemoveError", "RemoveTheError", "移除此题");

        m.ChoiceButton2 = Add(m.Topic, "ChoiceButton2");
        Button(m.ChoiceButton2, "Pre", "ChangeCurTopicId", "上一题");
        Button(m.ChoiceButton2, "Next", "ChangeCurTopicId", "下一题");
        m.collect2 = Button(m.ChoiceButton2, "Collect2", "CollectOrLookAnswer", "收藏此题").GetComponent<UILabel>();
        m.tesing = Add(m.ChoiceButton2, "tesing");
        m.TestTimes = Label(m.tesing, "TestTimes", "");
        Button(m.tesing, "HandIn", "HandTest", "交卷");
        m.tested = Add(m.ChoiceButton2, "tested");
        m.rightanswer = Label(m.tested, "rightanswer", "");

        // Hidden last, after Subject1 is set. GameObject.Find and the per-frame Start and Update
        // walk both skip inactive objects, so nothing under these panels can be clicked until
        // something activates them.
        foreach (GameObject hidden in new GameObject[] { m.SimulationTestPanel, m.ExplainKonwledgePanel, m.Topic, m.Answerpanel,
                                                         m.ChoiceButton2, m.removeError, m.Clear, m.collecttag })
            hidden.SetActive(false);
        return m;
    }
}
