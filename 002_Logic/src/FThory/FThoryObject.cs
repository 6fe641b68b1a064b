/*
 * Defines the question model: FSubject holds an ID, answer, type, media paths, score and
 * explanation, and the judge, single-select and multi-select kinds derive from it, the select
 * kinds adding four option texts.
 */
using UnityEngine;

namespace FThory
{
    public class FSubject
    {
        public string ID;        //题目编号
        public string answer = "";     //题目答案
        public string title;	// 题干
        public int type = 0;	//类型
        public string url_pic;	//图片资源路径
        public string url_video;	//视频资源路径
        public int score;		//分数
        public string explain;	//解释

        /// <summary>
        /// Exact, case-sensitive string comparison; for a multi-select question stored as "AB", the
        /// answer "BA" is judged wrong.
        /// </summary>
        public virtual bool AnswerQuestion(string ans)
        {
            return ans == answer;
        }

        public virtual string GetRightAns()
        {
            return answer;
        }

        public virtual string GetExplain()
        {
            return explain;
        }
    }

    public class FDJudge : FSubject  //判断题
    {
    }

    public class FDSingleSelect : FSubject  //单选
    {
        public string optionA = "";
        public string optionB = "";
        public string optionC = "";
        public string optionD = "";
    }

    public class FDMultiSelect : FSubject  //多选
    {
        public string optionA = "";
        public string optionB = "";
        public string optionC = "";
        public string optionD = "";
    }
}
