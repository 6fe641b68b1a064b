/*
 * Loads a question bank of three kinds (judge, single-select, multi-select) from XML into the
 * shared static FThoryData, saves it back in the same shape, and serves lookups, random draws and
 * type filters over it. LoadFromXml clears the store and then fills each category through
 * LoadJudge, LoadSingleSelect and LoadMultiSelect, and the getters and random pickers read what
 * those calls left behind. The wrong and collect lists hold only question ID strings. They are
 * persisted separately and resolved back into questions through GetSubject, so the bank should be
 * loaded before those lists are turned into questions.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using UnityEngine;

namespace FThory
{
    public class FThorySystem
    {
        /// <summary>
        /// Single store shared by every static method here; loading methods clear and refill parts
        /// of it in place rather than replacing the object.
        /// </summary>
        static public FThoryData system_data = new FThoryData();

        /// <summary>
        /// Loads a bank from a file path; existing questions are cleared first, so a failed or
        /// partial load leaves only what was parsed from this file.
        /// </summary>
        static public void LoadFromXml(string filename)
        {
            system_data.Clear();

            XmlDocument doc = new XmlDocument();
            // With no resolver, the loader fetches no external DTDs or entities referenced by the
            // file.
            doc.XmlResolver = null;
            doc.Load(filename);

            // Each category node is optional: SelectSingleNode returns null for a missing section
            // and the loaders return early on null, so a file with only one category still loads.
            LoadJudge(doc.SelectSingleNode("thory/判断题"));
            LoadSingleSelect(doc.SelectSingleNode("thory/单选题"));
            LoadMultiSelect(doc.SelectSingleNode("thory/多选题"));
        }

        /// <summary>
        /// Same steps as the path overload, reading from an in-memory stream; the stream must
        /// already be positioned at the start of the XML.
        /// </summary>
        static public void LoadFromXml(MemoryStream filename)
        {
            system_data.Clear();

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(filename);

            LoadJudge(doc.SelectSingleNode("thory/判断题"));
            LoadSingleSelect(doc.SelectSingleNode("thory/单选题"));
            LoadMultiSelect(doc.SelectSingleNode("thory/多选题"));
        }

        //从资源文件夹中加载题库
        static public void LoadFromXmlFromAsset(string filename)
        {
            // Resources.Load takes a path relative to a Resources folder without extension; if
            // nothing is found the method returns silently and the current bank is left untouched,
            // not cleared.
            TextAsset textasset = (TextAsset)Resources.Load(filename);
            if (textasset == null) return;
            // Re-encodes the asset text as UTF-8 bytes so the stream overload can parse it.
            System.IO.MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(textasset.text));
            stream.Flush();
            // The stream must be rewound before loading; the constructor from a byte array already
            // starts at 0, so this keeps that guarantee explicit.
            stream.Position = 0;
            LoadFromXml(stream);
            stream.Close();
        }



        /// <summary>
        /// Replaces the wrong-answer ID list with the contents of the file; the list is cleared
        /// before any reading, so on any failure it ends up empty or partly filled.
        /// </summary>
        static public void LoadWrongData(string filename)
        {
            system_data.fdata_listwrong.Clear();

            // OpenOrCreate creates an empty file when none exists; loading that empty file throws
            // an XmlException, which is caught below, so a first run simply yields an empty list.
            FileStream stream = new FileStream(filename, FileMode.OpenOrCreate);

            if (stream == null) return;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(stream);

                // A missing root makes SelectSingleNode return null and the next line throw, which
                // the catch turns into a logged warning.
                XmlNode root = doc.SelectSingleNode("wrong");
                XmlNodeList item_list = root.ChildNodes;

                foreach (XmlNode item in item_list)
                {
                    // Every child's text is taken as an ID regardless of element name, matching
                    // the "p" elements SaveWrongData writes; duplicates in the file are kept.
                    system_data.fdata_listwrong.Add(item.InnerText);
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex);
            }
            // Reached after both success and a caught exception, so the file handle is released in
            // either case.
            stream.Close();
        }

        /// <summary>
        /// Writes the wrong list as a root element holding one "p" element per ID, in list order,
        /// overwriting the file; LoadWrongData reads this format back.
        /// </summary>
        static public void SaveWrongData(string filename)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);

            XmlElement root = doc.CreateElement("wrong");
            doc.AppendChild(root);

            foreach (string ID in system_data.fdata_listwrong)
            {
                XmlNode item = doc.CreateElement("p");
                item.InnerText = ID;
                root.AppendChild(item);
            }
            doc.Save(filename);
        }

        /// <summary>
        /// Rebuilds the collected ID list from file in the same way as LoadWrongData, but filters
        /// the keys as it reads.
        /// </summary>
        static public void LoadCollectData(string filename)
        {
            system_data.fdata_listcollect.Clear();

            FileStream stream = new FileStream(filename, FileMode.OpenOrCreate);

            if (stream == null) return;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(stream);

                XmlNode root = doc.SelectSingleNode("collect");
                XmlNodeList item_list = root.ChildNodes;

                foreach (XmlNode item in item_list)
                {
                    string key = item.InnerText;
                    // Only keys containing "Judge", "Single" or "Multi" are kept, the same
                    // substrings GetSubject uses to pick a category; other text in the file is
                    // dropped.
                    if (key.Contains("Judge"))
                    {
                        system_data.fdata_listcollect.Add(key);
                    }

                    if (key.Contains("Single"))
                    {
                        system_data.fdata_listcollect.Add(key);
                    }

                    if (key.Contains("Multi"))
                    {
                        system_data.fdata_listcollect.Add(key);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex);
            }
            stream.Close();
        }

        /// <summary>
        /// Mirrors SaveWrongData for the collect list, using a "collect" root so LoadCollectData
        /// can find it.
        /// </summary>
        static public void SaveCollectData(string filename)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);

            XmlElement root = doc.CreateElement("collect");
            doc.AppendChild(root);

            foreach (string ID in system_data.fdata_listcollect)
            {
                XmlNode item = doc.CreateElement("p");
                item.InnerText = ID;
                root.AppendChild(item);
            }
            doc.Save(filename);
        }

        /// <summary>
        /// Serialises the whole bank into the layout LoadFromXml expects: a "thory" root with the
        /// three category nodes, each holding one "题" element per question, with the ID as an
        /// attribute.
        /// </summary>
        static public void SaveToXml(string filename)
        {
            XmlDocument doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(xmldecl);

            XmlElement root = doc.CreateElement("thory");
            doc.AppendChild(root);

            // All three category nodes are written even when a category is empty, so a reload
            // finds them and gets zero items.
            XmlNode nodejugde = doc.CreateElement("判断题");
            root.AppendChild(nodejugde);

            XmlNode nodesingle = doc.CreateElement("单选题");
            root.AppendChild(nodesingle);

            XmlNode nodemulti = doc.CreateElement("多选题");
            root.AppendChild(nodemulti);

            // Iterates the dictionary values, so questions come out in whatever order the
            // dictionary enumerates, not necessarily load order.
            foreach (FDJudge item in system_data.fdata_judge.Values)
            {
                XmlElement node = doc.CreateElement("题");
                node.SetAttribute("ID", item.ID);
                nodejugde.AppendChild(node);

                XmlNode child = doc.CreateElement("题目文字内容");
                // Only the title is trimmed; other text fields are written exactly as stored.
                child.InnerText = item.title.Trim();
                node.AppendChild(child);

                XmlNode childspicPath = doc.CreateElement("题目图片内容");
                childspicPath.InnerText = item.url_pic;
                node.AppendChild(childspicPath);

                child = doc.CreateElement("题目视频内容");
                child.InnerText = item.url_video;
                node.AppendChild(child);

                child = doc.CreateElement("分值");
                // Score and type are written as plain integers because the loaders read them back
                // with int.Parse.
                child.InnerText = item.score.ToString();
                node.AppendChild(child);

                child = doc.CreateElement("答案");
                child.InnerText = item.answer;
                node.AppendChild(child);

                child = doc.CreateElement("讲解");
                child.InnerText = item.explain;
                node.AppendChild(child);

                child = doc.CreateElement("类型");
                child.InnerText = item.type.ToString();
                node.AppendChild(child);

            }

            foreach (FDSingleSelect item in system_data.fdata_single.Values)
            {
                XmlElement node = doc.CreateElement("题");
                node.SetAttribute("ID", item.ID);
                nodesingle.AppendChild(node);

                XmlNode child = doc.CreateElement("题目文字内容");
                child.InnerText = item.title.Trim();
                node.AppendChild(child);

                XmlNode childspicPath = doc.CreateElement("题目图片内容");
                childspicPath.InnerText = item.url_pic;
                node.AppendChild(childspicPath);

                child = doc.CreateElement("题目视频内容");
                child.InnerText = item.url_video;
                node.AppendChild(child);

                child = doc.CreateElement("分值");
                child.InnerText = item.score.ToString();
                node.AppendChild(child);

                // Options sit under one option node with fixed child names; they are written A, B,
                // D, C, and because the loaders match children by name this order does not affect
                // reloading.
                XmlNode option = doc.CreateElement("选项");
                node.AppendChild(option);


                XmlElement optionitem = doc.CreateElement("optionA");
                optionitem.InnerText = item.optionA;
                option.AppendChild(optionitem);

                optionitem = doc.CreateElement("optionB");
                optionitem.InnerText = item.optionB;
                option.AppendChild(optionitem);

                optionitem = doc.CreateElement("optionD");
                optionitem.InnerText = item.optionD;
                option.AppendChild(optionitem);


                optionitem = doc.CreateElement("optionC");
                optionitem.InnerText = item.optionC;
                option.AppendChild(optionitem);

                child = doc.CreateElement("答案");
                child.InnerText = item.answer;
                node.AppendChild(child);

                child = doc.CreateElement("讲解");
                child.InnerText = item.explain;
                node.AppendChild(child);

                child = doc.CreateElement("类型");
                child.InnerText = item.type.ToString();
                node.AppendChild(child);

            }

            // Multi-select questions use the same element layout as single-select, so the two
            // loaders share one parsing shape.
            foreach (FDMultiSelect item in system_data.fdata_multi.Values)
            {
                XmlElement node = doc.CreateElement("题");
                node.SetAttribute("ID", item.ID);
                nodemulti.AppendChild(node);

                XmlNode child = doc.CreateElement("题目文字内容");
                child.InnerText = item.title.Trim();
                node.AppendChild(child);

                XmlNode childspicPath = doc.CreateElement("题目图片内容");
                childspicPath.InnerText = item.url_pic;
                node.AppendChild(childspicPath);

                child = doc.CreateElement("题目视频内容");
                child.InnerText = item.url_video;
                node.AppendChild(child);

                child = doc.CreateElement("分值");
                child.InnerText = item.score.ToString();
                node.AppendChild(child);

                XmlNode option = doc.CreateElement("选项");
                node.AppendChild(option);


                XmlElement optionitem = doc.CreateElement("optionA");
                optionitem.InnerText = item.optionA;
                option.AppendChild(optionitem);

                optionitem = doc.CreateElement("optionB");
                optionitem.InnerText = item.optionB;
                option.AppendChild(optionitem);

                optionitem = doc.CreateElement("optionD");
                optionitem.InnerText = item.optionD;
                option.AppendChild(optionitem);


                optionitem = doc.CreateElement("optionC");
                optionitem.InnerText = item.optionC;
                option.AppendChild(optionitem);

                child = doc.CreateElement("答案");
                child.InnerText = item.answer;
                node.AppendChild(child);

                child = doc.CreateElement("讲解");
                child.InnerText = item.explain;
                node.AppendChild(child);

                child = doc.CreateElement("类型");
                child.InnerText = item.type.ToString();
                node.AppendChild(child);

            }

            doc.Save(filename);
        }

        /// <summary>
        /// Parses each child of the judge section into an FDJudge and hands it to the store; each
        /// item has its own try, so one bad item is logged and skipped while the rest still load.
        /// </summary>
        static protected void LoadJudge(XmlNode root)
        {
            if (root == null) return;
            XmlNodeList item_list = root.ChildNodes;

            foreach (XmlNode item in item_list)
            {
                try
                {
                    FDJudge fdjudge = new FDJudge();

                    // The cast throws for any non-element child, such as a comment, and that child
                    // is skipped through the catch.
                    XmlElement xmlitem = (XmlElement)item;

                    fdjudge.ID = xmlitem.GetAttribute("ID");
                    XmlNodeList itemdata_list = xmlitem.ChildNodes;
                    // Children are matched by name, so their order is free and unknown names are
                    // ignored; a repeated name keeps the last value seen.
                    foreach (XmlNode itemdata in itemdata_list)
                    {
                        if (itemdata.Name.Equals("题目文字内容")) fdjudge.title = itemdata.InnerText;
                        if (itemdata.Name.Equals("题目图片内容")) fdjudge.url_pic = itemdata.InnerText;
                        if (itemdata.Name.Equals("题目视频内容")) fdjudge.url_video = itemdata.InnerText;

                        // A non-numeric score or type throws here, and the whole question is
                        // dropped because AddJudge is never reached.
                        if (itemdata.Name.Equals("分值")) fdjudge.score = int.Parse(itemdata.InnerText);
                        if (itemdata.Name.Equals("答案")) fdjudge.answer = itemdata.InnerText;
                        if (itemdata.Name.Equals("讲解")) fdjudge.explain = itemdata.InnerText;
                        if (itemdata.Name.Equals("类型")) fdjudge.type = int.Parse(itemdata.InnerText);

                    }
                    // Reached only when every field parsed; duplicate handling for an existing ID
                    // is up to the store's AddJudge.
                    system_data.AddJudge(fdjudge);
                }
                catch (Exception ex)
                {
                    Debug.LogWarning(ex);
                }
            }
        }



        /// <summary>
        /// Same per-item, exception-isolated parsing as LoadJudge, plus the four options nested one
        /// level deeper.
        /// </summary>
        static protected void LoadSingleSelect(XmlNode root)
        {
            if (root == null) return;
            XmlNodeList item_list = root.ChildNodes;

            foreach (XmlNode item in item_list)
            {
                try
                {
                    FDSingleSelect fdsingle = new FDSingleSelect();
                    XmlElement xmlitem = (XmlElement)item;

                    fdsingle.ID = xmlitem.GetAttribute("ID");
                    XmlNodeList itemdata_list = xmlitem.ChildNodes;
                    foreach (XmlNode itemdata in itemdata_list)
                    {
                        if (itemdata.Name.Equals("题目文字内容")) fdsingle.title = itemdata.InnerText;
                        if (itemdata.Name.Equals("题目图片内容")) fdsingle.url_pic = itemdata.InnerText;
                        if (itemdata.Name.Equals("题目视频内容")) fdsingle.url_video = itemdata.InnerText;

                        if (itemdata.Name.Equals("分值")) fdsingle.score = int.Parse(itemdata.InnerText);

                        // Option text is read only from inside the option node; option elements
                        // placed directly under the question are ignored.
                        if (itemdata.Name.Equals("选项"))
                        {
                            XmlNodeList childschild = itemdata.ChildNodes;
                            foreach (XmlNode childsItem in childschild)
                            {
                                if (childsItem.Name.Equals("optionA")) fdsingle.optionA = childsItem.InnerText;
                                if (childsItem.Name.Equals("optionB")) fdsingle.optionB = childsItem.InnerText;
                                if (childsItem.Name.Equals("optionC")) fdsingle.optionC = childsItem.InnerText;
                                if (childsItem.Name.Equals("optionD")) fdsingle.optionD = childsItem.InnerText;

                            }
                        }

                        if (itemdata.Name.Equals("答案")) fdsingle.answer = itemdata.InnerText;
                        if (itemdata.Name.Equals("讲解")) fdsingle.explain = itemdata.InnerText;
                        if (itemdata.Name.Equals("类型")) fdsingle.type = int.Parse(itemdata.InnerText);

                    }
                    system_data.AddSingleSelect(fdsingle);
                }
                catch (Exception ex)
                {
                    Debug.LogWarning(ex);
                }
            }
        }

        /// <summary>
        /// Identical in structure to LoadSingleSelect but builds FDMultiSelect objects and adds
        /// them through AddMultiSelect.
        /// </summary>
        static protected void LoadMultiSelect(XmlNode root)
        {
            if (root == null) return;
            XmlNodeList item_list = root.ChildNodes;

            foreach (XmlNode item in item_list)
            {
                try
                {
                    FDMultiSelect fdMulti = new FDMultiSelect();
                    XmlElement xmlitem = (XmlElement)item;

                    fdMulti.ID = xmlitem.GetAttribute("ID");
                    XmlNodeList itemdata_list = xmlitem.ChildNodes;
                    foreach (XmlNode itemdata in itemdata_list)
                    {
                        if (itemdata.Name.Equals("题目文字内容")) fdMulti.title = itemdata.InnerText;
                        if (itemdata.Name.Equals("题目图片内容")) fdMulti.url_pic = itemdata.InnerText;
                        if (itemdata.Name.Equals("题目视频内容")) fdMulti.url_video = itemdata.InnerText;

                        if (itemdata.Name.Equals("分值")) fdMulti.score = int.Parse(itemdata.InnerText);

                        if (itemdata.Name.Equals("选项"))
                        {
                            XmlNodeList childschild = itemdata.ChildNodes;
                            foreach (XmlNode childsItem in childschild)
                            {
                                if (childsItem.Name.Equals("optionA")) fdMulti.optionA = childsItem.InnerText;
                                if (childsItem.Name.Equals("optionB")) fdMulti.optionB = childsItem.InnerText;
                                if (childsItem.Name.Equals("optionC")) fdMulti.optionC = childsItem.InnerText;
                                if (childsItem.Name.Equals("optionD")) fdMulti.optionD = childsItem.InnerText;

                            }
                        }

                        if (itemdata.Name.Equals("答案")) fdMulti.answer = itemdata.InnerText;
                        if (itemdata.Name.Equals("讲解")) fdMulti.explain = itemdata.InnerText;
                        if (itemdata.Name.Equals("类型")) fdMulti.type = int.Parse(itemdata.InnerText);

                    }
                    system_data.AddMultiSelect(fdMulti);
                }
                catch (Exception ex)
                {
                    Debug.LogWarning(ex);
                }
            }
        }

        /// <summary>
        /// These counts read the keyed dictionaries, while the random pickers below draw from the
        /// list views of the store.
        /// </summary>
        static public int GetJudgeCount()
        {
            return system_data.fdata_judge.Count;
        }

        static public int GetSingleCount()
        {
            return system_data.fdata_single.Count;
        }

        static public int GetMultiCount()
        {
            return system_data.fdata_multi.Count;
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown ID; callers such as
        /// GetAllByTypeInCollect rely on that to skip stale IDs.
        /// </summary>
        static public FDJudge GetJudge(string key)
        {
            if (system_data.fdata_judge.ContainsKey(key)) return system_data.fdata_judge[key];
            return null;
        }

        static public FDSingleSelect GetSingle(string key)
        {
            if (system_data.fdata_single.ContainsKey(key)) return system_data.fdata_single[key];
            return null;
        }

        static public FDMultiSelect GetMulti(string key)
        {
            if (system_data.fdata_multi.ContainsKey(key)) return system_data.fdata_multi[key];
            return null;
        }

        /// <summary>
        /// Picks the category from a substring of the ID, checked in the order Judge, Single,
        /// Multi; for example "Single_7" goes to GetSingle. The key must not be null, since
        /// Contains is called on it directly.
        /// </summary>
        static public FSubject GetSubject(string key)
        {
            if (key.Contains("Judge")) return GetJudge(key);
            if (key.Contains("Single")) return GetSingle(key);
            if (key.Contains("Multi")) return GetMulti(key);

            return null;
        }

        // 返回指定数量的判断题
        static public List<FSubject> RandJudge(int count)
        {
            //滤除重复项
            List<FSubject> judge = new List<FSubject>();

            // Non-positive requests return an empty list before the bank is touched.
            if (count <= 0) return judge;

            List<FDJudge> flist = system_data.fdata_listjudge;
            // The request is clamped to the bank size, so asking for 50 from 20 questions returns
            // all 20 in random order.
            if (count > flist.Count) count = flist.Count;
            // This second check stops the loop below from indexing an empty list when the bank has
            // no judge questions.
            if (count <= 0) return judge;

            // Rejection sampling: picks random indices and keeps only items not yet chosen, until
            // count distinct items are collected. Drawing 3 of 10 usually finishes in a few
            // passes, but drawing nearly all items needs many retries near the end.
            do
            {
                // Unity's integer Range excludes the upper bound, so the index lies in 0..Count-1.
                int random = UnityEngine.Random.Range(0, flist.Count);

                FDJudge randJudge = flist[random];

                if (!judge.Contains(randJudge))
                {
                    judge.Add(randJudge);
                }

            } while (judge.Count < count);

            return judge;
        }

        //按类型返回
        static public List<FSubject> GetAllJudgeByType(int nType)
        {
            // Returns every judge question whose type equals nType, in list order; an empty list
            // if none match.
            List<FSubject> judge = new List<FSubject>();
            foreach (FDJudge item in system_data.fdata_listjudge)
            {
                if (item.type == nType) judge.Add(item);
            }

            return judge;
        }

        static public List<FSubject> GetAllMultiByType(int nType)
        {
            List<FSubject> judge = new List<FSubject>();
            foreach (FDMultiSelect item in system_data.fdata_listmulti)
            {
                if (item.type == nType) judge.Add(item);
            }

            return judge;
        }


        /// <summary>
        /// Same distinct random draw as RandJudge; on an empty bank the count clamps to 0 and the
        /// loop body never runs.
        /// </summary>
        static public List<FSubject> RandSingle(int count)
        {
            List<FSubject> single = new List<FSubject>();
            if (count <= 0) return single;

            List<FDSingleSelect> flist = system_data.fdata_listsingle;
            if (count > flist.Count) count = flist.Count;

            while (single.Count < count)
            {
                int random = UnityEngine.Random.Range(0, flist.Count);

                // Range already keeps the index below Count, so this check only guards the
                // indexing on the next line.
                if (random >= flist.Count) continue;

                FDSingleSelect randSingle = flist[random];

                if (!single.Contains(randSingle))
                {
                    single.Add(randSingle);
                }
            }

            return single;
        }

        /// <summary>
        /// Type filter over single-select questions, preserving list order.
        /// </summary>
        static public List<FSubject> GetAllSingleByType(int nType)
        {
            List<FSubject> single = new List<FSubject>();
            foreach (FDSingleSelect item in system_data.fdata_listsingle)
            {
                if (item.type == nType) single.Add(item);
            }

            return single;
        }

        /// <summary>
        /// Distinct random draw over multi-select questions, with count clamped to the bank size as
        /// in RandSingle.
        /// </summary>
        static public List<FSubject> RandMulti(int count)
        {
            List<FSubject> multi = new List<FSubject>();

            if (count <= 0) return multi;

            List<FDMultiSelect> flist = system_data.fdata_listmulti;
            if (count > flist.Count) count = flist.Count;

            while (multi.Count < count)
            {
                int random = UnityEngine.Random.Range(0, flist.Count);

                if (random >= flist.Count) continue;

                FDMultiSelect randMulti = flist[random];

                if (!multi.Contains(randMulti))
                {
                    multi.Add(randMulti);
                }
            }

            return multi;
        }


        /// <summary>
        /// Add and Remove keep each ID at most once in memory; nothing is written to disk until
        /// SaveWrongData or SaveCollectData is called.
        /// </summary>
        static public void AddWrongSubject(string ID)
        {
            if (!system_data.fdata_listwrong.Contains(ID)) system_data.fdata_listwrong.Add(ID);
        }

        static public void AddCollectSubject(string ID)
        {
            if (!system_data.fdata_listcollect.Contains(ID)) system_data.fdata_listcollect.Add(ID);
        }


        static public void RemoveWrongSubject(string ID)
        {
            if (system_data.fdata_listwrong.Contains(ID)) system_data.fdata_listwrong.Remove(ID);
        }

        static public void RemoveCollectSubject(string ID)
        {
            if (system_data.fdata_listcollect.Contains(ID)) system_data.fdata_listcollect.Remove(ID);
        }


        /// <summary>
        /// Resolves each collected ID through GetSubject, keeping only those still in the bank with
        /// the requested type. With the collect list ["Judge_1", "Multi_9"], Judge_1 of type 2 and
        /// Multi_9 missing from the bank, asking for type 2 returns just Judge_1.
        /// </summary>
        static public List<FSubject> GetAllByTypeInCollect(int nType)
        {
            List<FSubject> collect = new List<FSubject>();
            foreach (string key in system_data.fdata_listcollect)
            {
                FSubject sub = GetSubject(key);
                if (sub != null && sub.type == nType)
                {
                    collect.Add(sub);
                }
            }
            return collect;
        }

        /// <summary>
        /// Same resolution and filter as GetAllByTypeInCollect, applied to the wrong-answer list;
        /// results follow the order IDs were added.
        /// </summary>
        static public List<FSubject> GetAllByTypeInError(int nType)
        {
            List<FSubject> error = new List<FSubject>();
            foreach (string key in system_data.fdata_listwrong)
            {
                FSubject sub = GetSubject(key);
                if (sub != null && sub.type == nType)
                {
                    error.Add(sub);
                }
            }
            return error;
        }
    }
}
