/*
 * Builds and runs quiz sessions over subjects held by FThorySystem. FCollect and FExercise each
 * keep a list of subject IDs, filtered by a type value where -1 admits every subject. Each also
 * keeps a clamped cursor that resolves the current ID through FThorySystem.GetSubject. FTest holds
 * one session: a Set... method fills fdata_subject and resets fdata_answer to one empty string per
 * subject, Begin or BeginTrain starts the run, AnswerQuestion records answers by position, and
 * Hand grades them, filling fdata_wrong and reporting each miss to FThorySystem. Answers and
 * subjects are matched by position, and only the Set... methods rebuild fdata_answer to the length
 * of fdata_subject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace FThory
{
    /// <summary>
    /// Walks the collected subjects, the IDs in system_data.fdata_listcollect, with a cursor;
    /// Remove also drops the ID from the stored collection through FThorySystem.
    /// </summary>
    public class FCollect
    {
        public List<string> subjects = new List<string>();
        public int currentIndex = 0;
        /// <summary>
        /// Keeps the order of fdata_listcollect; a type of -1 takes every collected subject, any
        /// other value only those whose type matches.
        /// </summary>
        public FCollect(int type)
        {
            foreach (string str in FThorySystem.system_data.fdata_listcollect)
            {
                FSubject s = FThorySystem.GetSubject(str);
                if (s.type == type) subjects.Add(s.ID);
                if (type == -1) subjects.Add(s.ID);
            }
        }

        public FSubject currentSubject
        {
            get
            {
                if (subjects.Count == 0) return null;
                // Clamping here writes back to currentIndex, so a stale index (say 7 after the
                // list shrank to 5 entries) is moved to 4 on read.
                currentIndex = Mathf.Clamp(currentIndex, 0, subjects.Count - 1);
                currentIndex = currentIndex > 0 ? currentIndex : 0;
                return FThorySystem.GetSubject(subjects[currentIndex]);
            }
        }

        public void Pre()
        {
            // Stops at the first entry instead of wrapping. With an empty list the upper bound
            // Count - 1 is -1 and Clamp can yield -1, which the next line turns back into 0.
            currentIndex = Mathf.Clamp(currentIndex - 1, 0, subjects.Count - 1);
            currentIndex = currentIndex > 0 ? currentIndex : 0;
        }

        public void Next()
        {
            // Stops at the last entry: Next at index 4 of 5 entries leaves the cursor at 4.
            currentIndex = Mathf.Clamp(currentIndex + 1, 0, subjects.Count - 1);
            currentIndex = currentIndex > 0 ? currentIndex : 0;
        }
        public void Remove(int index)
        {
            // Positions at or past Count are ignored, leaving both the list and the stored
            // collection untouched.
            if (subjects.Count <= index) return;
            string subject = subjects[index];
            // Removes by value, the first entry equal to that ID, then pulls the cursor back
            // inside the shorter list; removing the last of 3 entries while currentIndex is 2
            // moves it to 1.
            subjects.Remove(subject);
            currentIndex = Mathf.Clamp(currentIndex, 0, subjects.Count - 1);
            currentIndex = currentIndex > 0 ? currentIndex : 0;
            // The ID is passed to FThorySystem.RemoveCollectSubject only after the local list has
            // been updated.
            FThorySystem.RemoveCollectSubject(subject);
        }
        public int Count
        {
            get
            {
                return subjects.Count;
            }
        }
    }

    /// <summary>
    /// Same cursor scheme as FCollect, but over the whole question bank rather than the collection,
    /// and without removal.
    /// </summary>
    public class FExercise
    {
        public List<string> subjects = new List<string>();
        public int currentIndex = 0;

        /// <summary>
        /// Gathers judge, then single-select, then multi-select subjects, so IDs come grouped by
        /// kind in the order of each system_data list; type -1 takes all.
        /// </summary>
        public FExercise(int type)
        {
            FSubject s;
            foreach (FDJudge sbj in FThorySystem.system_data.fdata_listjudge)
            {
                s = sbj;
                if (s.type == type) subjects.Add(s.ID);
                if (type == -1) subjects.Add(s.ID);
            }

            foreach (FDSingleSelect sbj in FThorySystem.system_data.fdata_listsingle)
            {
                s = sbj;
                if (s.type == type) subjects.Add(s.ID);
                if (type == -1) subjects.Add(s.ID);
            }

            foreach (FDMultiSelect sbj in FThorySystem.system_data.fdata_listmulti)
            {
                s = sbj;
                if (s.type == type) subjects.Add(s.ID);
                if (type == -1) subjects.Add(s.ID);
            }
        }

        /// <summary>
        /// Scans only the one bank whose element class equals subjectype exactly; any other Type
        /// leaves subjects empty, and currentSubject then returns null.
        /// </summary>
        public FExercise(int type, System.Type subjectype)
        {
            FSubject s;
            if (subjectype == typeof(FDJudge))
            {
                foreach (FDJudge sbj in FThorySystem.system_data.fdata_listjudge)
                {
                    s = sbj;
                    if (s.type == type) subjects.Add(s.ID);
                    if (type == -1) subjects.Add(s.ID);
                }
            }
            if (subjectype == typeof(FDSingleSelect))
            {
                foreach (FDSingleSelect sbj in FThorySystem.system_data.fdata_listsingle)
                {
                    s = sbj;
                    if (s.type == type) subjects.Add(s.ID);
                    if (type == -1) subjects.Add(s.ID);
                }
            }
            if (subjectype == typeof(FDMultiSelect))
            {
                foreach (FDMultiSelect sbj in FThorySystem.system_data.fdata_listmulti)
                {
                    s = sbj;
                    if (s.type == type) subjects.Add(s.ID);
                    if (type == -1) subjects.Add(s.ID);
                }
            }
        }

        public FSubject currentSubject
        {
            get
            {
                if (subjects.Count == 0) return null;
                // Clamping writes back to currentIndex so a later Pre or Next starts from a valid
                // position.
                currentIndex = Mathf.Clamp(currentIndex, 0, subjects.Count - 1);
                currentIndex = currentIndex > 0 ? currentIndex : 0;
                return FThorySystem.GetSubject(subjects[currentIndex]);
            }
        }

        public void Pre()
        {
            currentIndex = Mathf.Clamp(currentIndex - 1, 0, subjects.Count - 1);
            currentIndex = currentIndex > 0 ? currentIndex : 0;
        }

        public void Next()
        {
            currentIndex = Mathf.Clamp(currentIndex + 1, 0, subjects.Count - 1);
            currentIndex = currentIndex > 0 ? currentIndex : 0;
        }
        public int Count
        {
            get
            {
                return subjects.Count;
            }
        }
    }

    /// <summary>
    /// Holds one quiz session: the chosen subjects, the answer given for each at the same position,
    /// and, after Hand, the wrongly answered ones keyed by position.
    /// </summary>
    public class FTest
    {
        /// <summary>
        /// beginTime is the Time.time at which Begin was called and testTime the allowed length in
        /// the same seconds; HasTime derives the remaining time from both.
        /// </summary>
        protected float beginTime = 0.0f;
        protected float testTime = 0.0f;

        // 题目集
        public List<FSubject> fdata_subject = new List<FSubject>();

        // 题目答案
        public List<string> fdata_answer = new List<string>();

        // 错误集合
        public Dictionary<int, FSubject> fdata_wrong = new Dictionary<int, FSubject>();

        public int currentIndex = 0;
        /// <summary>
        /// Cursor into the enumeration of fdata_wrong, not a question position; currentWrongNom
        /// maps it back to the position.
        /// </summary>
        public int wrongIndex = 0;

        public bool isTesting = false;	// 标记当前是答题状态还是交卷后的状态
        /// <summary>
        /// Starts a timed run; earlier answers are kept, only the wrong set is dropped.
        /// </summary>
        public virtual void Begin(float time)
        {
            testTime = time;
            beginTime = Time.time;
            isTesting = true;
            fdata_wrong.Clear();
        }

        /// <summary>
        /// Starts an untimed practice run. It empties fdata_answer, so a Set... call that refills
        /// it is needed before AnswerQuestion, GetUnDo or Hand index into it.
        /// </summary>
        public virtual void BeginTrain()
        {
            isTesting = true;
            fdata_answer.Clear();

            // 忘记当前已保存的错题集
            fdata_wrong.Clear();
        }


        public void Pre()
        {
            // Clamps at the first question; Pre at index 0 stays at 0.
            currentIndex = Mathf.Clamp(currentIndex - 1, 0, fdata_subject.Count - 1);
        }

        public void Next()
        {
            currentIndex = Mathf.Clamp(currentIndex + 1, 0, fdata_subject.Count - 1);
        }

        public void PreWrong()
        {
            // There is nothing to move through until Hand has recorded a wrong answer.
            if (fdata_wrong.Count == 0) return;
            wrongIndex = Mathf.Clamp(wrongIndex - 1, 0, fdata_wrong.Count - 1);
        }

        public void NextWrong()
        {
            if (fdata_wrong.Count == 0) return;
            wrongIndex = Mathf.Clamp(wrongIndex + 1, 0, fdata_wrong.Count - 1);
        }

        public FSubject currentWrong
        {
            get
            {
                if (fdata_wrong.Count <= wrongIndex) return null;
                // Keys and Values of one Dictionary enumerate in the same order, so this entry and
                // currentWrongNom describe the same question. Each read copies the values into a
                // new array.
                return fdata_wrong.Values.ToArray()[wrongIndex];
            }
        }
        public int currentWrongNom
        {
            get
            {
                if (fdata_wrong.Count <= wrongIndex) return -1;
                // Returns the question's position in fdata_subject, e.g. 3 when the fourth
                // question was missed, or -1 when wrongIndex is out of range.
                return fdata_wrong.Keys.ToArray()[wrongIndex];
            }
        }
        public FSubject GetUnDo()
        {
            // Stops at the first unanswered position; if every question has an answer,
            // currentIndex keeps its old value and that question is returned.
            for (int i = 0; i < fdata_subject.Count; i++)
            {
                if (fdata_answer[i] == "")
                {
                    currentIndex = i;
                    break;
                }
            }
            return currentSubject;
        }

        public FSubject currentSubject
        {
            get
            {
                // Only the upper bound is checked here.
                if (fdata_subject.Count <= currentIndex) return null;
                return fdata_subject[currentIndex];
            }
        }

        public float HasTime()
        {
            // Example: testTime 2700 and Begin at Time.time 100; at Time.time 400 the elapsed time
            // is 300 and 2400 remain.
            float timeHas = Time.time - beginTime;
            float timeLeft = testTime - timeHas;
            // For a negative value the lower bound 0 is applied first, so overtime reports 0
            // rather than a negative amount.
            timeLeft = Mathf.Clamp(timeLeft, 0, timeLeft);
            return timeLeft;
        }

        public float GetTestTime()
        {
            return testTime;
        }

        public virtual void Hand()
        {
            // Grading ends the answering state. fdata_wrong is rebuilt from scratch, so calling
            // Hand twice gives the same set, though each call reports the misses to FThorySystem
            // again.
            wrongIndex = 0;
            isTesting = false;
            fdata_wrong.Clear();
            for (int i = 0; i < fdata_subject.Count; i++)
            {
                // An unanswered question holds an empty string, which counts as wrong unless the
                // subject's stored answer is empty too.
                if (!fdata_subject[i].AnswerQuestion(fdata_answer[i]))
                {
                    fdata_wrong[i] = fdata_subject[i];
                    FThorySystem.AddWrongSubject(fdata_wrong[i].ID);
                }
            }
        }

        public int GetScore()
        {

            int score = 0;
            for (int i = 0; i < fdata_subject.Count; i++)
            {
                // One point per correct question regardless of FSubject.score; 38 right answers
                // give 38.
                if (fdata_subject[i].AnswerQuestion(fdata_answer[i])) score++;
            }
            return score;
        }

        // 0 未做 1 正确  2 错误
        public int GetAnsState(int index)
        {
            // An empty answer is reported as not done before any grading, even when the stored
            // right answer is empty.
            if ("" == fdata_answer[index]) return 0;

            if (fdata_subject[index].AnswerQuestion(fdata_answer[index])) return 1;
            else return 2;
        }

        /// <summary>
        /// Draws the given numbers of random judge, single- and multi-select subjects through
        /// FThorySystem. Here sort true shuffles the combined list, while false keeps judge,
        /// single, multi order.
        /// </summary>
        public void SetQuestion(int judgeCount, int SingleCount, int MultiCount, bool sort)
        {
            currentIndex = 0;
            List<FSubject> lquestions = new List<FSubject>();
            FSubject s;

            lquestions = FThorySystem.RandJudge(judgeCount);
            foreach (FSubject sub in FThorySystem.RandSingle(SingleCount)) lquestions.Add(sub);
            foreach (FSubject sub in FThorySystem.RandMulti(MultiCount)) lquestions.Add(sub);
            if (sort)
            {
                fdata_subject.Clear();
                int index;
                while (lquestions.Count > 0)
                {
                    // Random.Range with int arguments excludes its upper bound, so index stays
                    // inside the remaining list; picking and removing one element at a time yields
                    // a random order.
                    index = UnityEngine.Random.Range(0, lquestions.Count);
                    s = lquestions[index];
                    fdata_subject.Add(s);
                    lquestions.Remove(s);
                }
            }
            else
            {
                // The drawn list itself becomes the session list.
                fdata_subject = lquestions;
            }

            // 初始化答题栏
            fdata_answer.Clear();
            while (fdata_answer.Count < fdata_subject.Count) fdata_answer.Add("");


        }

        /// <summary>
        /// Draws up to nErrorCount distinct subjects at random from the stored wrong list. Here
        /// sort false shuffles and true keeps the draw order, the opposite of SetQuestion.
        /// </summary>
        public void SetWrongTestQuestion(int nErrorCount, bool sort)
        {
            currentIndex = 0;
            List<FSubject> lquestions = new List<FSubject>();
            // A count of zero or less returns before fdata_subject and fdata_answer are rebuilt,
            // so the previous set remains, with only currentIndex reset.
            if (nErrorCount <= 0) return;
            // Caps the request at the list size: asking for 5 with 3 stored draws all 3.
            if (FThorySystem.system_data.fdata_listwrong.Count < nErrorCount) nErrorCount = FThorySystem.system_data.fdata_listwrong.Count;
            List<string> lsubjects = FThorySystem.system_data.fdata_listwrong;
            int max = lsubjects.Count;
            // Repeats draws until enough distinct subjects are found; repeats are rejected by
            // reference through Contains, since FSubject does not override Equals.
            while (lquestions.Count < nErrorCount)
            {
                int nr = UnityEngine.Random.Range(0, max);
                if (nr < max)
                {
                    FSubject subject = FThorySystem.GetSubject(lsubjects[nr]);
                    if (!lquestions.Contains(subject))
                    {
                        lquestions.Add(subject);
                    }
                }
            }
            if (!sort)
            {
                fdata_subject.Clear();
                int index;
                FSubject s;
                while (lquestions.Count > 0)
                {
                    index = UnityEngine.Random.Range(0, lquestions.Count);
                    s = lquestions[index];
                    fdata_subject.Add(s);
                    lquestions.Remove(s);
                }
            }
            else
            {
                fdata_subject = lquestions;
            }

            // 初始化答题栏
            fdata_answer.Clear();
            while (fdata_answer.Count < fdata_subject.Count) fdata_answer.Add("");
        }

        /// <summary>
        /// Takes every subject on the wrong list whose type equals nType, in list order and without
        /// shuffling; IDs for which GetSubject returns null are skipped.
        /// </summary>
        public void SetWrongTestQuestionBySection(int nType)
        {
            currentIndex = 0;
            List<FSubject> lquestions = new List<FSubject>();
            List<string> lsubjects = FThorySystem.system_data.fdata_listwrong;
            foreach (string nr in lsubjects)
            {
                FSubject subject = FThorySystem.GetSubject(nr);
                if (subject != null && subject.type == nType)
                {
                    lquestions.Add(subject);
                }
            }
            fdata_subject = lquestions;

            // 初始化答题栏
            fdata_answer.Clear();
            while (fdata_answer.Count < fdata_subject.Count) fdata_answer.Add("");
        }


        /// <summary>
        /// Same selection as SetWrongTestQuestionBySection, over the collected list.
        /// </summary>
        public void SetCollectTestQuestionBySection(int nType)
        {
            currentIndex = 0;
            List<FSubject> lquestions = new List<FSubject>();
            List<string> lsubjects = FThorySystem.system_data.fdata_listcollect;
            foreach (string nr in lsubjects)
            {
                FSubject subject = FThorySystem.GetSubject(nr);
                if (subject != null && subject.type == nType)
                {
                    lquestions.Add(subject);
                }
            }
            fdata_subject = lquestions;

            // 初始化答题栏
            fdata_answer.Clear();
            while (fdata_answer.Count < fdata_subject.Count) fdata_answer.Add("");
        }

        /// <summary>
        /// Random draw from the collected list with the same early return, cap, distinct-draw loop
        /// and meaning of sort as SetWrongTestQuestion.
        /// </summary>
        public void SetCollectTestQuestion(int nCollectCount, bool sort)
        {
            currentIndex = 0;
            List<FSubject> lquestions = new List<FSubject>();
            if (nCollectCount <= 0) return;
            if (FThorySystem.system_data.fdata_listcollect.Count < nCollectCount) nCollectCount = FThorySystem.system_data.fdata_listcollect.Count;
            int max = FThorySystem.system_data.fdata_listcollect.Count;
            while (lquestions.Count < nCollectCount)
            {
                int nr = UnityEngine.Random.Range(0, max);
                if (nr < max)
                {
                    FSubject subject = FThorySystem.GetSubject(FThorySystem.system_data.fdata_listcollect[nr]);
                    if (!lquestions.Contains(subject)) lquestions.Add(subject);
                }
            }
            if (!sort)
            {
                fdata_subject.Clear();
                int index;
                FSubject s;
                while (lquestions.Count > 0)
                {
                    index = UnityEngine.Random.Range(0, lquestions.Count);
                    s = lquestions[index];
                    fdata_subject.Add(s);
                    lquestions.Remove(s);
                }
            }
            else
            {
                fdata_subject = lquestions;
            }

            // 初始化答题栏
            fdata_answer.Clear();
            while (fdata_answer.Count < fdata_subject.Count) fdata_answer.Add("");
        }
        /// <summary>
        /// Loads every judge, single- and multi-select subject of type nType, grouped in that
        /// order, with no draw or shuffle.
        /// </summary>
        public void SetTestQuestionBySection(int nType)
        {
            currentIndex = 0;
            List<FSubject> lquestions = new List<FSubject>();
            lquestions = FThorySystem.GetAllJudgeByType(nType);
            foreach (FSubject sub in FThorySystem.GetAllSingleByType(nType)) lquestions.Add(sub);
            foreach (FSubject sub in FThorySystem.GetAllMultiByType(nType)) lquestions.Add(sub);

            fdata_subject.Clear();
            fdata_subject = lquestions;

            // 初始化答题栏
            fdata_answer.Clear();
            while (fdata_answer.Count < fdata_subject.Count) fdata_answer.Add("");
        }

        public FSubject GetSubject(int index)
        {
            // The position is clamped to 0 through 99 before the lookup, so 150 reads entry 99 and
            // -2 reads entry 0; a position at or past Count still throws.
            index = Mathf.Clamp(index, 0, 99);
            return fdata_subject[index];
        }

        public void AnswerQuestion(int index, string answer)
        {
            // Only stores the text; grading happens later in Hand, GetScore or GetAnsState by
            // comparing it with the subject's answer.
            fdata_answer[index] = answer;
        }

        public string GetRightAns(int index)
        {
            // Goes through GetSubject, so the same 0 to 99 clamp applies; GetAnswer below indexes
            // fdata_answer directly without it.
            return GetSubject(index).GetRightAns();
        }

        public string GetExplain(int index)
        {
            return GetSubject(index).GetExplain();
        }

        public string GetAnswer(int index)
        {
            return fdata_answer[index];
        }

        public string GetScoreLevel(int score)
        {
            // Scores below 40 get the failing title and 40 or more the passing one; GetScoreJudge
            // uses the same split.
            if (score < 40)
            {
                return "马路杀手";
            }
            else
                return "驾车高手";
        }

        public string GetScoreJudge(int score)
        {
            if (score < 40)
            {
                return "很抱歉您没有通过驾驶员考试，特授予您很不光荣的称号：";
            }
            else
                return "恭喜您通过驾驶员考试，特授予您光荣的称号：";
        }


        public string GetScoreHope(int score)
        {
            if (score < 40)
            {
                return "请再接再厉，早日修成正果！";
            }
            else
                return "请再接再厉，早日修成正果！";
        }


    }
}
