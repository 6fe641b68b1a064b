/*
 * Reads question data from XML and text assets under "timu/" in Resources into the public lists,
 * then builds NGUI prefab grids from those lists. The XML loaders fill lsXmlData with one string
 * per record or lsLabelText with three strings per record. A caller then passes those lists to
 * ShowInfoChapter or ShowInfoDetail. GetRuleText splits a rule text into pages in lsRule, and
 * ShowInfoRuleTextDetail shows one of those pages at a time by 1-based page number. Both
 * ShowInfoDetail overloads write the shared field curtotal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class ITFInfoFrame
{

    /// <summary>
    /// One string per child of the "strings" root, filled by the four-argument LoadXMLFile and
    /// replaced on each successful load.
    /// </summary>
    public List<string> lsXmlData = new List<string>();
    /// <summary>
    /// Rule text pages built by GetRuleText, each normally about 19 display lines.
    /// </summary>
    public List<string> lsRule = new List<string>();    
    /// <summary>
    /// Three-field records filled by the six-argument LoadXMLFile.
    /// </summary>
    public List<LabelText> lsLabelText= new List<LabelText>(); 

    public void LoadXMLFile(string path, string key1, string key2)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, loading never fetches external DTDs or entities referenced by the XML.
        xmlDoc.XmlResolver = null;
        //读取文件  
        TextAsset txt = (TextAsset)Resources.Load("timu/" + path);
        if (txt == null)
        {
            // A missing asset returns before the list is cleared, so lsXmlData keeps whatever an
            // earlier load put in it.
            return;
        }
        else
        {
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(txt.text);
            MemoryStream stream = new MemoryStream(byteArray);
            stream.Flush();
            xmlDoc.Load(stream);
            stream.Close();
        }
      
        //找到根元素  
        XmlNode root = xmlDoc.SelectSingleNode("strings"); 
        lsXmlData.Clear();
        foreach (XmlElement node in root.ChildNodes) //遍历所有子节点  
        {   
            // key2 is an XPath relative to each record; every record must contain a match, since
            // target is used without a null check.
            XmlNode target = node.SelectSingleNode(key2);
           lsXmlData.Add(target.InnerText);
       }
   }

    /// <summary>
    /// Loads the same kind of file as the other overload, but takes three fields per record, from
    /// key2, key3 and key4 into text1, text2 and text3 in that order. A missing asset leaves
    /// lsLabelText unchanged.
    /// </summary>
    public void LoadXMLFile(string path, string key1, string key2, string key3, string key4)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        //读取文件  
        TextAsset txt = (TextAsset)Resources.Load("timu/" + path);
        if (txt == null)
        {
            return;
        }
        else
        {    
            byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(txt.text);
            MemoryStream stream = new MemoryStream(byteArray);
            stream.Flush();
            xmlDoc.Load(stream);
            stream.Close();
        }

        //找到根元素  
        XmlNode root = xmlDoc.SelectSingleNode("strings");
        lsLabelText.Clear();       
        foreach (XmlElement node in root.ChildNodes) //遍历所有子节点  
        {
            LabelText tempLabelText = new LabelText();
           
            XmlNode target = node.SelectSingleNode(key2);
            tempLabelText.text1 = target.InnerText;

            XmlNode target1 = node.SelectSingleNode(key3);
            tempLabelText.text2 = target1.InnerText;

            XmlNode target2 = node.SelectSingleNode(key4);
            tempLabelText.text3 = target2.InnerText;

             lsLabelText.Add(tempLabelText);
        }
    }

    /// <summary>
    /// Creates one targetName prefab per string and numbers its label from 1. Items fill rows of
    /// row items, with x going left and y going down; for example row=3, width=100, height=50, i=4
    /// gives (-100, -50, -1).
    /// </summary>
    public void ShowInfoChapter(string targetName, Transform parent, int row, int width, int height, List<string> lsStr, string fuctionName, GameObject fuctionTarget)
    {
        //科目1,大章节目录介绍
        GameObject subjectPrefab = Resources.Load("Prefabs/UI/" + targetName) as GameObject;
        for (int i = 0; i < lsStr.Count; i++)
        {
            GameObject go = Object.Instantiate(subjectPrefab) as GameObject;
            go.name = targetName + i;
            go.transform.parent = parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(i%row*-width, i/row * -height,-1);
            UIButtonMessage tempFunction = go.GetComponent<UIButtonMessage>();
            tempFunction.functionName = fuctionName;
            tempFunction.target = fuctionTarget;
            go.GetComponentInChildren<UILabel>().text = (i+1)+"、"+lsStr[i];
        }
    }

    /// <summary>
    /// Same layout as the other overload, but writes the title into Label1 and the count from
    /// idcount[i] into Label2, so idcount needs at least lsStr.Count entries.
    /// </summary>
    public void ShowInfoChapter(string targetName, Transform parent, int row, int width, int height,List<string> lsStr,List<int> idcount, string fuctionName, GameObject fuctionTarget)
    {
        //科目1,小章节目录介绍
        GameObject subjectPrefab = Resources.Load("Prefabs/UI/" + targetName) as GameObject;
        for (int i = 0; i < lsStr.Count; i++)
        {
            GameObject go = Object.Instantiate(subjectPrefab) as GameObject;
            go.name = targetName + i;
            go.transform.parent = parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(i % row * -width, i / row * -height, -1);
            UIButtonMessage tempFunction = go.GetComponent<UIButtonMessage>();
            tempFunction.functionName = fuctionName;
            tempFunction.target = fuctionTarget;
            go.transform.FindChild("Label1").GetComponent<UILabel>().text = (i + 1) + "、" + lsStr[i];
            go.transform.FindChild("Label2").GetComponent<UILabel>().text = "共" +idcount[i]+"题";
        }
    }

    /// <summary>
    /// Item count of the page most recently drawn by either ShowInfoDetail overload.
    /// </summary>
    int curtotal;
    
    #region lsStr只有一个参数
    //totalCount分页每页有几个图,row每行几个图，width列之间宽度,heigh行之间高度。scaleX图片缩放的大小，scaleY
    public void ShowInfoDetail(string texturePath, Transform parent, Vector3 offset, int totalCount, int row, int width, int height, int scaleX, int scaleY, List<string> lsStr, int curPage)
    {
        //科目1,详细介绍
        GameObject subjectPrefab = Resources.Load("Prefabs/UI/DetailInfo1") as GameObject;
        int listCount = lsStr.Count;//本科目总共几个题
        // curPage is 1-based. For 23 items at totalCount 10, pageCount is 3, so pages 1 and 2 draw
        // 10 items each and page 3 draws 23 % 10 = 3 items, namely items 20 to 22.
        int pageCount = Mathf.CeilToInt(listCount / ((float)totalCount));
        if (curPage <= pageCount - 1)
        {
            curtotal = totalCount;
        }
        else
        {
            // When the count divides evenly, for example 20 items at 10 per page, the last page is
            // full instead of empty.
            if (listCount % totalCount != 0)
            {
                curtotal = listCount % totalCount;
            }
            else
            {
                curtotal = totalCount;
            }
        }
        for (int i = 0; i < curtotal; i++)
        {
            GameObject go = Object.Instantiate(subjectPrefab) as GameObject;
            // The name and the list index both use the item's position across all pages, not its
            // place on this page.
            go.name = "texture" + (i + (curPage - 1) * totalCount);
            go.transform.parent = parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(i % row * width, i / row * -height, -1) + offset;

            UITexture tempUITexture = go.GetComponentInChildren<UITexture>();
            tempUITexture.transform.localScale = new Vector3(scaleX, scaleY, 1);
            UILabel tempLabel = go.GetComponentInChildren<UILabel>();
            // Puts the label under the texture; scaleY is integer-divided, so scaleY=101 gives
            // -50-10=-60.
            tempLabel.transform.localPosition = new Vector3(0,- scaleY/2-10, 0);
            tempLabel.text = lsStr[i + (curPage - 1) * totalCount];

            // The texture file number is 1-based across all pages, so item 0 of page 3 at 10 per
            // page loads texturePath + "21".
            tempUITexture.mainTexture = Resources.Load("timu/" + texturePath + (i + 1 + (curPage - 1) * totalCount)) as Texture;          
        }
    }
    #endregion

    #region lsStr是多个参数
    //totalCount分页每页有几个图,row每行几个图，width列之间宽度,heigh行之间高度。scaleX图片缩放的大小，scaleY
    public void ShowInfoDetail(string texturePath, Transform parent, Vector3 offset,int totalCount, int row, int width, int height, int scaleX, int scaleY, List<LabelText> lsStr, int curPage)
    {
        //科目1,详细介绍
        GameObject subjectPrefab = Resources.Load("Prefabs/UI/DetailInfo2") as GameObject;
        int listCount = lsStr.Count;//本科目总共几个题
        int pageCount = Mathf.CeilToInt(listCount / ((float)totalCount));
        if (curPage <= pageCount - 1)
        {
            curtotal = totalCount;
        }
        else
        {
            if (listCount % totalCount != 0)
            {
                curtotal = listCount % totalCount;
            }
            else
            {
                curtotal = totalCount;
            }
        }

        for (int i = 0; i < curtotal; i++)
        {
            GameObject go = Object.Instantiate(subjectPrefab) as GameObject;
            go.name = "texture" + (i + (curPage - 1) * totalCount);
            go.transform.parent = parent;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(i % row * width, i / row * -height, -1)+offset;

            UITexture tempUITexture = go.GetComponentInChildren<UITexture>();
            tempUITexture.transform.localScale = new Vector3(scaleX, scaleY, 1);
            tempUITexture.mainTexture = Resources.Load("timu/" + texturePath + (i + 1 + (curPage - 1) * totalCount)) as Texture;
            Transform info = go.transform.FindChild("Info");
            // The Info block sits at -scaleY/2+30, so the labels overlap the bottom of the texture
            // instead of sitting below it.
            info.localPosition = new Vector3(0,- scaleY / 2+30, 0);
            UILabel tempLabel1 = info.FindChild("Label1").GetComponent<UILabel>();
            tempLabel1.text = lsStr[i + (curPage - 1) * totalCount].text1;

            UILabel tempLabel2 = info.FindChild("Label2").GetComponent<UILabel>();
            tempLabel2.text = lsStr[i + (curPage - 1) * totalCount].text2;

            UILabel tempLabel3 = info.FindChild("Label3").GetComponent<UILabel>();
            tempLabel3.text = lsStr[i + (curPage - 1) * totalCount].text3;
        }
    }
    #endregion

    
    //读取规则txt
    public void GetRuleText(string pathName)
    {
        TextAsset binAsset = Resources.Load("timu/law/"+pathName) as TextAsset;
        string romText;
        int line = 0;
        int strlenth = 42;
        int strline = 19;
        lsRule.Clear();
        string strPerPageText = string.Empty;
        int pageCount = 0;
        // Splitting on '\n' alone keeps any '\r' at the end of a line, where it counts toward the
        // 42 characters.
        string[] lineStr = binAsset.text.Split('\n');
        foreach (string str in lineStr)
        {
            romText = str;
            // The page check runs before each source line is added, so a long line that wraps near
            // the end can push a page past 19 lines.
            if (line >= strline)
            {
                pageCount++;
                lsRule.Add(strPerPageText);
                line = 0;
                strPerPageText = string.Empty;
            }
            if (romText.Length > strlenth)
            {
                while (romText.Length > strlenth)
                {
                    strPerPageText += romText.Substring(0, strlenth);
                    strPerPageText += "\n";
                    line++;
                    romText = romText.Substring(strlenth, romText.Length - strlenth);
                }
                strPerPageText += romText;
            }
            else
            {
                strPerPageText += romText;
            }
            strPerPageText += "\n";
            line++;
        }
        // Adds the leftover text as the last page; every source line adds a newline, so even an
        // empty file yields one page.
        if (strPerPageText != null && strPerPageText.Length > 0)
        {
            pageCount++;
            lsRule.Add(strPerPageText);
            line = 0;
            strPerPageText = string.Empty;
        }
    }

    /// <summary>
    /// Adds a new "Rule" instance under parent on every call and shows page str[curPage-1], so
    /// curPage is 1-based and must not exceed the page count.
    /// </summary>
    public void ShowInfoRuleTextDetail(Transform parent, List<string> str, int curPage)
    {
        //科目1、规则介绍
        GameObject subjectPrefab = Resources.Load("Prefabs/UI/Rule") as GameObject;
        GameObject go = Object.Instantiate(subjectPrefab) as GameObject;
        go.name = "Rule";
        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        UILabel tempLabel = go.GetComponentInChildren<UILabel>();
        tempLabel.text = str[curPage-1];
    }

    /// <summary>
    /// One XML record's three values, in key2, key3, key4 order.
    /// </summary>
    public class LabelText
    {
        public string text1;
        public string text2;
        public string text3;
    }
}
