/*
 * Unit tests for the FThory question bank, its browsers and its papers, all run against the static
 * FThorySystem.system_data. Most tests first call Bank, which replaces that data with five
 * questions built by Subject, Single and Multi and fills the collected and wrong ID lists. The
 * LoadFromXml tests fill it from a file instead. Each test then reads the data back through
 * FThorySystem or through FExercise, FCollect, FWrong and FTest. Every test overwrites the same
 * static data, so they must not overlap, which the assembly attribute below ensures.
 */
using System.Collections.Generic;
using System.IO;
using FThory;
using UnityEngine;
using Xunit;

// FThorySystem's data and the current folder are shared by the whole process
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class FThoryTests
{
    /// <summary>
    /// Builds a question of any FSubject kind. The type field carries the chapter the browsers
    /// filter on. Title and explain are made from the id (for example "题Judge1"), so a round trip
    /// can be checked field by field. Picture and video paths are empty and the score is 1.
    /// </summary>
    static T Subject<T>(string id, int type, string answer) where T : FSubject, new()
    {
        T subject = new T();
        subject.ID = id; subject.type = type; subject.answer = answer;
        subject.title = "题" + id; subject.explain = "讲解" + id; subject.url_pic = ""; subject.url_video = ""; subject.score = 1;
        return subject;
    }

    /// <summary>
    /// Gives singles a picture path, score 2 and four options, none of them defaults, so the XML
    /// round trip proves these fields survive.
    /// </summary>
    static FDSingleSelect Single(string id, int type, string answer)
    {
        FDSingleSelect single = Subject<FDSingleSelect>(id, type, answer);
        single.url_pic = "pic/p.jpg"; single.score = 2;
        single.optionA = "甲"; single.optionB = "乙"; single.optionC = "丙"; single.optionD = "丁";
        return single;
    }

    /// <summary>
    /// Gives multis a video path, which the round trip checks.
    /// </summary>
    static FDMultiSelect Multi(string id, int type, string answer)
    {
        FDMultiSelect multi = Subject<FDMultiSelect>(id, type, answer);
        multi.url_video = "video/v.swf";
        multi.optionA = "甲"; multi.optionB = "乙"; multi.optionC = "丙"; multi.optionD = "丁";
        return multi;
    }

    // a bank of chapters 0 and 1: Judge1 (0), Judge2 (1), Single1 (0), Single2 (1), Multi1 (0)
    static void Bank(string[] collect, string[] wrong)
    {
        // A fresh FThoryData drops whatever an earlier test left in the shared static data.
        FThorySystem.system_data = new FThoryData();
        FThorySystem.system_data.AddJudge(Subject<FDJudge>("Judge1", 0, "正确"));
        FThorySystem.system_data.AddJudge(Subject<FDJudge>("Judge2", 1, "错误"));
        FThorySystem.system_data.AddSingleSelect(Single("Single1", 0, "C"));
        FThorySystem.system_data.AddSingleSelect(Single("Single2", 1, "A"));
        FThorySystem.system_data.AddMultiSelect(Multi("Multi1", 0, "ABD"));
        // The lists hold question IDs in the order given, and the browsers below keep that order.
        FThorySystem.system_data.fdata_listcollect.AddRange(collect);
        FThorySystem.system_data.fdata_listwrong.AddRange(wrong);
    }

    /// <summary>
    /// A random name in the system temp folder; each test that writes it deletes it once loaded.
    /// </summary>
    static string TempFile()
    {
        return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
    }

    [Fact]
    public void SaveToXmlAndLoadFromXmlRoundTripTheBank()
    {
        Bank(new string[0], new string[0]);
        string path = TempFile();
        FThorySystem.SaveToXml(path);
        // Emptying the data before the load shows that the counts below come from the file, not
        // from what Bank left in memory.
        FThorySystem.system_data = new FThoryData();
        FThorySystem.LoadFromXml(path);
        File.Delete(path);

        Assert.Equal(2, FThorySystem.GetJudgeCount());
        Assert.Equal(2, FThorySystem.GetSingleCount());
        Assert.Equal(1, FThorySystem.GetMultiCount());
        // Assert.IsType checks that the question comes back as its own subclass, so the option
        // fields can be read.
        FDSingleSelect single = Assert.IsType<FDSingleSelect>(FThorySystem.GetSubject("Single2"));
        Assert.Equal(new[] { "题Single2", "讲解Single2", "A", "pic/p.jpg", "甲", "乙", "丙", "丁" },
                     new[] { single.title, single.explain, single.answer, single.url_pic, single.optionA, single.optionB, single.optionC, single.optionD });
        Assert.Equal(1, single.type);
        Assert.Equal(2, single.score);
        FDMultiSelect multi = Assert.IsType<FDMultiSelect>(FThorySystem.GetSubject("Multi1"));
        Assert.Equal("ABD", multi.answer);
        Assert.Equal("video/v.swf", multi.url_video);
        Assert.Equal("错误", FThorySystem.GetSubject("Judge2").answer);
        // An ID that is in no list gives null, not an exception.
        Assert.Null(FThorySystem.GetSubject("Other1"));
    }

    [Fact]
    public void LoadFromXmlSkipsABrokenQuestionAndKeepsTheRest()
    {
        string path = TempFile();
        // Judge1 has a single child element whose value is x, not a number. Judge2 is complete
        // with type 3, and the single and multi sections are empty.
        File.WriteAllText(path, "<thory><判断题><题 ID=\"Judge1\"><分值>x</分值></题><题 ID=\"Judge2\"><题目文字内容>t</题目文字内容><分值>1</分值><答案>正确</答案><类型>3</类型></题></判断题><单选题/><多选题/></thory>");
        FThorySystem.LoadFromXml(path);
        File.Delete(path);

        // Only Judge2 is left: the broken question is dropped without stopping the load. Its type
        // 3 shows that the element was read.
        Assert.Equal(1, FThorySystem.GetJudgeCount());
        Assert.Equal(3, FThorySystem.GetSubject("Judge2").type);
    }

    [Fact]
    public void FExerciseBrowsesAChapterOrEveryChapterOrOneKind()
    {
        Bank(new string[0], new string[0]);
        // Chapter 0 lists judges, then singles, then multis, each in the order they were added.
        FExercise exercise = new FExercise(0);
        Assert.Equal(new List<string> { "Judge1", "Single1", "Multi1" }, exercise.subjects);
        // Pre on the first question stays on it. Three Nexts from index 0 stop at the last index,
        // 2, without wrapping.
        exercise.Pre();
        Assert.Equal("Judge1", exercise.currentSubject.ID);
        exercise.Next(); exercise.Next(); exercise.Next();
        Assert.Equal("Multi1", exercise.currentSubject.ID);

        // Chapter -1 means every chapter, so all 5 questions are listed.
        Assert.Equal(5, new FExercise(-1).Count);
        // A type argument keeps only that kind. Here both singles are kept because -1 takes every
        // chapter.
        Assert.Equal(new List<string> { "Single1", "Single2" }, new FExercise(-1, typeof(FDSingleSelect)).subjects);
        Assert.Equal(new List<string> { "Judge2" }, new FExercise(1, typeof(FDJudge)).subjects);
        // A chapter with no questions gives a null current question, not an exception.
        Assert.Null(new FExercise(5).currentSubject);
    }

    [Fact]
    public void FCollectAndFWrongBrowseTheirListAndRemoveFromIt()
    {
        Bank(new[] { "Single2", "Judge1", "Multi1" }, new[] { "Judge2", "Single1", "Multi1" });
        // The collected list filtered to chapter 0 keeps list order and drops Single2, which is
        // chapter 1.
        FCollect collect = new FCollect(0);
        Assert.Equal(new List<string> { "Judge1", "Multi1" }, collect.subjects);
        collect.Next();
        Assert.Equal("Multi1", collect.currentSubject.ID);
        // Remove(1) deletes the current Multi1, so the browser steps back to Judge1. It also
        // deletes the ID from the shared list, leaving Single2 and Judge1.
        collect.Remove(1);
        Assert.Equal("Judge1", collect.currentSubject.ID);
        Assert.Equal(new List<string> { "Single2", "Judge1" }, FThorySystem.system_data.fdata_listcollect);
        Assert.Equal(2, new FCollect(-1).Count);

        FWrong wrong = new FWrong(-1);
        // Three Nexts clamp at index 2, Multi1. Remove(0) then drops Judge2 from the browser and
        // the shared list, and one Pre lands on Single1, the first of the two left.
        Assert.Equal(3, wrong.Count);
        wrong.Next(); wrong.Next(); wrong.Next();
        Assert.Equal("Multi1", wrong.currentSubject.ID);
        wrong.Remove(0);
        wrong.Pre();
        Assert.Equal("Single1", wrong.currentSubject.ID);
        Assert.Equal(new List<string> { "Single1", "Multi1" }, FThorySystem.system_data.fdata_listwrong);
        // Judge2 was chapter 1's only wrong question, so chapter 1 is now empty.
        Assert.Equal(0, new FWrong(1).Count);
    }

    [Fact]
    public void APaperFromTheCollectedListIsAnsweredHandedInAndItsWrongOnesWalked()
    {
        Bank(new[] { "Judge1", "Single1", "Multi1" }, new string[0]);
        FTest test = new FTest();
        test.BeginTrain();
        // Takes all 3 collected questions. Their order on the paper is not relied on: every index
        // below is looked up by ID.
        test.SetCollectTestQuestion(3, true);
        Assert.Equal(3, test.fdata_subject.Count);
        foreach (FSubject subject in test.fdata_subject)
            if (subject.ID != "Single1") test.AnswerQuestion(test.fdata_subject.IndexOf(subject), subject.ID == "Judge1" ? "正确" : "AB");
        int single = test.fdata_subject.FindIndex(s => s.ID == "Single1");
        int multi = test.fdata_subject.FindIndex(s => s.ID == "Multi1");
        Assert.Equal("Single1", test.GetUnDo().ID);
        // The answer states are 0 for unanswered, 1 for right and 2 for wrong.
        Assert.Equal(new[] { 0, 1, 2 }, new[] { test.GetAnsState(single), test.GetAnsState(test.fdata_subject.FindIndex(s => s.ID == "Judge1")), test.GetAnsState(multi) });
        // Only Judge1, score 1, is right, so the total is 1.
        Assert.Equal(1, test.GetScore());

        test.Hand();
        Assert.False(test.isTesting);
        // Handing in puts the unanswered Single1 and the wrong Multi1 into the wrong list. The
        // list is sorted because the paper's order decides the order they are added.
        Assert.Equal(new List<string> { "Multi1", "Single1" }, Sorted(FThorySystem.system_data.fdata_listwrong));
        // Review starts on the lower index of the two wrong questions. PreWrong there stays put,
        // and two NextWrongs stop at the higher one.
        Assert.Equal(System.Math.Min(single, multi), test.currentWrongNom);
        test.PreWrong();
        Assert.Equal(System.Math.Min(single, multi), test.currentWrongNom);
        test.NextWrong(); test.NextWrong();
        Assert.Equal(System.Math.Max(single, multi), test.currentWrongNom);
        Assert.Equal(test.fdata_subject[test.currentWrongNom], test.currentWrong);
        // The right answer and explanation are read by paper index and match the bank's stored
        // values.
        Assert.Equal("ABD", test.GetRightAns(multi));
        Assert.Equal("讲解Single1", test.GetExplain(single));
    }

    static List<string> Sorted(List<string> list)
    {
        // Sorting a copy leaves the shared list in its own order for later asserts.
        List<string> sorted = new List<string>(list);
        sorted.Sort();
        return sorted;
    }

    [Fact]
    public void APaperFromTheWrongOrCollectedListHasTheCountAskedForAtMostTheList()
    {
        Bank(new[] { "Judge2", "Single2" }, new[] { "Judge1", "Single1", "Multi1" });
        FTest test = new FTest();
        // Two of the three wrong IDs are drawn, with no repeat and with one answer slot per
        // question.
        test.SetWrongTestQuestion(2, false);
        Assert.Equal(2, test.fdata_subject.Count);
        Assert.Equal(2, test.fdata_answer.Count);
        Assert.Contains(test.fdata_subject[0].ID, FThorySystem.system_data.fdata_listwrong);
        Assert.NotEqual(test.fdata_subject[0], test.fdata_subject[1]);
        // Asking for 9 is capped at the list's 3 questions.
        test.SetWrongTestQuestion(9, true);
        Assert.Equal(3, test.fdata_subject.Count);
        test.SetCollectTestQuestion(1, true);
        Assert.Single(test.fdata_subject);
    }

    [Fact]
    public void AChapterOfTheCollectedOrWrongListHoldsOnlyThatChapter()
    {
        Bank(new[] { "Judge1", "Judge2", "Single2" }, new[] { "Multi1", "Single2" });
        FTest test = new FTest();
        // Chapter 1 of the collected list keeps list order: Judge2, then Single2. Judge1 is
        // chapter 0 and is dropped.
        test.SetCollectTestQuestionBySection(1);
        Assert.Equal(new List<FSubject> { FThorySystem.GetSubject("Judge2"), FThorySystem.GetSubject("Single2") }, test.fdata_subject);
        test.SetWrongTestQuestionBySection(0);
        // Setting a new paper replaces the old one entirely, answers included: one question and
        // one empty answer.
        Assert.Equal(new List<FSubject> { FThorySystem.GetSubject("Multi1") }, test.fdata_subject);
        Assert.Equal(new List<string> { "" }, test.fdata_answer);
    }

    [Fact]
    public void AnExamPaperTakesDistinctQuestionsOfEachKindAndItsTimeRunsOut()
    {
        Bank(new string[0], new string[0]);
        FTest test = new FTest();
        // The expected 4 fits one judge, the bank's two singles for the five asked, and one multi,
        // with no question drawn twice.
        test.SetQuestion(1, 5, 1, true);
        Assert.Equal(4, test.fdata_subject.Count);
        Assert.Equal(4, new HashSet<FSubject>(test.fdata_subject).Count);
        Assert.Single(test.fdata_subject.FindAll(s => s is FDJudge));

        Engine.Reset();
        // Begin(60) sets 60 seconds. A 25-second frame leaves 35, and a further 100 seconds stop
        // at 0 rather than going negative.
        test.Begin(60);
        Engine.RunFrame(25);
        Assert.Equal(35f, test.HasTime());
        Engine.RunFrame(100);
        Assert.Equal(0f, test.HasTime());
    }
}
