/*
 * Runs a Unity NGUI screen for studying theory questions, with three tabs: chapter practice (all,
 * collected or wrong questions), a timed simulation test, and knowledge pages about signs,
 * gestures, accidents and rules. Buttons and message boxes call back into this object by method
 * name, for example "OpenThisTopic" or "SelectToWhich", passed with this.gameObject to the UI
 * helpers. Questions, answers and the timer live in an FTest instance, while FThorySystem holds
 * the question bank and the collect and wrong lists, which are saved to XML after each change.
 * backId records how deep the user is, so the return button knows which screen to rebuild, and
 * Update switches between the quit and return buttons from it. In the knowledge pages, curPage
 * equal to 0 means nothing is loaded yet: the loaders read data and clone the page navigator only
 * then, and paging handlers change curPage and redraw with the stored loader.
 */
using UnityEngine;
using System.Collections.Generic;
using FThory;

public class TheoryManager : MonoBehaviour
{
    /// <summary>
    /// Each value names the screen the return button is pressed from, and ClickReturnBackToWhere
    /// maps it to the screen it goes back to. MainTheory means a top-level tab, where the return
    /// button is hidden.
    /// </summary>
    public enum BackId
    {
        MainTheory,
        FirstExplainOrder1,
        SecondExplainOrder1,
        FirstExplainOrder2,
        FirstPraticeOrder1,
        SecondPraticeOrder1,
        FirstTestOrder1,
        Else
    }
    /// <summary>
    /// Update reads this every frame to choose between the quit and return buttons, so every
    /// navigation step must set it to match the screen it leaves visible.
    /// </summary>
    public BackId backId;
 

    /// <summary>
    /// mFTest holds the active question list, currentIndex, recorded answers and the test clock.
    /// mFSubject is refreshed from mFTest.currentSubject in UpdateTopicInfo and OpenThisTopic and
    /// is the question that the collect, answer and wrong-list actions use.
    /// </summary>
    private FTest mFTest = new FTest();
    private FSubject mFSubject = new FSubject();

    /// <summary>
    /// Either "ExaminationPractice" or "SimulationTest". DoTheQuestion uses it to decide whether an
    /// answer reveals the answer panel and marks a wrong question at once (practice), or moves to
    /// the next question (simulation).
    /// </summary>
    private string testType;

    /// <summary>
    /// Target tab kept while the leave-test confirmation is open: CheckChangeInitialized sets it
    /// before ClickElseLeaveTest, and BackToThisPanel activates it if the user confirms.
    /// </summary>
    private GameObject curPanel;

    /// <summary>
    /// Question counts for chapters 0 to 6, rebuilt before each chapter list is drawn and passed to
    /// ShowInfoChapter next to the chapter titles.
    /// </summary>
    private List<int> topicCount = new List<int>();

    /// <summary>
    /// 1 = practice tab, 2 = simulation tab, 3 = knowledge tab. Clicking the tab already recorded
    /// here does nothing.
    /// </summary>
    private int curPanelId = 1;

    public GameObject ExaminationPraticepanel;

    public GameObject Topic;

    //题目块
    public Transform BlockGird;

    //正在练习这道题库的题目总数
    private int curTypeTopicCount;
    //题的类型说明标示
    public UILabel title;

    /// <summary>
    /// Shows a question's picture or video. It is hidden when the question has neither.
    /// </summary>
    public UITexture url;

    //内容
    public UILabel content;

    //选择A B C D
    public UILabel choicea, choiceb, choicec, choiced;

    //选择的Panel
    public GameObject Choice;

    //判断的panel
    public GameObject Judge;

    //对与错说明
    public UILabel msg;

    //由文件读进来的正确答案
    public UILabel answer;

    /// <summary>
    /// Shown as a pair that swaps: Topicpanel holds the question and options, and Answerpanel holds
    /// the correct answer, explanation and the user's answer.
    /// </summary>
    public GameObject Answerpanel;
    public GameObject Topicpanel;

    public UILabel youanswer; //回答的答案

    //题目答案的标签
    public GameObject collecttag;

    /// <summary>
    /// The practice-mode button row. ChoiceButton2 is the test-mode row, and ChangeCurTopicId
    /// checks whether this row is active before resetting the answer label.
    /// </summary>
    public GameObject ChoiceButton1;
    //清除错题收藏
    public GameObject Clear;

    public UISprite pratice;
    public UISprite simulation;
    public UISprite explain;
    //移除错题按钮
    public GameObject removeError;

    /// <summary>
    /// Checked with ChoiceButton1 when paging, so the show/hide answer label is reset only where
    /// that button is visible.
    /// </summary>
    public GameObject lookanswerbtn;

    public GameObject SimulationTestPanel;

    //模拟考试两个科目选择界面的设置
    public UILabel mTitle, mCount, mTimes;

    /// <summary>
    /// Subject one gives 100 questions and 45 minutes, subject four gives 50 questions and 30
    /// minutes. The subject four score is doubled when the test ends.
    /// </summary>
    public UICheckbox mSubject1, mSubject4;

    public GameObject ChoiceButton2;

    //计时
    public UILabel TestTimes;
    /// <summary>
    /// Recomputed each frame from the remaining test time, for the clock label.
    /// </summary>
    int minute, sec;

    //测试结果
    public UILabel rightanswer;

    //开始测试界面和测试中切换
    public GameObject tesing;
    /// <summary>
    /// tesing is the button set while the test runs. tested replaces it when wrong answers are
    /// reviewed after the result.
    /// </summary>
    public GameObject tested;

    //判断是否在测试中
    private bool isTesting;

    //是否收藏的文字说明
    public UILabel collect1, collect2;

    /// <summary>
    /// Label of the show/hide answer button. UpdateTopicInfo resets its text for each practice
    /// question.
    /// </summary>
    public UILabel LookAnswer;

    //存放测试分数
    private int score;

    /// <summary>
    /// Name of the practice menu button last pressed. Returning from a chapter shows Clear again
    /// unless this is "ChapterPractice", because only the collect and wrong lists can be cleared.
    /// </summary>
    string curbtnString;

    public GameObject ExplainKonwledgePanel;

    /// <summary>
    /// Parent of the chapter buttons (practice and knowledge). Gird is the parent of the knowledge
    /// detail items. Both are found by tag in Start.
    /// </summary>
    Transform TypeGird;

    Transform Gird;
    /// <summary>
    /// Return button found by name in Start. Update toggles it every frame, so it must exist in the
    /// scene.
    /// </summary>
    GameObject returnbtn;

    /// <summary>
    /// Loader with the signature of the sign and rule detail loaders. The paging handlers call it
    /// through EventTrafficSignInfo to redraw the current page with the loader that drew the first
    /// page.
    /// </summary>
    delegate void TrafficSignInfo(string curName);
    string curSignName;
    int total;
    /// <summary>
    /// total is the item count, totalPage = ceil(total / countPerPage) for list details. curPage is
    /// 1-based once loaded and 0 when nothing is loaded, and each return or reset sets it back to
    /// 0.
    /// </summary>
    int totalPage;
    int curPage;
    int countPerPage;
    /// <summary>
    /// Label inside the cloned Page navigator, showing "curPage/totalPage".
    /// </summary>
    UILabel PageInfo;
    /// <summary>
    /// ITFInfoFrame of the detail view now shown. It is created only when curPage is 0 and reused
    /// while paging.
    /// </summary>
    ITFInfoFrame mTrafficDetail;
    TrafficSignInfo EventTrafficSignInfo;

    // Use this for initialization
    void Start()
    {
        // The grids are found first because almost every handler clears or toggles them.
        // FindGameObjectWithTag returns null when no object has the tag, so .transform would throw
        // here.
        TypeGird = GameObject.FindGameObjectWithTag("TypeGird").transform;
        Gird = GameObject.FindGameObjectWithTag("Gird").transform;

        curPanelId = 1;
        testType = "ExaminationPractice";
        // The practice tab starts as the default, and ChangeCheckSprite sets the tab sprites from
        // which panels are active in the scene.
        ChangeCheckSprite();
        // The question bank is loaded before the collect and wrong lists, which the chapter lists
        // and UpdateCollectPotice read later.
        FThorySystem.LoadFromXmlFromAsset("timu/exam");
        FThorySystem.LoadCollectData("settings/thory/Collect.xml");
        FThorySystem.LoadWrongData("settings/thory/Wrong.xml");
        returnbtn = GameObject.Find("Return");
    }

    // Update is called once per frame
    void Update()
    {
        // While a test runs, the remaining time is shown as minutes:seconds. For example 125
        // seconds left gives minute 2 and sec 5, and since sec is below 10 a zero is inserted,
        // giving "2:05".
        if (isTesting)
        {
            minute = (int)(mFTest.HasTime() / 60);
            sec = (int)(mFTest.HasTime() % 60);
            if (sec >= 10)
                TestTimes.text = minute + ":" + sec;
            else
                TestTimes.text = minute + ":0" + sec;

            // The test ends only when the remaining time is exactly 0. isTesting is cleared first,
            // so this block runs once and the clock stops updating.
            if (mFTest.HasTime() == 0)
            {
                isTesting = false;
                // Subject four has 50 questions against 100 for subject one, so its score is
                // doubled here and in SelectDirection. If both boxes are checked, the subject four
                // value wins.
                if (mSubject1.isChecked)
                    score = mFTest.GetScore();
                if (mSubject4.isChecked)
                    score = mFTest.GetScore() * 2;

                string scoreInfo = score + "分";
                // NGUI color markup "[ff00f8]...[-]" colors only the level text. The result box
                // calls LookErrorOrExit when one of its buttons is pressed.
                string othermse = mFTest.GetScoreJudge(score) + "[ff00f8]" + mFTest.GetScoreLevel(score) + "[-]\n" + mFTest.GetScoreHope(score);
                ITFMessageBox.ShowExamResult(scoreInfo, othermse, "LookErrorOrExit", this.gameObject);

                Topic.SetActive(false);

                // Every question whose answer state is not 1 (wrong or never answered) is added to
                // the wrong list. AddErrorPotic saves the file once per such question.
                for (int i = 0; i < curTypeTopicCount; i++)
                {
                    if (mFTest.GetAnsState(i) != 1)
                    {
                        AddErrorPotic(i);
                    }
                }
            }
        }

        // The static quit button and the return button are switched every frame, so any change to
        // backId shows up on the next frame.
        if (backId == BackId.MainTheory)
        {
            QuitXCB.QuitBtn.SetActive(true);
            returnbtn.SetActive(false);
        }
        else
        {
            QuitXCB.QuitBtn.SetActive(false);
            returnbtn.SetActive(true);
        }
    }



    // 根据按钮返回每个界面

    void ClickReturnBackToWhere(GameObject obj)
    {
        // Goes back one level per press. Each branch removes what the level created, shows the
        // parent screen and sets backId to the parent's value. On a top-level tab nothing happens.
        if (backId == BackId.MainTheory)
            return;

        //1.1 返回科目界面
        if (backId == BackId.FirstExplainOrder1)
        {
            // From a knowledge chapter list: the chapter buttons are destroyed and the knowledge
            // menu is shown again.
            DestoryTransformChild(TypeGird);


            Clear.SetActive(false);

            ExplainKonwledgePanel.SetActive(true);

            backId = BackId.MainTheory;

            return;
        }

        //1.2 返回章节界面
        if (backId == BackId.SecondExplainOrder1)
        {
            // From a sign or rule detail page: the detail items and the Page navigator are
            // destroyed and the chapter list comes back. curPage = 0 makes the next chapter load
            // its own data.
            DestoryTransformChild(Gird);

            TypeGird.gameObject.SetActive(true);

            backId = BackId.FirstExplainOrder1;

            // "Page" is the name that ClonePageObject gives the navigator, so only that object is
            // found.
            GameObject.Destroy(GameObject.Find("Page"));

            curPage = 0;

            return;
        }

        //2.1 返回到2个类型界面
        if (backId == BackId.FirstExplainOrder2)
        {

            // Police signs and accident pictures have no chapter list, so their return goes
            // straight to the knowledge menu.
            DestoryTransformChild(Gird);

            GameObject.Destroy(GameObject.Find("Page"));

            ExplainKonwledgePanel.SetActive(true);

            backId = BackId.MainTheory;

            curPage = 0;

            return;

        }

        //3.1 返回到练习模式界面
        if (backId == BackId.FirstPraticeOrder1)
        {
            // From a practice chapter list: the chapter buttons are destroyed and the practice
            // menu is shown again.
            DestoryTransformChild(TypeGird);

            Clear.SetActive(false);

            ExaminationPraticepanel.SetActive(true);

            backId = BackId.MainTheory;

            return;

        }

        //3.2 返回到每个章节
        if (backId == BackId.SecondPraticeOrder1)
        {
            // From the question view back to the practice chapter list: the question blocks are
            // destroyed and the topic layout is reset to its default state.
            DestoryTransformChild(BlockGird);

            TypeGird.gameObject.SetActive(true);

            Topicpanel.SetActive(true);

            Answerpanel.SetActive(false);

            Topic.SetActive(false);

            // Any scrolling of the block panel is undone by putting its y back to 0 and restoring
            // the fixed clip range (center 70, -270, size 780 by 180). The same reset appears in
            // each method that clears BlockGird.
            BlockGird.parent.localPosition = new Vector3(BlockGird.parent.localPosition.x, 0, 0);
            BlockGird.parent.GetComponent<UIPanel>().clipRange = new Vector4(70, -270, 780, 180);
            backId = BackId.FirstPraticeOrder1;
            if (curbtnString != "ChapterPractice")
                Clear.SetActive(true);
            //有三种情况：从主界面、从错题进入、从收藏进入，TAG在点击各个地方所要初始化的被赋值。 
            return;
        }

        // 考试界面返回到模拟考试界面
        if (backId == BackId.FirstTestOrder1)
        {
            // During a test the user must confirm leaving. After the result, the return goes
            // straight back to the simulation start screen.
            if (isTesting)
            {
                LeaveTest();
            }
            else
            {
                BackUnTest();
            }
            return;


        }

    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so childCount and the GetChild indices
    /// stay the same during the loop and every child is destroyed.
    /// </summary>
    void DestoryTransformChild(Transform obj)
    {
        if (obj.childCount <= 0)
            return;

        for (int i = 0; i < obj.childCount; i++)
        {
            GameObject.Destroy(obj.GetChild(i).gameObject);
        }
    }
    //界面切换初始化
    void CheckChangeInitialized(GameObject obj)
    {
        // Tab handler, chosen by the clicked object's name, where any name other than the first
        // two means the knowledge tab. When a test is running, only the target tab is remembered
        // and a confirmation is shown. Otherwise the chosen panel is shown and the contents of the
        // other two are reset.
        if (obj.name == "ExaminationPractice")
        {

            if (curPanelId == 1)
            {
                return;
            }
            // curPanelId is updated before the confirmation box, so clicking the same tab again
            // while it is open does nothing.
            curPanelId = 1;
            if (isTesting)
            {
                curPanel = ExaminationPraticepanel;
                ClickElseLeaveTest();
            }
            else
            {
                ExaminationPraticepanel.SetActive(true);
                SimulationTestPanel.SetActive(false);

                ExplainKonwledgePanel.SetActive(false);
                // The two reset calls below clear the grids the other tabs filled, so no chapter
                // buttons or blocks from them remain under the new tab.
                testType = "ExaminationPractice";
                InitializedExplainkonwledgePanel();
                InitializedSimulationTestpanel();

                ChoiceButton1.SetActive(true);
                removeError.SetActive(false);
                ChoiceButton2.SetActive(false);

                ChangeCheckSprite();
            }
        }
        else if (obj.name == "SimulationTest")
        {
            if (curPanelId == 2)
            {
                return;
            }
            curPanelId = 2;
            if (isTesting)
            {
                curPanel = SimulationTestPanel;
                ClickElseLeaveTest();
            }
            else
            {
                SimulationTestPanel.SetActive(true);
                ExaminationPraticepanel.SetActive(false);

                ExplainKonwledgePanel.SetActive(false);
                testType = "SimulationTest";
                InitializedExplainkonwledgePanel();
                InitializedExaminationPraticePanel();

                ChoiceButton2.SetActive(true);
                ChoiceButton1.SetActive(false);
                removeError.SetActive(false);

                ChangeCheckSprite();
            }
        }
        else
        {
            // Any object name other than the two above selects the knowledge tab.
            if (curPanelId == 3)
            {
                return;
            }
            curPanelId = 3;
            if (isTesting)
            {
                curPanel = ExplainKonwledgePanel;
                ClickElseLeaveTest();
            }
            else
            {
                ExplainKonwledgePanel.SetActive(true);
                ExaminationPraticepanel.SetActive(false);
                SimulationTestPanel.SetActive(false);

                InitializedExaminationPraticePanel();
                InitializedSimulationTestpanel();
                ChangeCheckSprite();
            }

        }

    }
    /// <summary>
    /// Resets the practice screen: chapter buttons and question blocks are removed, the topic view
    /// returns to its hidden default with the question panel on top, and the scroll is reset.
    /// </summary>
    void InitializedExaminationPraticePanel()
    {
        DestoryTransformChild(TypeGird);

        DestoryTransformChild(BlockGird);

        TypeGird.gameObject.SetActive(true);

        Topicpanel.SetActive(true);

        Answerpanel.SetActive(false);

        Topic.SetActive(false);

        Clear.SetActive(false);

        BlockGird.parent.localPosition = new Vector3(BlockGird.parent.localPosition.x, 0, 0);
        BlockGird.parent.GetComponent<UIPanel>().clipRange = new Vector4(70, -270, 780, 180);

        backId = BackId.MainTheory;
    }
    /// <summary>
    /// Same reset as for practice, except that the chapter buttons in TypeGird are kept.
    /// </summary>
    void InitializedSimulationTestpanel()
    {
        DestoryTransformChild(BlockGird);

        TypeGird.gameObject.SetActive(true);

        Topicpanel.SetActive(true);

        Answerpanel.SetActive(false);

        Topic.SetActive(false);

        Clear.SetActive(false);

        BlockGird.parent.localPosition = new Vector3(BlockGird.parent.localPosition.x, 0, 0);
        BlockGird.parent.GetComponent<UIPanel>().clipRange = new Vector4(70, -270, 780, 180);

        backId = BackId.MainTheory;
    }

    /// <summary>
    /// Resets the knowledge screen: both grids and the Page navigator are removed, and curPage = 0
    /// so the next detail view reloads its data.
    /// </summary>
    void InitializedExplainkonwledgePanel()
    {
        DestoryTransformChild(Gird);

        DestoryTransformChild(TypeGird);

        GameObject.Destroy(GameObject.Find("Page"));

        TypeGird.gameObject.SetActive(true);

        Gird.gameObject.SetActive(true);

        curPage = 0;

        Topic.SetActive(false);

        Clear.SetActive(false);

        backId = BackId.MainTheory;
    }

    /// <summary>
    /// Shown when another tab is clicked during a test. The box calls SelectToWhich with the
    /// pressed button.
    /// </summary>
    void ClickElseLeaveTest()
    {
        string title = "考试提醒";
        string mesg = "1.点击【确定】本次考试取消，返回主界面！\n" +
                      "2.点击【取消】将关闭本窗口，继续考试！";
        //继续考试或者返回主界面
        ITFMessageBox.ShowExamMessageBox(title, mesg, "SelectToWhich", this.gameObject);


    }

    /// <summary>
    /// Only "Button1" abandons the test. Any other button just closes the box, and the test
    /// continues with the clock still running.
    /// </summary>
    void SelectToWhich(GameObject obj)
    {
        if (obj.name == "Button1")
        {
            BackToThisPanel();
            ChangeCheckSprite();
        }

        GameObject.Destroy(GameObject.Find("TestMessageBox"));
    }
    /// <summary>
    /// Ends the test, clears its blocks, restores the topic layout and opens the tab saved in
    /// curPanel. testType is reset only when that tab is practice.
    /// </summary>
    void BackToThisPanel()
    {
        isTesting = false;
        DestoryTransformChild(BlockGird);
        TypeGird.gameObject.SetActive(true);
        Topicpanel.SetActive(true);
        Answerpanel.SetActive(false);
        Topic.SetActive(false);
        BlockGird.parent.localPosition = new Vector3(BlockGird.parent.localPosition.x, 0, 0);
        BlockGird.parent.GetComponent<UIPanel>().clipRange = new Vector4(70, -270, 780, 180);

        backId = BackId.MainTheory;

        curPanel.SetActive(true);
        if (curPanel == ExaminationPraticepanel) testType = "ExaminationPractice";

    }
    /// <summary>
    /// Each tab sprite gets its "_02" name while its panel is active and "_01" otherwise. The state
    /// is read from activeSelf, so this must run after the panels are switched.
    /// </summary>
    void ChangeCheckSprite()
    {
        if (ExaminationPraticepanel.activeSelf)
        {
            pratice.spriteName = "kaotilianxi_02";
        }
        else
        {
            pratice.spriteName = "kaotilianxi_01";
        }

        if (SimulationTestPanel.activeSelf)
        {
            simulation.spriteName = "monikaoshi_02";
        }
        else
        {
            simulation.spriteName = "monikaoshi_01";
        }

        if (ExplainKonwledgePanel.activeSelf)
        {
            explain.spriteName = "zhishijiangjie_02";
        }
        else
        {
            explain.spriteName = "zhishijiangjie_01";
        }


    }

    //选择练习模式菜单
    void ChooseExaminationPracticeType(GameObject obj)
    {
        // The three menu entries share one chapter list layout, with different counts and click
        // handlers. For the collect and wrong lists, the single Clear button is pointed at the
        // matching clear-all method by changing its UIButtonMessage function name.
        if (obj.name == "ChapterPractice")
        {
            LoadPraticeChapterInfo();
        }
        else if (obj.name == "CollectTopic")
        {
            LoadCollectChapterInfo();
            Clear.SetActive(true);
            Clear.GetComponent<UIButtonMessage>().functionName = "RemoveAllCollectPotic";

        }
        else
        {
            LoadErrorChapterInfo();
            Clear.SetActive(true);
            Clear.GetComponent<UIButtonMessage>().functionName = "RemoveAllErrorPotic";
        }

        backId = BackId.FirstPraticeOrder1;
        ExaminationPraticepanel.SetActive(false);
        curbtnString = obj.name;
    }

    /// <summary>
    /// The count for each chapter 0 to 6 is the sum of its judge, single-choice and multi-choice
    /// questions. The titles come from "Train/zhangjie", and clicking a chapter calls
    /// LookChapterPraticeInfo.
    /// </summary>
    void LoadPraticeChapterInfo()
    {
        topicCount.Clear();
        for (int i = 0; i < 7; i++)
        {
            topicCount.Add(FThorySystem.GetAllJudgeByType(i).Count + FThorySystem.GetAllSingleByType(i).Count + FThorySystem.GetAllMultiByType(i).Count);
        }
        ITFInfoFrame mInfo = new ITFInfoFrame();
        mInfo.LoadXMLFile("Train/zhangjie", "order", "content");
        mInfo.ShowInfoChapter("InfoButton", TypeGird, 1, 200, 35, mInfo.lsXmlData, topicCount, "LookChapterPraticeInfo", this.gameObject);
    }

    /// <summary>
    /// Same chapter titles as practice, with counts taken from the collected questions of each
    /// chapter.
    /// </summary>
    void LoadCollectChapterInfo()
    {
        topicCount.Clear();
        for (int i = 0; i < 7; i++)
        {
            topicCount.Add(FThorySystem.GetAllByTypeInCollect(i).Count);
        }
        ITFInfoFrame mInfo = new ITFInfoFrame();
        mInfo.LoadXMLFile("Train/zhangjie", "order", "content");
        mInfo.ShowInfoChapter("InfoButton", TypeGird, 1, 200, 35, mInfo.lsXmlData, topicCount, "LookChapterCollectTopicInfo", this.gameObject);
    }

    /// <summary>
    /// The wrong-question list reads its titles from "Train/cuoti" rather than the chapter file,
    /// and its buttons call LookChapterErrorTopicinfo.
    /// </summary>
    void LoadErrorChapterInfo()
    {
        topicCount.Clear();
        for (int i = 0; i < 7; i++)
        {
            topicCount.Add(FThorySystem.GetAllByTypeInError(i).Count);
        }
        ITFInfoFrame mInfo = new ITFInfoFrame();
        mInfo.LoadXMLFile("Train/cuoti", "order", "content");
        mInfo.ShowInfoChapter("InfoButton", TypeGird, 1, 200, 35, mInfo.lsXmlData, topicCount, "LookChapterErrorTopicinfo", this.gameObject);
    }

    /// <summary>
    /// The ids are copied into lid first, so the removal loop does not read the live collect list
    /// while entries are being taken out of it. The file is saved and the chapter list redrawn with
    /// the new counts, which should all be 0.
    /// </summary>
    void RemoveAllCollectPotic()
    {
        List<string> lid = new List<string>();
        DestoryTransformChild(TypeGird);

        for (int i = 0; i < FThorySystem.system_data.fdata_listcollect.Count; i++)
        {
            lid.Add(FThorySystem.system_data.fdata_listcollect[i]);
        }

        for (int i = 0; i < lid.Count; i++)
        {
            FThorySystem.RemoveCollectSubject(lid[i]);
        }
        FThorySystem.SaveCollectData("settings/thory/Collect.xml");
        LoadCollectChapterInfo();
    }
    /// <summary>
    /// Same steps as RemoveAllCollectPotic, but for the wrong list and its file.
    /// </summary>
    void RemoveAllErrorPotic()
    {
        List<string> lid = new List<string>();
        DestoryTransformChild(TypeGird);

        for (int i = 0; i < FThorySystem.system_data.fdata_listwrong.Count; i++)
        {
            lid.Add(FThorySystem.system_data.fdata_listwrong[i]);
        }

        for (int i = 0; i < lid.Count; i++)
        {
            FThorySystem.RemoveWrongSubject(lid[i]);
        }
        FThorySystem.SaveWrongData("settings/thory/Wrong.xml");
        LoadErrorChapterInfo();
    }


    //进行题库的章节切换
    void LookChapterPraticeInfo(GameObject obj)
    {

        // The chapter index is the button name after its first 10 characters. With buttons named
        // from the "InfoButton" prefix passed to ShowInfoChapter, "InfoButton3" gives chapter 3.
        int type = int.Parse(obj.name.Substring(10));


        LoadTypeOfChapterPratice(type);

        // A chapter with no questions opens nothing, and the chapter list stays on screen.
        if (curTypeTopicCount <= 0)
            return;

        CloneTopicInfo();
        removeError.SetActive(false);
    }
    /// <summary>
    /// Opens a chapter of collected questions. Clear is hidden while the questions are shown and
    /// comes back when the user returns from them.
    /// </summary>
    void LookChapterCollectTopicInfo(GameObject obj)
    {

        int type = int.Parse(obj.name.Substring(10));


        LoadTypeOfChapterCollect(type);

        if (curTypeTopicCount <= 0)
            return;

        CloneTopicInfo();

        Clear.SetActive(false);
        removeError.SetActive(false);
    }
    /// <summary>
    /// Opens a chapter of wrong questions and shows removeError, so the current question can be
    /// taken off the wrong list.
    /// </summary>
    void LookChapterErrorTopicinfo(GameObject obj)
    {

        int type = int.Parse(obj.name.Substring(10));


        LoadTypeOfChapterError(type);

        if (curTypeTopicCount <= 0)
            return;

        CloneTopicInfo();

        Clear.SetActive(false);
        removeError.SetActive(true);
    }

    /// <summary>
    /// Replaces the chapter list with the question view and builds one clickable block per
    /// question, each calling OpenThisTopic. The blocks must exist before UpdateTopicInfo, which
    /// finds "Block" + currentIndex.
    /// </summary>
    void CloneTopicInfo()
    {
        Topic.SetActive(true);
        TypeGird.gameObject.SetActive(false);
        Topicpanel.SetActive(true);
        Answerpanel.SetActive(false);

        ChoiceButton1.SetActive(true);
        ChoiceButton2.SetActive(false);

        ITFExaminationInfo mInfo = new ITFExaminationInfo();
        mInfo.CloneTopicBlock(BlockGird, curTypeTopicCount, "OpenThisTopic", this.gameObject);

        UpdateTopicInfo();

        backId = BackId.SecondPraticeOrder1;
    }

    void OpenThisTopic(GameObject obj)
    {
        // Block names carry the index after the 5-character "Block". For example "Block12" selects
        // index 12, shown as question 13.
        mFTest.currentIndex = int.Parse(obj.name.Substring(5));
        mFSubject = mFTest.currentSubject;
        UpdateTopicInfo();
    }

    //加载某个章节下的TOPICS
    void LoadTypeOfChapterPratice(int id)
    {
        // currentIndex is reset so the view opens on the first question of the new set.
        // curTypeTopicCount limits Next and the number of blocks, so it is taken from the same
        // per-chapter judge, single and multi lists.
        mFTest.currentIndex = 0;
        mFTest.SetTestQuestionBySection(id);
        curTypeTopicCount = FThorySystem.GetAllJudgeByType(id).Count + FThorySystem.GetAllSingleByType(id).Count + FThorySystem.GetAllMultiByType(id).Count;
    }


    void LoadTypeOfChapterCollect(int id)
    {
        mFTest.currentIndex = 0;
        mFTest.SetCollectTestQuestionBySection(id);
        curTypeTopicCount = FThorySystem.GetAllByTypeInCollect(id).Count;
    }
    void LoadTypeOfChapterError(int id)
    {
        mFTest.currentIndex = 0;
        mFTest.SetWrongTestQuestionBySection(id);
        curTypeTopicCount = FThorySystem.GetAllByTypeInError(id).Count;
    }
    //对一道题进行信息的读入
    void UpdateTopicInfo()
    {
        // Fills the question view for mFTest.currentIndex: the layout (true/false buttons or four
        // options), a 1-based title such as index 0 giving number 1, the text, the media, the
        // correct answer, the explanation, the user's answer and the collect state.
        mFSubject = mFTest.currentSubject;
        if (testType == "ExaminationPractice")
        {
            LookAnswer.text = "查看答案";
        }
        Topicpanel.SetActive(true);
        Answerpanel.SetActive(false);
        if (mFSubject is FDJudge)
        {
            Choice.SetActive(false);
            Judge.SetActive(true);
            title.text = "判断题" + (mFTest.currentIndex + 1);


        }
        else if (mFSubject is FDSingleSelect)
        {
            Choice.SetActive(true);
            Judge.SetActive(false);
            title.text = "单选题" + (mFTest.currentIndex + 1);

            FDSingleSelect mfs = (FDSingleSelect)mFSubject;

            choicea.GetComponent<UILabel>().text = "A:" + mfs.optionA;
            choiceb.GetComponent<UILabel>().text = "B:" + mfs.optionB;
            choicec.GetComponent<UILabel>().text = "C:" + mfs.optionC;
            choiced.GetComponent<UILabel>().text = "D:" + mfs.optionD;
        }
        else if (mFSubject is FDMultiSelect)
        {
            Choice.SetActive(true);
            Judge.SetActive(false);
            title.text = "多选题" + (mFTest.currentIndex + 1);

            FDMultiSelect mfs = (FDMultiSelect)mFSubject;

            choicea.GetComponent<UILabel>().text = "A:" + mfs.optionA;
            choiceb.GetComponent<UILabel>().text = "B:" + mfs.optionB;
            choicec.GetComponent<UILabel>().text = "C:" + mfs.optionC;
            choiced.GetComponent<UILabel>().text = "D:" + mfs.optionD;
        }
        content.text = mFSubject.title;

        // A question with neither a picture nor a video hides the media texture.
        if (mFSubject.url_pic != string.Empty || mFSubject.url_video != string.Empty)
        {
            url.transform.gameObject.SetActive(true);

            string nametype = string.Empty;
            if (mFSubject.url_pic != string.Empty)
            {

                // The stored picture name loses its first 4 and last 4 characters before being
                // used as a Resources path under "timu/exam/pic/". For example a 12-character
                // value keeps characters 4 to 7.
                nametype = "pic/" + mFSubject.url_pic.Substring(4, mFSubject.url_pic.Length - 8);

                Texture txtu = Resources.Load("timu/exam/" + nametype) as Texture;
                url.transform.localScale = new Vector3(240, 180, 0);
                url.mainTexture = txtu;
            }
            if (mFSubject.url_video != string.Empty)
            {

                // The video name loses its first 6 and last 4 characters. When both fields are
                // set, the video runs second and replaces the picture.
                nametype = "video/" + mFSubject.url_video.Substring(6, mFSubject.url_video.Length - 10);

                MovieTexture video = Resources.Load("timu/exam/" + nametype) as MovieTexture;
                url.transform.localScale = new Vector3(240, 180, 0);
                url.mainTexture = video;
                // Stop followed by Play restarts the clip from its start each time the question is
                // shown, and it then loops.
                video.Stop();
                video.Play();
                video.loop = true;
            }

        }
        else
        {
            url.transform.gameObject.SetActive(false);
        }

        //对试卷的快找的点击赋值选中状态
        GameObject.Find("Block" + mFTest.currentIndex).GetComponent<UICheckbox>().Set(true);

        // "正确" and "错误" are the true/false answers and are shown as √ and X. Any other answer,
        // such as a choice letter, is shown as stored. The same text goes to both answer labels.
        if (mFSubject.answer == "正确")
            answer.text = rightanswer.text = "√";
        else if (mFSubject.answer == "错误")
            answer.text = rightanswer.text = "X";
        else
            answer.text = rightanswer.text = mFSubject.answer;

        // The user's recorded answer uses the same √/X mapping as the correct answer.
        msg.text = mFSubject.explain;

        if (mFTest.GetAnswer(mFTest.currentIndex) == "正确")
            youanswer.text = "√";
        else if (mFTest.GetAnswer(mFTest.currentIndex) == "错误")
            youanswer.text = "X";
        else
            youanswer.text = mFTest.GetAnswer(mFTest.currentIndex);

        UpdateCollectPotice();
    }

    //上下翻题,修改备注，防止翻页翻倒下一个题库中的问题
    void ChangeCurTopicId(GameObject obj)
    {
        // Next moves only while the index is below count - 1. For example with 100 questions,
        // index 99 stays put. Pre is passed to mFTest.Pre without a bound check here.
        if (obj.name == "Next" && mFTest.currentIndex < curTypeTopicCount - 1)
        {
            mFTest.Next();
            UpdateTopicInfo();
        }
        if (obj.name == "Pre")
        {
            mFTest.Pre();
            UpdateTopicInfo();
        }
        if (ChoiceButton1.activeSelf && lookanswerbtn.activeSelf)
            LookAnswer.GetComponentInChildren<UILabel>().text = "显示答案";
    }

    //收藏问题或者查看答案
    void CollectOrLookAnswer(GameObject obj)
    {
        // Collect1 and Collect2 act on the text that UpdateCollectPotice wrote: "收藏此题" adds the
        // current question and "取消收藏" removes it. Any other sender toggles between the question
        // and answer panels and relabels itself.
        if (obj.name == "Collect1" || obj.name == "Collect2")
        {
            if (collect1.text == "收藏此题" || collect2.text == "收藏此题")
            {
                AddCollectPotic();
            }
            else if (collect1.text == "取消收藏" || collect2.text == "取消收藏")
            {
                RemoveCollectPotic();
            }
        }
        else
        {
            if (Answerpanel.activeSelf == true)
            {
                Answerpanel.SetActive(false);
                Topicpanel.SetActive(true);
                obj.GetComponentInChildren<UILabel>().text = "显示答案";
            }
            else
            {
                Answerpanel.SetActive(true);
                Topicpanel.SetActive(false);
                obj.GetComponentInChildren<UILabel>().text = "隐藏答案";
            }
        }
    }

    /// <summary>
    /// Removes the current question from the wrong list and saves it. The open block view is not
    /// rebuilt.
    /// </summary>
    void RemoveTheError()
    {
        FThorySystem.RemoveWrongSubject(mFSubject.ID);
        FThorySystem.SaveWrongData("settings/thory/Wrong.xml");

    }

    //测试和考试界面
    void DoTheQuestion(GameObject obj)
    {
        // Answers only while the question panel is showing, so clicks while the answer is shown
        // are ignored. The current block's label shows "number\nanswer", and its scale grows when
        // only the number is left.
        UILabel tlabel = null;
        if (Topicpanel.activeSelf)
        {
            tlabel = GameObject.Find("Block" + mFTest.currentIndex).GetComponentInChildren<UILabel>();
            //多个选择选择的方法
            if (mFSubject is FDMultiSelect)
            {
                // For multi-choice, multianser starts from the recorded answer, so each option
                // click adds or removes one letter across visits.
                string oldText = tlabel.text;
                multianser = mFTest.GetAnswer(mFTest.currentIndex);
                strid = (mFTest.currentIndex + 1) + "\n";
                // A label with no letters and no line break holds only the number. For example,
                // the first pick on question 3 has label "3", so strid is "3\n", and picking A
                // makes "3\nA".
                if (!oldText.Contains("A") && !oldText.Contains("B") && !oldText.Contains("C") && !oldText.Contains("D") && !oldText.Contains("\n"))
                {
                    strid = oldText + "\n";
                    tlabel.transform.localScale = new Vector3(22, 24, 0);
                }
                else
                {
                    tlabel.transform.localScale = new Vector3(12, 14, 0);
                }
                if (obj.name == "oa")
                {

                    tlabel.text = strid + MutiSelectAnsSort(ChangeMultiAnswer("A"));

                }
                else if (obj.name == "ob")
                {
                    tlabel.text = strid + MutiSelectAnsSort(ChangeMultiAnswer("B"));

                }
                else if (obj.name == "oc")
                {
                    tlabel.text = strid + MutiSelectAnsSort(ChangeMultiAnswer("C"));
                }
                else if (obj.name == "od")
                {
                    tlabel.text = strid + MutiSelectAnsSort(ChangeMultiAnswer("D"));
                }

                // The recorded answer is the label text after the number prefix. For example
                // "3\nAC" stores "AC".
                mFTest.AnswerQuestion(mFTest.currentIndex, tlabel.text.Substring(strid.Length));

                string newText = tlabel.text;
                // The scale is set from the letters: with no letters the number is shown large,
                // with any letter the second check wins and it is shown small. For example "3\nA"
                // lacks B, so it is first set large, then set small because it contains A.
                if (!newText.Contains("A") || !newText.Contains("B") || !newText.Contains("C") || !newText.Contains("D"))
                {
                    tlabel.transform.localScale = new Vector3(22, 24, 0);
                }
                if (newText.Contains("A") || newText.Contains("B") || newText.Contains("C") || newText.Contains("D"))
                {
                    tlabel.transform.localScale = new Vector3(12, 14, 0);
                }
            }
            else
            {
                // Judge and single-choice answers always show two lines, so the small scale is
                // used.
                tlabel.transform.localScale = new Vector3(12, 14, 0);
                if (obj.name == "yes")
                {
                    // The number comes from the parent block name, "BlockN", plus one, so it
                    // matches the block rather than the index on screen.
                    tlabel.text = (int.Parse(tlabel.transform.parent.name.Substring(5)) + 1) + "\n√";
                    mFTest.AnswerQuestion(mFTest.currentIndex, "正确");
                }
                else if (obj.name == "no")
                {
                    tlabel.text = (int.Parse(tlabel.transform.parent.name.Substring(5)) + 1) + "\nX";
                    mFTest.AnswerQuestion(mFTest.currentIndex, "错误");
                }
                //单项选择
                if (obj.name == "oa")
                {
                    tlabel.text = (int.Parse(tlabel.transform.parent.name.Substring(5)) + 1) + "\nA";
                    mFTest.AnswerQuestion(mFTest.currentIndex, "A");
                }
                else if (obj.name == "ob")
                {
                    tlabel.text = (int.Parse(tlabel.transform.parent.name.Substring(5)) + 1) + "\nB";
                    mFTest.AnswerQuestion(mFTest.currentIndex, "B");
                }
                else if (obj.name == "oc")
                {
                    tlabel.text = (int.Parse(tlabel.transform.parent.name.Substring(5)) + 1) + "\nC";
                    mFTest.AnswerQuestion(mFTest.currentIndex, "C");
                }
                else if (obj.name == "od")
                {
                    tlabel.text = (int.Parse(tlabel.transform.parent.name.Substring(5)) + 1) + "\nD";
                    mFTest.AnswerQuestion(mFTest.currentIndex, "D");
                }
                // State 1 marks the block "A_02". In simulation any answer moves to the next
                // question. In practice a wrong answer marks the block "A_03" and is added to the
                // wrong list at once.
                if (mFTest.GetAnsState(mFTest.currentIndex) == 1)
                {
                    GameObject.Find("Block" + mFTest.currentIndex).transform.FindChild("Background").GetComponent<UISprite>().spriteName = "A_02";
                    if (testType == "SimulationTest")
                    {
                        mFTest.Next();
                        UpdateTopicInfo();
                    }

                }
                else
                {
                    if (testType == "SimulationTest")
                    {
                        mFTest.Next();
                        UpdateTopicInfo();
                    }
                    else
                    {
                        GameObject.Find("Block" + mFTest.currentIndex).transform.FindChild("Background").GetComponent<UISprite>().spriteName = "A_03";
                        AddErrorPotic(mFTest.currentIndex);
                    }
                }
                // In practice the answer panel is opened right after each answer, and the button
                // label is changed to match.
                if (testType != "SimulationTest")
                {
                    GameObject.Find("LookAnswer").GetComponentInChildren<UILabel>().text = "隐藏答案";
                    Answerpanel.SetActive(true);
                    Topicpanel.SetActive(false);
                }
            }

            if (mFTest.GetAnswer(mFTest.currentIndex) == "正确")
                youanswer.text = "√";
            else if (mFTest.GetAnswer(mFTest.currentIndex) == "错误")
                youanswer.text = "X";
            else
                youanswer.text = mFTest.GetAnswer(mFTest.currentIndex);
        }
    }

    //多选题答案辅助string
    string multianser = string.Empty;
    /// <summary>
    /// Number prefix of the block label, recomputed on each multi-choice click in DoTheQuestion.
    /// multianser above holds the letters chosen for the current question.
    /// </summary>
    string strid = string.Empty;
    /// <summary>
    /// Toggles one letter in multianser. For example "ACB" with "C" becomes "AB", and "AB" with "D"
    /// becomes "ABD".
    /// </summary>
    string ChangeMultiAnswer(string s)
    {
        if (!multianser.Contains(s))
            multianser += s;
        else if (multianser.Contains(s))
            multianser = multianser.Replace(s, string.Empty);
        return multianser;
    }
    /// <summary>
    /// Puts the letters in A, B, C, D order and drops any other character and any repeat. For
    /// example "CBA" gives "ABC", "DxA" gives "AD", and null or empty gives an empty string.
    /// </summary>
    string MutiSelectAnsSort(string strAns)
    {
        if (string.IsNullOrEmpty(strAns) || strAns == null)
            return string.Empty;
        string[] ansArr = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
        for (int i = 0; i < strAns.Length; i++)
        {
            string letter = strAns.Substring(i, 1);
            switch (letter)
            {
                case "A":
                    ansArr[0] = letter;
                    break;
                case "B":
                    ansArr[1] = letter;
                    break;
                case "C":
                    ansArr[2] = letter;
                    break;
                case "D":
                    ansArr[3] = letter;
                    break;
                default:
                    break;
            }
        }
        return ansArr[0] + ansArr[1] + ansArr[2] + ansArr[3];
    }

    //每个题目更新收藏和未收藏
    void UpdateCollectPotice()
    {
        // The labels start as not collected and change to collected only if the current question's
        // ID is in the collect list. The loop stops at the first match.
        collecttag.SetActive(false);
        collect1.text = "收藏此题";
        collect2.text = "收藏此题";
        for (int i = 0; i < FThorySystem.system_data.fdata_listcollect.Count; i++)
        {
            if (mFSubject.ID == FThorySystem.system_data.fdata_listcollect[i])
            {
                collecttag.SetActive(true);
                collect1.text = "取消收藏";
                collect2.text = "取消收藏";
                break;
            }
            else if (mFSubject.ID != FThorySystem.system_data.fdata_listcollect[i])
            {
                collecttag.SetActive(false);
                collect1.text = "收藏此题";
                collect2.text = "收藏此题";
            }
        }
    }


    /// <summary>
    /// id is an index into mFTest's current question list, not a question ID. The wrong file is
    /// saved on every call.
    /// </summary>
    void AddErrorPotic(int id)
    {
        FThorySystem.AddWrongSubject(mFTest.fdata_subject[id].ID);
        FThorySystem.SaveWrongData("settings/thory/Wrong.xml");

    }

    /// <summary>
    /// Removes every question in mFTest.fdata_wrong from the wrong list, then saves once.
    /// </summary>
    void RemoveErrorPotic()
    {
        for (int i = 0; i < mFTest.fdata_wrong.Count; i++)
        {
            FThorySystem.RemoveWrongSubject(mFTest.fdata_wrong[i].ID);
        }
        FThorySystem.SaveWrongData("settings/thory/Wrong.xml");
    }

    /// <summary>
    /// Saves and then refreshes the labels, so the next collect click sees the new state.
    /// </summary>
    void AddCollectPotic()
    {
        FThorySystem.AddCollectSubject(mFSubject.ID);
        FThorySystem.SaveCollectData("settings/thory/Collect.xml");
        UpdateCollectPotice();
    }

    void RemoveCollectPotic()
    {
        FThorySystem.RemoveCollectSubject(mFSubject.ID);
        FThorySystem.SaveCollectData("settings/thory/Collect.xml");
        UpdateCollectPotice();
    }



    //模拟考试两个科目选择界面改变
    void ChangeTestInfoTitle()
    {
        // Called when the subject checkbox changes. Any state where subject one is not checked
        // shows the subject four details.
        if (mSubject1.isChecked)
        {
            mTitle.text = "科目一";
            mCount.text = "100题";
            mTimes.text = "45分钟";
        }
        else
        {
            mTitle.text = "科目四";
            mCount.text = "50题";
            mTimes.text = "30分钟";
        }
    }

    //模拟考试的界面初始化
    void StartSimulationTest()
    {
        // isTesting is set first, so Update starts the clock on the next frame. The bank is
        // reloaded and a fresh question set is drawn each time a test starts.
        isTesting = true;
        SimulationTestPanel.SetActive(false);
        Topic.SetActive(true);
        TypeGird.gameObject.SetActive(false);
        Topicpanel.SetActive(true);
        Answerpanel.SetActive(false);
        tesing.SetActive(true);
        tested.SetActive(false);
        FThorySystem.LoadFromXmlFromAsset("timu/exam");
        mFTest.currentIndex = 0;
        ITFExaminationInfo mInfo = new ITFExaminationInfo();
        if (mSubject1.isChecked)
        {
            // 50 + 40 + 10 = 100 questions for subject one, matching curTypeTopicCount and the 100
            // blocks. The clock starts at 45 × 60 = 2700 seconds.
            mFTest.SetQuestion(50, 40, 10, false);

            curTypeTopicCount = 100;
            mInfo.CloneTopicBlock(BlockGird, curTypeTopicCount, "OpenThisTopic", this.gameObject);

            mFTest.Begin(45 * 60);
        }
        // 35 + 15 + 0 = 50 questions and 30 × 60 = 1800 seconds. This is a separate if, so with
        // both boxes checked this set replaces the first.
        if (mSubject4.isChecked)
        {
            mFTest.SetQuestion(35, 15, 0, false);

            curTypeTopicCount = 50;
            mInfo.CloneTopicBlock(BlockGird, curTypeTopicCount, "OpenThisTopic", this.gameObject);

            mFTest.Begin(30 * 60);
        }

        // The first question is shown after its block exists, because UpdateTopicInfo selects
        // block 0.
        UpdateTopicInfo();

        backId = BackId.FirstTestOrder1;
    }

    //交卷按钮，是否提交确认
    void HandTest()
    {
        // Confirmation before handing in. The box calls SelectDirection.
        string title = "交卷确认提醒";
        string mesg = "1.点击【确定】将提交试卷，考试结束！\n" +
                      "2.点击【取消】将关闭本窗口，继续考试！";
        ITFMessageBox.ShowExamMessageBox(title, mesg, "SelectDirection", this.gameObject);

    }
    //提交情况下或者退出的两种情况,返回考试结果
    void SelectDirection(GameObject obj)
    {
        // Handing in scores the test the same way as running out of time in Update: stop the
        // clock, show the result, hide the questions and add every question not in state 1 to the
        // wrong list. Cancel only closes the box.
        if (obj.name == "Button1")
        {
            isTesting = false;
            if (mSubject1.isChecked)
                score = mFTest.GetScore();
            else if (mSubject4.isChecked)
                score = mFTest.GetScore() * 2;

            string scoreInfo = score + "分";
            string othermse = mFTest.GetScoreJudge(score) + "[ff00f8]" + mFTest.GetScoreLevel(score) + "[-]\n" + mFTest.GetScoreHope(score);
            ITFMessageBox.ShowExamResult(scoreInfo, othermse, "LookErrorOrExit", this.gameObject);

            Topic.SetActive(false);

            for (int i = 0; i < curTypeTopicCount; i++)
            {
                if (mFTest.GetAnsState(i) != 1)
                {
                    AddErrorPotic(i);
                }
            }
        }
        else
        {

        }
        GameObject.Destroy(GameObject.Find("TestMessageBox"));
    }

    /// <summary>
    /// Confirmation for the return button during a test. The box calls SelectLeave.
    /// </summary>
    void LeaveTest()
    {
        string title = "考试提醒";
        string mag = "1.点击【确定】本次考试取消，返回主界面！\n" +
                      "2.点击【取消】将关闭本窗口，继续考试！";
        ITFMessageBox.ShowExamMessageBox(title, mag, "SelectLeave", this.gameObject);
    }
    /// <summary>
    /// Confirming drops the test without a score and goes back to the simulation start screen. Any
    /// other button keeps the test running.
    /// </summary>
    void SelectLeave(GameObject obj)
    {
        if (obj.name == "Button1")
        {
            BackUnTest();
        }
        GameObject.Destroy(GameObject.Find("TestMessageBox"));
    }

    /// <summary>
    /// "Button1" on the result box opens the review, with colored blocks and the reviewed button
    /// set. Any other button returns to the simulation start screen. In both cases the result panel
    /// is destroyed by name.
    /// </summary>
    void LookErrorOrExit(GameObject obj)
    {
        if (obj.name == "Button1")
        {
            Topic.SetActive(true);
            ShowTheWrongTitle();
            tesing.SetActive(false);
            tested.SetActive(true);
        }
        else
        {
            BackUnTest();
        }
        GameObject.Destroy(GameObject.Find("ResulPanel"));
    }

    /// <summary>
    /// Ends the test and returns to the simulation start screen: the blocks are cleared, the topic
    /// view is reset and hidden, and backId goes back to MainTheory.
    /// </summary>
    void BackUnTest()
    {
        isTesting = false;
        DestoryTransformChild(BlockGird);
        TypeGird.gameObject.SetActive(true);
        Topicpanel.SetActive(true);
        Answerpanel.SetActive(false);
        Topic.SetActive(false);
        BlockGird.parent.localPosition = new Vector3(BlockGird.parent.localPosition.x, 0, 0);
        BlockGird.parent.GetComponent<UIPanel>().clipRange = new Vector4(70, -270, 780, 180);

        SimulationTestPanel.SetActive(true);


        backId = BackId.MainTheory;
    }

    /// <summary>
    /// Colors each block "A_03" when its answer state is not 1 and "A_02" otherwise. It then
    /// returns to question 1 for review. isTesting is already false here, so the clock stays
    /// stopped.
    /// </summary>
    void ShowTheWrongTitle()
    {
        for (int i = 0; i < curTypeTopicCount; i++)
        {
            BlockGird.transform.Find("Block" + 0).GetComponent<UICheckbox>().Set(true);
            mFTest.currentIndex = i;

            if (mFTest.GetAnsState(i) != 1)
            {
                BlockGird.transform.Find("Block" + i).GetComponentInChildren<UISprite>().spriteName = "A_03";
            }
            else
            {
                BlockGird.transform.Find("Block" + i).GetComponentInChildren<UISprite>().spriteName = "A_02";
            }
        }

        mFTest.currentIndex = 0;
        UpdateTopicInfo();
    }

    // 知识讲解模块


    void LoadExplainChapterInfo(string pathName, string fuction)
    {
        // Builds a knowledge chapter list from "Train/" + pathName, with each button calling the
        // method named by fuction. Unlike practice, no counts are passed.
        ITFInfoFrame mInfo = new ITFInfoFrame();
        mInfo.LoadXMLFile("Train/" + pathName, "order", "content");
        mInfo.ShowInfoChapter("InfoButton", TypeGird, 1, 200, 35, mInfo.lsXmlData, fuction, this.gameObject);
    }


    /// <summary>
    /// Traffic signs and rules open a chapter list first (FirstExplainOrder1). Police signs and
    /// accident pictures go straight to paged details (FirstExplainOrder2), and any name not
    /// matched opens the rules.
    /// </summary>
    void ChooseExplainKonwledgeType(GameObject obj)
    {
        if (obj.name == "TrafficFlags")
        {
            LoadExplainChapterInfo("biaozhi", "LookTrafficFlagsInfo");
            backId = BackId.FirstExplainOrder1;

            ExplainKonwledgePanel.SetActive(false);
        }
        else if (obj.name == "PoliceSigns")
        {
            LoadPoliceSignDetailInfo();
            backId = BackId.FirstExplainOrder2;

            ExplainKonwledgePanel.SetActive(false);
        }
        else if (obj.name == "AccidentGraphic")
        {
            LoadAccidentGraphicDetailInfo();
            backId = BackId.FirstExplainOrder2;

            ExplainKonwledgePanel.SetActive(false);
        }
        else
        {
            LoadExplainChapterInfo("fagui", "LookTrafficRuleInfo");
            backId = BackId.FirstExplainOrder1;

            ExplainKonwledgePanel.SetActive(false);
        }
    }

    /// <summary>
    /// Clones the page navigator under the "Stage"-tagged object and names it "Page", so the return
    /// and reset code can find and destroy it. Every button in it is pointed at this object and
    /// fuctionName. The local curPage hides the field, so the label reads this.curPage.
    /// </summary>
    void ClonePageObject(string fuctionName)
    {
        GameObject objPage = Resources.Load("Prefabs/UI/Page") as GameObject;
        GameObject curPage = GameObject.Instantiate(objPage) as GameObject;
        curPage.name = "Page";
        curPage.transform.parent = GameObject.FindGameObjectWithTag("Stage").transform;
        curPage.transform.localScale = Vector3.one;
        curPage.transform.localPosition = Vector3.one;
        UIButtonMessage[] arruibtn = curPage.GetComponentsInChildren<UIButtonMessage>();
        foreach (UIButtonMessage obj in arruibtn)
        {
            obj.functionName = fuctionName;
            obj.target = this.gameObject;
        }
        PageInfo = curPage.transform.FindChild("PageInfo").GetComponent<UILabel>();
        PageInfo.text = this.curPage + "/" + totalPage;

    }




    //查看交通标示的详细信息
    void LookTrafficFlagsInfo(GameObject obj)
    {
        // Chapter indices 0 to 6 use the nine-per-page layout, 7 and 8 the two-per-page layout,
        // and 9 and 10 one per page. Any other index loads nothing, but the chapter list is still
        // hidden.
        int id = int.Parse(obj.name.Substring(10));
        switch (id)
        {
            case 0:
                curSignName = "jinggao";
                LoadTrafficFlagsDetailInfoType1(curSignName);
                break;
            case 1:
                curSignName = "jinling";
                LoadTrafficFlagsDetailInfoType1(curSignName);
                break;
            case 2:
                curSignName = "zhishi";
                LoadTrafficFlagsDetailInfoType1(curSignName);
                break;
            case 3:
                curSignName = "zhilu";
                LoadTrafficFlagsDetailInfoType1(curSignName);
                break;
            case 4:
                curSignName = "lvyou";
                LoadTrafficFlagsDetailInfoType1(curSignName);
                break;
            case 5:
                curSignName = "daoluanquan";
                LoadTrafficFlagsDetailInfoType1(curSignName);
                break;
            case 6:
                curSignName = "fuzhu";
                LoadTrafficFlagsDetailInfoType1(curSignName);
                break;
            case 7:
                curSignName = "jinzhibiaoxian";
                LoadTrafficFlagsDetailInfoType2(curSignName);//两张图
                break;
            case 8:
                curSignName = "zhishibiaoxian";
                LoadTrafficFlagsDetailInfoType2(curSignName);//两张图
                break;
            case 9:
                curSignName = "jinggaobiaoxian";
                LoadTrafficFlagsDetailInfoType3(curSignName);//文字加一张图
                break;
            case 10:
                curSignName = "daoluanquanshigongshezhi";
                LoadTrafficFlagsDetailInfoType3(curSignName);//文字加一张图
                break;
        }

        backId = BackId.SecondExplainOrder1;
        TypeGird.gameObject.SetActive(false);
    }

    /// <summary>
    /// Data is loaded and the navigator is cloned only when curPage is 0. Later calls only redraw
    /// the current page. For example 20 items at 9 per page give totalPage = ceil(20 / 9) = 3. The
    /// method stores itself as the paging loader.
    /// </summary>
    void LoadTrafficFlagsDetailInfoType1(string pathName)
    {
        countPerPage = 9;
        if (curPage == 0)
        {
            mTrafficDetail = new ITFInfoFrame();
            mTrafficDetail.LoadXMLFile("traffic/" + pathName, "order", "text");
            total = mTrafficDetail.lsXmlData.Count;
            totalPage = Mathf.CeilToInt((float)total / (float)countPerPage);
            curPage = 1;
            ClonePageObject("ChangeTrafficFlagsPage");
        }
        mTrafficDetail.ShowInfoDetail("traffic/" + pathName + "/", Gird, Vector3.zero, countPerPage, 3, 270, 185, 140, 120, mTrafficDetail.lsXmlData, curPage);
        EventTrafficSignInfo = LoadTrafficFlagsDetailInfoType1;
    }
    /// <summary>
    /// Two items per page. For example 5 items give ceil(5 / 2) = 3 pages.
    /// </summary>
    void LoadTrafficFlagsDetailInfoType2(string pathName)
    {
        countPerPage = 2;
        if (curPage == 0)
        {
            mTrafficDetail = new ITFInfoFrame();
            mTrafficDetail.LoadXMLFile("traffic/" + pathName, "order", "text");
            total = mTrafficDetail.lsXmlData.Count;
            totalPage = Mathf.CeilToInt((float)total / (float)countPerPage);
            curPage = 1;
            ClonePageObject("ChangeTrafficFlagsPage");
        }
        mTrafficDetail.ShowInfoDetail("traffic/" + pathName + "/", Gird, new Vector3(260, -50, 0), countPerPage, 1, 512, 230, 512, 128, mTrafficDetail.lsXmlData, curPage);
        EventTrafficSignInfo = LoadTrafficFlagsDetailInfoType2;
    }
    /// <summary>
    /// One item per page, so totalPage equals the item count.
    /// </summary>
    void LoadTrafficFlagsDetailInfoType3(string pathName)
    {
        countPerPage = 1;
        if (curPage == 0)
        {
            mTrafficDetail = new ITFInfoFrame();
            mTrafficDetail.LoadXMLFile("traffic/" + pathName, "order", "text");
            total = mTrafficDetail.lsXmlData.Count;
            totalPage = Mathf.CeilToInt((float)total / (float)countPerPage);
            curPage = 1;
            ClonePageObject("ChangeTrafficFlagsPage");
        }
        mTrafficDetail.ShowInfoDetail("traffic/" + pathName + "/", Gird, new Vector3(260, -180, 0), countPerPage, 1, 512, 000, 512, 400, mTrafficDetail.lsXmlData, curPage);
        EventTrafficSignInfo = LoadTrafficFlagsDetailInfoType3;
    }

    /// <summary>
    /// Pre moves back while curPage &gt; 1, and Next moves forward while curPage &lt;= totalPage -
    /// 1. With 3 pages, Next from page 3 does nothing. Gird is cleared before the stored loader
    /// draws the new page, and the label is updated on every click.
    /// </summary>
    void ChangeTrafficFlagsPage(GameObject obj)
    {
        if (obj.name == "Pre")
        {
            if (curPage > 1)
            {
                curPage--;
                DestoryTransformChild(Gird);
                EventTrafficSignInfo(curSignName);
            }
        }
        else if (obj.name == "Next")
        {
            if (curPage <= totalPage - 1)
            {
                curPage++;
                DestoryTransformChild(Gird);
                EventTrafficSignInfo(curSignName);
            }

        }
        PageInfo.text = curPage + "/" + totalPage;
    }
    /// <summary>
    /// Reads three text fields per entry and counts lsLabelText rather than lsXmlData. Paging calls
    /// this method directly instead of through EventTrafficSignInfo.
    /// </summary>
    void LoadPoliceSignDetailInfo()//手势信号
    {
        countPerPage = 1;
        if (curPage == 0)
        {
            mTrafficDetail = new ITFInfoFrame();
            mTrafficDetail.LoadXMLFile("handgestures/handgestures", "order", "title", "text1", "text2");
            total = mTrafficDetail.lsLabelText.Count;
            totalPage = Mathf.CeilToInt((float)total / (float)countPerPage);
            curPage = 1;
            ClonePageObject("ChangePoliceSignsPage");
        }
        mTrafficDetail.ShowInfoDetail("handgestures/", Gird, new Vector3(260, -100, 0), countPerPage, 1, 512, 000, 256, 256, mTrafficDetail.lsLabelText, curPage);
    }

    /// <summary>
    /// Same bounds as ChangeTrafficFlagsPage, but the gesture loader is called directly.
    /// </summary>
    void ChangePoliceSignsPage(GameObject obj)
    {
        if (obj.name == "Pre")
        {
            if (curPage > 1)
            {
                curPage--;
                DestoryTransformChild(Gird);
                LoadPoliceSignDetailInfo();
            }
        }
        else if (obj.name == "Next")
        {
            if (curPage <= totalPage - 1)
            {
                curPage++;
                DestoryTransformChild(Gird);
                LoadPoliceSignDetailInfo();
            }

        }
        PageInfo.text = curPage + "/" + totalPage;
    }

    /// <summary>
    /// One accident picture per page, loaded from "accident/accident" when curPage is 0.
    /// </summary>
    void LoadAccidentGraphicDetailInfo()//事故图示
    {
        countPerPage = 1;
        if (curPage == 0)
        {
            mTrafficDetail = new ITFInfoFrame();
            mTrafficDetail.LoadXMLFile("accident/accident", "order", "text");
            total = mTrafficDetail.lsXmlData.Count;
            totalPage = Mathf.CeilToInt((float)total / (float)countPerPage);
            curPage = 1;
            ClonePageObject("ChangeAccidentGraphicPage");
        }
        mTrafficDetail.ShowInfoDetail("accident/", Gird, new Vector3(260, -160, 0), countPerPage, 1, 512, 000, 512, 256, mTrafficDetail.lsXmlData, curPage);
    }

    /// <summary>
    /// Same bounds and redraw as the gesture paging, using the accident loader.
    /// </summary>
    void ChangeAccidentGraphicPage(GameObject obj)
    {
        if (obj.name == "Pre")
        {
            if (curPage > 1)
            {
                curPage--;
                DestoryTransformChild(Gird);
                LoadAccidentGraphicDetailInfo();
            }
        }
        else if (obj.name == "Next")
        {
            if (curPage <= totalPage - 1)
            {
                curPage++;
                DestoryTransformChild(Gird);
                LoadAccidentGraphicDetailInfo();
            }

        }
        PageInfo.text = curPage + "/" + totalPage;
    }

    //查看交通法规的详细信息
    void LookTrafficRuleInfo(GameObject obj)
    {
        // Chapter indices 0 to 4 open rule sets "1" to "5". Any other index loads nothing, but the
        // chapter list is still hidden.
        int id = int.Parse(obj.name.Substring(10));

        switch (id)
        {
            case 0:
                LoadTrafficRuleDetailInfo("1");
                break;
            case 1:
                LoadTrafficRuleDetailInfo("2");
                break;
            case 2:
                LoadTrafficRuleDetailInfo("3");
                break;
            case 3:
                LoadTrafficRuleDetailInfo("4");
                break;
            case 4:
                LoadTrafficRuleDetailInfo("5");
                break;

        }

        backId = BackId.SecondExplainOrder1;
        TypeGird.gameObject.SetActive(false);

    }

    //刷新交通法规详情列表
    void LoadTrafficRuleDetailInfo(string pathName)
    {
        // Each entry of lsRule is one page, so totalPage is the entry count. total holds the
        // length of the first entry's text, kept with curString. pathName is used only on the
        // first load, when curPage is 0.
        if (curPage == 0)
        {
            mTrafficDetail = new ITFInfoFrame();
            mTrafficDetail.GetRuleText(pathName);
            curString = mTrafficDetail.lsRule[0];
            total = curString.Length;
            totalPage = mTrafficDetail.lsRule.Count;
            curPage = 1;
            ClonePageObject("ChangeTrafficRulePage");
        }
        mTrafficDetail.ShowInfoRuleTextDetail(Gird, mTrafficDetail.lsRule, curPage);
        EventTrafficSignInfo = LoadTrafficRuleDetailInfo;
    }

    /// <summary>
    /// Text of the first rule page, set when a rule set is loaded.
    /// </summary>
    string curString = string.Empty;
    /// <summary>
    /// Same bounds as the other pagers. curPage is already 1 or more when the loader runs from
    /// here, so the name passed is not used and the rule set loaded first is kept.
    /// </summary>
    void ChangeTrafficRulePage(GameObject obj)
    {
        if (obj.name == "Pre")
        {
            if (curPage > 1)
            {
                curPage--;
                DestoryTransformChild(Gird);
                EventTrafficSignInfo(curSignName);
            }
        }
        else if (obj.name == "Next")
        {
            if (curPage <= totalPage - 1)
            {
                curPage++;
                DestoryTransformChild(Gird);
                EventTrafficSignInfo(curSignName);
            }

        }
        PageInfo.text = curPage + "/" + totalPage;
    }

}
