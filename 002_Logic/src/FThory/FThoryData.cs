/*
 * Stores the question bank together with the collected and wrong ID lists. Each question kind is
 * kept twice: in a dictionary keyed by ID for lookup, and in a list that keeps first-insertion
 * order for iteration. The Add methods keep both in step by updating an existing object in place
 * instead of inserting a second one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FThory
{
    public class FThoryData
    {
        public Dictionary<string, FDJudge> fdata_judge = new Dictionary<string, FDJudge>();
        public Dictionary<string, FDSingleSelect> fdata_single = new Dictionary<string, FDSingleSelect>();
        public Dictionary<string, FDMultiSelect> fdata_multi = new Dictionary<string, FDMultiSelect>();
        public List<FDJudge> fdata_listjudge = new List<FDJudge>();
        public List<FDSingleSelect> fdata_listsingle = new List<FDSingleSelect>();
        public List<FDMultiSelect> fdata_listmulti = new List<FDMultiSelect>();
        /// <summary>
        /// These two lists hold subject IDs, not objects; FTest resolves them through
        /// FThorySystem.GetSubject.
        /// </summary>
        public List<string> fdata_listcollect = new List<string>();
        public List<string> fdata_listwrong = new List<string>();

        /// <summary>
        /// Empties only the question bank; the collected and wrong ID lists survive.
        /// </summary>
        public void Clear()
        {
            fdata_judge.Clear();
            fdata_listjudge.Clear();
            fdata_single.Clear();
            fdata_listsingle.Clear();
            fdata_multi.Clear();
            fdata_listmulti.Clear();
        }

        public void AddJudge(FDJudge judge)
        {
            // A null judge is ignored.
            if (judge == null) return;

            // For a known ID the stored object is overwritten field by field, so the same object
            // in fdata_listjudge sees the change and the list gains no duplicate. The type field
            // is not copied, so an existing question keeps its type.
            if (fdata_judge.ContainsKey(judge.ID))
            {
                fdata_judge[judge.ID].title = judge.title;
                fdata_judge[judge.ID].answer = judge.answer;
                fdata_judge[judge.ID].explain = judge.explain;
                fdata_judge[judge.ID].score   = judge.score;
                fdata_judge[judge.ID].url_pic = judge.url_pic;
                fdata_judge[judge.ID].url_video = judge.url_video;     
            }
            else
            {
                fdata_judge[judge.ID] = judge;
                fdata_listjudge.Add(judge);
            }
        }

        /// <summary>
        /// Same merge rule as AddJudge, also copying the four option texts.
        /// </summary>
        public void AddSingleSelect(FDSingleSelect select)
        {
            if (fdata_single.ContainsKey(select.ID))
            {
                fdata_single[select.ID].title = select.title;
                fdata_single[select.ID].answer = select.answer;
                fdata_single[select.ID].explain = select.explain;
                fdata_single[select.ID].score = select.score;
                fdata_single[select.ID].url_pic = select.url_pic;
                fdata_single[select.ID].url_video = select.url_video;
                fdata_single[select.ID].optionA = select.optionA;
                fdata_single[select.ID].optionB = select.optionB;
                fdata_single[select.ID].optionC = select.optionC;
                fdata_single[select.ID].optionD = select.optionD;
            }
            else
            {
                fdata_single[select.ID] = select;
                fdata_listsingle.Add(select);
            }
        }

        /// <summary>
        /// Same merge rule as AddSingleSelect, applied to the multi-select bank.
        /// </summary>
        public void AddMultiSelect(FDMultiSelect select)
        {
            if (fdata_multi.ContainsKey(select.ID))
            {
                fdata_multi[select.ID].title = select.title;
                fdata_multi[select.ID].answer = select.answer;
                fdata_multi[select.ID].explain = select.explain;
                fdata_multi[select.ID].score = select.score;
                fdata_multi[select.ID].url_pic = select.url_pic;
                fdata_multi[select.ID].url_video = select.url_video;

                fdata_multi[select.ID].optionA = select.optionA;
                fdata_multi[select.ID].optionB = select.optionB;
                fdata_multi[select.ID].optionC = select.optionC;
                fdata_multi[select.ID].optionD = select.optionD;
            }
            else
            {
                fdata_multi[select.ID] = select;
                fdata_listmulti.Add(select);
            }
        }

    }
}
