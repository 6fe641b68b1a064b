/*
 * UI tests of TheoryManager in the example scene, driven the way a user would through Program.Do's
 * click and wait commands. Each test gets its own temp folder, holding copies of the shipped
 * Collect.xml and Wrong.xml, made current before Program.Start builds the scene. Saves therefore
 * land in that folder and never touch the shipped files. Each test then checks which objects are
 * active, their labels, sprites and textures, and the saved list files. Dispose restores the
 * previous folder and deletes the temp one. RightButton and WrongButton look up the question on
 * screen in the loaded bank, so the tests do not depend on which answers the data holds.
 */
using System;
using System.IO;
using System.Linq;
using FThory;
using UnityEngine;
using Xunit;

// TheoryManager in the example's scene, driven by clicks, each test in a fresh working folder with its own settings
public class TheoryManagerTests : IDisposable
{
    /// <summary>
    /// Captured when the field is initialised, before the constructor changes the current folder.
    /// </summary>
    string previous = Directory.GetCurrentDirectory();
    string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public TheoryManagerTests()
    {
        // The scene reads and writes settings/thory relative to the current folder, as the first
        // test shows by rewriting these files and restarting.
        Directory.CreateDirectory(Path.Combine(folder, "settings/thory"));
        foreach (string name in new[] { "Collect.xml", "Wrong.xml" })
            File.Copy(Path.Combine(AppContext.BaseDirectory, "settings/thory", name), Path.Combine(folder, "settings/thory", name));
        Directory.SetCurrentDirectory(folder);
        // Start rebuilds the whole scene and runs its first frame, so no objects carry over from
        // another test.
        Program.Start();
    }

    public void Dispose()
    {
        // The old folder is made current before the temp one is deleted with all its contents.
        Directory.SetCurrentDirectory(previous);
        Directory.Delete(folder, true);
    }

    static void Click(params string[] names)
    {
        // Program.Do returns text only for a malformed command or a name with no active object.
        // Expecting "" makes a missing or hidden button fail the test at the click that needed it.
        foreach (string name in names) Assert.Equal("", Program.Do("click " + name));
    }

    /// <summary>
    /// Only active objects are found, so this reports whether the name is on the screen.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    // the first active object of the path's first name, then its children by name
    static GameObject Get(string path)
    {
        string[] names = path.Split('/');
        // Only the first name is searched for, and it must be active; the rest are looked up as
        // children by name.
        GameObject go = GameObject.Find(names[0]);
        for (int i = 1; i < names.Length; i++) go = go.transform.FindChild(names[i]).gameObject;
        return go;
    }

    /// <summary>
    /// The first label on the object or below it, so a button's path gives its caption.
    /// </summary>
    static string Text(string path) { return Get(path).GetComponentInChildren<UILabel>().text; }
    static string Sprite(string path) { return Get(path).GetComponentInChildren<UISprite>().spriteName; }
    /// <summary>
    /// Read from the current folder, that is, this test's copy.
    /// </summary>
    static string Saved(string name) { return File.ReadAllText("settings/thory/" + name); }

    // the answer of the question on the screen, as the answer buttons name it
    static string RightButton()
    {
        // Finds, among all questions, the one whose title is on the content label. 正确 maps to yes
        // and 错误 to no; any other answer maps to "o" plus its letters, so "C" gives "oc".
        FSubject subject = FThorySystem.GetSubject(new FExercise(-1).subjects.First(id => FThorySystem.GetSubject(id).title == Text("content")));
        return subject.answer == "正确" ? "yes" : subject.answer == "错误" ? "no" : "o" + subject.answer.ToLower();
    }

    static string WrongButton()
    {
        string right = RightButton();
        // The opposite judge button, or oa unless oa is right, in which case ob.
        return right == "yes" ? "no" : right == "no" ? "yes" : right == "oa" ? "ob" : "oa";
    }

    [Fact]
    public void StartLoadsTheBankAndTheListsAndTheTabsSwitchPanels()
    {
        // Overwrites the copied lists, and Start is run again so it loads them.
        File.WriteAllText("settings/thory/Wrong.xml", "<wrong><p>Judge003</p></wrong>");
        File.WriteAllText("settings/thory/Collect.xml", "<collect><p>Single001</p></collect>");
        Program.Start();
        // The shipped bank holds 100 questions across all chapters.
        Assert.Equal(100, new FExercise(-1).Count);
        Assert.Equal(new[] { "Judge003" }, FThorySystem.system_data.fdata_listwrong);
        Assert.Equal(new[] { "Single001" }, FThorySystem.system_data.fdata_listcollect);
        Assert.True(Shown("ChapterPractice"));
        Assert.False(Shown("Subject1") || Shown("TrafficFlags") || Shown("Topic"));

        Click("SimulationTest");
        Assert.True(Shown("Subject1"));
        Assert.False(Shown("ChapterPractice"));
        // The selected tab ends in _02 and the others in _01.
        Assert.Equal(new[] { "kaotilianxi_01", "monikaoshi_02", "zhishijiangjie_01" }, new[] { Sprite("ExaminationPractice"), Sprite("SimulationTest"), Sprite("ExplainKnowledge") });

        Click("ExplainKnowledge");
        Assert.True(Shown("TrafficFlags"));
        Assert.False(Shown("Subject1"));
        Assert.Equal("zhishijiangjie_02", Sprite("ExplainKnowledge"));

        Click("ExaminationPractice");
        Assert.True(Shown("ChapterPractice"));
        Assert.Equal("kaotilianxi_02", Sprite("ExaminationPractice"));
    }

    [Fact]
    public void ChapterPracticeAnswersJudgeSingleAndMultiQuestions()
    {
        Click("ChapterPractice");
        // One button per chapter, 7 in all. The first shows its title and question count.
        Assert.Equal(7, GameObject.FindGameObjectWithTag("TypeGird").transform.childCount);
        Assert.Equal(new[] { "1、道路交通安全法律、法规和规章", "共21题" }, new[] { Text("InfoButton0/Label1"), Text("InfoButton0/Label2") });

        Click("InfoButton0");
        // One block per question in the chapter, 21 here.
        Assert.Equal(21, GameObject.Find("BlockGird").transform.childCount);
        Assert.Equal("判断题1", Text("title"));
        // A right answer turns block 0 to A_02 and shows the answer panel, with the given answer
        // equal to the right one. LookAnswer then hides the panel and its caption changes.
        Click(RightButton());
        Assert.Equal("A_02", Sprite("Block0"));
        Assert.True(Shown("Answerpanel"));
        Assert.Equal("隐藏答案", Text("LookAnswer"));
        Assert.Equal(Text("answer"), Text("youanswer"));
        Click("LookAnswer");
        Assert.False(Shown("Answerpanel"));
        Assert.Equal("显示答案", Text("LookAnswer"));

        Click("Next");
        string wrong = WrongButton();
        // A wrong answer turns block 1 to A_03, and its label becomes the question number plus √
        // or X. The ID is written to Wrong.xml at once, not on leaving.
        Click(wrong);
        Assert.Equal("A_03", Sprite("Block1"));
        Assert.Equal("2\n" + (wrong == "yes" ? "√" : "X"), Text("Block1"));
        Assert.Contains("Judge002", Saved("Wrong.xml"));

        // Clicking a block jumps to that question: block 10 is question 11, a single with lettered
        // options.
        Click("Block10");
        Assert.Equal("单选题11", Text("title"));
        Assert.StartsWith("A:", Text("oa"));
        Click(RightButton());
        Assert.Equal("A_02", Sprite("Block10"));
        Assert.Equal(Text("answer"), Text("youanswer"));

        // Block 18 is a multi. Clicking oc then oa shows AC, so the letters are kept in order
        // rather than in click order.
        Click("Block18", "oc", "oa");
        Assert.Equal("多选题19", Text("title"));
        Assert.Equal("19\nAC", Text("Block18"));
        Click("Pre");
        Assert.Equal("单选题18", Text("title"));
    }

    [Fact]
    public void AMultiAnswerTakesTheLettersAndNumberOfItsOwnQuestion()
    {
        // oa on question 17, ob on 18, then back to 17 for oc. Each click adds to the question
        // being shown, so 17 holds AC and 18 holds B.
        Click("ChapterPractice", "InfoButton1", "Block16", "oa", "Next", "ob", "Pre", "oc");
        Assert.Equal("17\nAC", Text("Block16"));
        Assert.Equal("18\nB", Text("Block17"));
        Click("LookAnswer");
        Assert.Equal("AC", Text("youanswer"));
    }

    [Fact]
    public void TheLookAnswerButtonIsResetOnAnotherQuestion()
    {
        // After a judge is answered in chapter 0, moving to block 3 hides the answer panel and
        // resets the button's caption.
        Click("ChapterPractice", "InfoButton0", "yes", "Block3");
        Assert.False(Shown("Answerpanel"));
        Assert.Equal("查看答案", Text("LookAnswer"));
    }

    [Fact]
    public void CollectedQuestionsAreListedByChapterPractisedAndCleared()
    {
        // Collecting flips the button caption, shows collecttag and saves Collect.xml at once.
        Click("ChapterPractice", "InfoButton1", "Block2", "Collect1");
        Assert.Equal("取消收藏", Text("Collect1"));
        Assert.True(Shown("collecttag"));
        Assert.Contains("Judge013", Saved("Collect.xml"));
        // Block 0 is collected too. Two Returns lead back to the main screen, and CollectTopic
        // lists the collected questions per chapter.
        Click("Block0", "Collect1", "Return", "Return", "CollectTopic");

        Assert.Equal("共2题", Text("InfoButton1/Label2"));
        Assert.True(Shown("Clear"));
        Click("InfoButton1");
        Assert.Equal(2, GameObject.Find("BlockGird").transform.childCount);
        Assert.Equal("取消收藏", Text("Collect1"));
        // Clear empties the list and saves it, so no question IDs remain in the file.
        Click("Return", "Clear");
        Assert.Equal("共0题", Text("InfoButton1/Label2"));
        Assert.DoesNotContain("Judge", Saved("Collect.xml"));
    }

    [Fact]
    public void UncollectingShowsTheQuestionAsNotCollected()
    {
        // A second click uncollects and restores the caption. A third collects Judge001 again and
        // saves it.
        Click("ChapterPractice", "InfoButton0", "Collect1", "Collect1");
        Assert.Equal("收藏此题", Text("Collect1"));
        Assert.False(Shown("collecttag"));
        Click("Collect1");
        Assert.Contains("Judge001", Saved("Collect.xml"));
    }

    [Fact]
    public void AChapterStartsWithNoAnswerFromTheChapterBefore()
    {
        // Block 7 is answered in chapter 0; block 7 in chapter 1 must not show that answer.
        Click("ChapterPractice", "InfoButton0", "Block7", "yes", "Return", "InfoButton1", "Block7", "LookAnswer");
        Assert.Equal("", Text("youanswer"));
    }

    [Fact]
    public void WrongQuestionsAreListedByChapterPractisedRemovedAndCleared()
    {
        // Two wrong answers in chapter 2, the third chapter, put two of its questions into the
        // wrong list.
        Click("ChapterPractice", "InfoButton2");
        Click(WrongButton());
        Click("Next");
        Click(WrongButton());
        Click("Return", "Return", "ErrorTopic");
        // A chapter button's first label is its title.
        Assert.Equal("1、道路交通安全法律、法规和规章", Text("InfoButton0"));
        Assert.Equal("共2题", Text("InfoButton2/Label2"));
        Click("InfoButton2");
        Assert.Equal(2, GameObject.Find("BlockGird").transform.childCount);
        Assert.True(Shown("RemoveError"));
        // RemoveError drops only the question shown, the first of the two.
        Click("RemoveError");
        Assert.DoesNotContain("Judge020", Saved("Wrong.xml"));
        Assert.Contains("Judge021", Saved("Wrong.xml"));
        Click("Return", "Clear");
        Assert.Equal("共0题", Text("InfoButton2/Label2"));
        Assert.DoesNotContain("Judge", Saved("Wrong.xml"));
    }

    [Fact]
    public void TheExamIsAnsweredHandedInScoredAndReviewed()
    {
        Click("SimulationTest", "Subject4");
        // Subject4's paper: 50 questions and 30 minutes.
        Assert.Equal(new[] { "科目四", "50题", "30分钟" }, new[] { Text("mTitle"), Text("mCount"), Text("mTimes") });
        Click("Start");
        Assert.Equal(50, GameObject.Find("BlockGird").transform.childCount);
        Assert.Equal("30:00", Text("TestTimes"));
        // 61 seconds off 30:00 (1800 s) leaves 1739 s, shown as 28:59.
        Program.Do("wait 61");
        Assert.Equal("28:59", Text("TestTimes"));
        // In the exam, answering moves straight on to the next question.
        Click(RightButton());
        Assert.Equal("判断题2", Text("title"));

        Click("HandIn");
        Assert.Equal("交卷确认提醒", Text("TestMessageBox/title"));
        // Button2 in the hand-in prompt cancels and closes it; Button1 confirms.
        Click("Button2");
        Assert.False(Shown("TestMessageBox"));
        Click("HandIn", "Button1");
        // One right answer of 50 scores 2 points. The other 49 questions go to the wrong list, and
        // the last of them is in the saved file.
        Assert.Equal("2分", Text("score"));
        Assert.Equal(49, FThorySystem.system_data.fdata_listwrong.Count);
        Assert.Contains(FThorySystem.system_data.fdata_listwrong[48], Saved("Wrong.xml"));

        // Button1 on the result panel opens the review. Blocks show right and wrong, the right
        // answer is displayed, and HandIn is gone.
        Click("Button1");
        Assert.False(Shown("ResulPanel"));
        Assert.Equal(new[] { "A_02", "A_03" }, new[] { Sprite("Block0"), Sprite("Block1") });
        Assert.Equal(RightButton() == "yes" ? "√" : "X", Text("rightanswer"));
        Assert.False(Shown("HandIn"));
    }

    [Fact]
    public void LeavingTheExamAsksFirst()
    {
        // Return during an exam asks first. Button2 stays in the exam, and Button1 leaves for the
        // subject screen.
        Click("SimulationTest", "Start", "Return");
        Assert.Equal("考试提醒", Text("TestMessageBox/title"));
        Click("Button2");
        Assert.True(Shown("HandIn"));
        Click("Return", "Button1");
        Assert.True(Shown("Subject1"));
        Assert.False(Shown("Topic"));

        // Switching tabs during an exam asks too, and confirming opens the new tab with no exam or
        // prompt left.
        Click("Start", "ExplainKnowledge");
        Assert.True(Shown("TestMessageBox"));
        Click("Button1");
        Assert.True(Shown("TrafficFlags"));
        Assert.False(Shown("Topic") || Shown("TestMessageBox"));

        // left for practice, the questions show their answers again
        Click("SimulationTest", "Start", "ExaminationPractice", "Button1", "ChapterPractice", "InfoButton1");
        // A wrong answer now marks A_03 and shows the answer panel, as in practice.
        Click(WrongButton());
        Assert.Equal("A_03", Sprite("Block0"));
        Assert.True(Shown("Answerpanel"));
    }

    [Fact]
    public void TheExamIsHandedInWhenTheTimeIsUp()
    {
        Click("SimulationTest", "Start");
        // The default subject's paper has 100 questions.
        Assert.Equal(100, GameObject.Find("BlockGird").transform.childCount);
        // At 2699 seconds nothing is handed in. One more second hands in, scoring 0 with all 100
        // questions wrong, and Button2 returns to the subject screen.
        Program.Do("wait 2699");
        Assert.False(Shown("ResulPanel"));
        Program.Do("wait 1");
        Assert.Equal("0分", Text("score"));
        Assert.Equal(100, FThorySystem.system_data.fdata_listwrong.Count);
        Click("Button2");
        Assert.True(Shown("Subject1"));
    }

    [Fact]
    public void TrafficSignsArePagedInTheirLayouts()
    {
        Click("ExplainKnowledge", "TrafficFlags");
        // 11 kinds of sign, each a button in TypeGird.
        Assert.Equal(11, GameObject.FindGameObjectWithTag("TypeGird").transform.childCount);
        Assert.Equal("1、警告标志", Text("InfoButton0"));
        Transform gird = GameObject.FindGameObjectWithTag("Gird").transform;
        // a kind of each layout: 9, 2 and 1 to a page
        foreach (string[] kind in new[] { new[] { "InfoButton0", "9", "3", "交叉路口" },
                                          new[] { "InfoButton7", "2", "1", "禁止跨越对向车行道分界线：黄色实线，禁止车辆跨越" },
                                          new[] { "InfoButton9", "1", "1", "车行道宽度渐变段标线：提示车行道宽度或车道数变化，应当谨慎行车，禁止超车" } })
        {
            // Each kind fills the grid with kind[1] items on page 1 and kind[2] on page 2. Next on
            // the last page stays there, and Return empties the grid and hides the page.
            Click(kind[0]);
            Assert.Equal(int.Parse(kind[1]), gird.childCount);
            Assert.Equal(kind[3], gird.GetChild(0).GetComponentInChildren<UILabel>().text);
            Assert.Equal("1/2", Text("PageInfo"));
            // The first item's texture is named "1".
            Assert.Equal("1", gird.GetChild(0).GetComponentInChildren<UITexture>().mainTexture.name);
            Click("Next");
            Assert.Equal(int.Parse(kind[2]), gird.childCount);
            Assert.Equal("2/2", Text("PageInfo"));
            Click("Next");
            Assert.Equal("2/2", Text("PageInfo"));
            Click("Pre");
            Assert.Equal("1/2", Text("PageInfo"));
            Click("Return");
            Assert.False(Shown("Page"));
            Assert.Equal(0, gird.childCount);
        }
    }

    [Fact]
    public void PoliceHandSignalsArePaged()
    {
        Click("ExplainKnowledge", "PoliceSigns");
        // One hand signal per page, 8 pages; each page's texture object carries a title, an action
        // and a meaning.
        Assert.Equal(new[] { "停止信号", "左臂向前上方直伸，掌心向前。", "不准前方车辆通行。", "1/8" }, new[] { Text("texture0/Info/Label1"), Text("texture0/Info/Label2"), Text("texture0/Info/Label3"), Text("PageInfo") });
        Click("Next");
        Assert.Equal("直行信号", Text("texture1/Info/Label1"));
        // Page 2's texture is named "2".
        Assert.Equal("2", Get("texture1").GetComponentInChildren<UITexture>().mainTexture.name);
        Click("Return");
        Assert.True(Shown("PoliceSigns"));
        Assert.False(Shown("Page"));
    }

    [Fact]
    public void AccidentDiagramsArePaged()
    {
        Click("ExplainKnowledge", "AccidentGraphic");
        Assert.StartsWith("追尾碰撞", Text("texture0"));
        Assert.Equal("1/4", Text("PageInfo"));
        // Four Nexts from page 1 stop at page 4 of 4.
        Click("Next", "Next", "Next", "Next");
        Assert.StartsWith("倒车碰撞", Text("texture3"));
        Assert.Equal("4/4", Text("PageInfo"));
    }

    [Fact]
    public void TrafficLawsAreCutIntoPages()
    {
        Click("ExplainKnowledge", "TrafficRules");
        // 5 law documents; the first is read from Resources/timu/law/1.txt.
        Assert.Equal(5, GameObject.FindGameObjectWithTag("TypeGird").transform.childCount);
        Click("InfoButton0");
        string law = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/timu/law/1.txt"));
        // A separate ITFInfoFrame cuts the same file into pages to compare with the screen.
        ITFInfoFrame frame = new ITFInfoFrame();
        frame.GetRuleText("1");
        Assert.True(frame.lsRule.Count >= 2);
        Assert.Equal("1/" + frame.lsRule.Count, Text("PageInfo"));
        // Without line breaks, the pages joined give the file's text, so cutting only adds breaks
        // and loses nothing.
        Assert.Equal(law.Replace("\n", ""), string.Concat(frame.lsRule).Replace("\n", ""));
        // Every line of every page is at most 42 characters.
        Assert.All(frame.lsRule, page => Assert.All(page.Split('\n'), line => Assert.True(line.Length <= 42)));
        Assert.Equal(frame.lsRule[0], Text("Rule"));
        Click("Next");
        Assert.Equal(frame.lsRule[1], Text("Rule"));
        // A law page is a single grid item whose Rule label shows the page.
        Assert.Equal(1, GameObject.FindGameObjectWithTag("Gird").transform.childCount);
    }

    [Fact]
    public void ReturnGoesBackALevelAndQuitShowsOnlyOnTheMainScreen()
    {
        // Quit shows only on the main screen and Return only below it.
        Assert.True(Shown("Quit"));
        Assert.False(Shown("Return"));
        Click("ChapterPractice", "InfoButton0");
        Assert.False(Shown("Quit"));
        // Return goes up one level at a time: first from the questions to the chapter list, then
        // to the main screen, where the chapter grid is emptied.
        Click("Return");
        Assert.True(Shown("InfoButton0"));
        Assert.False(Shown("Topic"));
        Click("Return");
        Assert.True(Shown("ChapterPractice"));
        Assert.Equal(0, GameObject.FindGameObjectWithTag("TypeGird").transform.childCount);
        Assert.False(Shown("Return"));
        Click("Quit");
        // Quit sets Engine.quitCalled, which ends Program.Main's loop.
        Assert.True(Engine.quitCalled);
    }

    /// <summary>
    /// Added to the UIParent object to record which message arrives there and from which button.
    /// </summary>
    public class Receiver : MonoBehaviour
    {
        public string got = "";
        void Yes(GameObject button) { got += "yes:" + button.name; }
        void No(GameObject button) { got += "no:" + button.name; }
    }

    [Fact]
    public void MessageBoxesShowTheirTextAndAnswerTheRoot()
    {
        Receiver receiver = GameObject.FindGameObjectWithTag("UIParent").AddComponent<Receiver>();
        ITFMessageBox.alert("提示", "内容");
        // A one-button alert is shown as MessageBox1, and its Button closes it.
        Assert.Equal(new[] { "提示", "内容" }, new[] { Text("MessageBox1/title"), Text("MessageBox1/message") });
        Click("Button");
        Assert.False(Shown("MessageBox1"));
        ITFMessageBox first = ITFMessageBox.alert("提示", "一");
        ITFMessageBox.alert("提示", "二");
        // SendMessage here bypasses Program.Do, so the frame it would have run is run by wait 0.
        // Closing the first of two alerts leaves the second on screen.
        first.transform.FindChild("Button").gameObject.SendMessage("OnClick");
        Program.Do("wait 0");
        Assert.Equal("二", Text("MessageBox1/message"));
        ITFMessageBox.DestoryTip();

        // With two function names, Button2 sends No to the root object, passing the button.
        ITFMessageBox.alert("提示", "内容", "Yes", "No");
        Click("Button2");
        Assert.Equal("no:Button2", receiver.got);
        ITFMessageBox.DestoryTip();
        // DestoryTip closes the box, which is gone after the next frame.
        Program.Do("wait 0");
        Assert.False(Shown("MessageBox2"));
    }

    [Fact]
    public void WindowsAreClonedThePasswordAnswersTheRootAndTheErrorGoesBySelf()
    {
        Receiver receiver = GameObject.FindGameObjectWithTag("UIParent").AddComponent<Receiver>();
        Transform stage = GameObject.FindGameObjectWithTag("Stage").transform;
        // The clone is placed under the given stage.
        new ITFClonePanel().CloneGameWindows("DetailInfo1", stage);
        Assert.Equal(stage, GameObject.Find("DetailInfo1").transform.parent);

        // The password window's Button1 sends the given function name, Yes, to the root object.
        ITFClonePanel.CreateInputPassword("Yes");
        Click("Button1");
        Assert.Equal("yes:Button1", receiver.got);

        ITFClonePanel.CloneErrorWindows();
        // The error window is still shown at 2.9 seconds and gone by 3.1 seconds.
        Program.Do("wait 2.9");
        Assert.True(Shown("PaasswordError"));
        Program.Do("wait 0.2");
        Assert.False(Shown("PaasswordError"));
    }
}
