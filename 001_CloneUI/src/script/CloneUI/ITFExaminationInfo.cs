/*
 * Builds a numbered grid of question blocks from the "Block" prefab under one parent. Each block
 * reports clicks to a caller-given receiver and method.
 */
using UnityEngine;

public class ITFExaminationInfo
{
    public void CloneTopicBlock(Transform parent, int count, string fuctionName, GameObject receiverTarget)
    {
        GameObject TopicPrefab = Resources.Load("Prefabs/UI/Block") as GameObject;
        for (int i = 0; i < count; i++)
        {
            GameObject go = Object.Instantiate(TopicPrefab) as GameObject;
            go.transform.parent = parent;
            go.name = "Block" + i;
            go.transform.localScale = Vector3.one;
            // Fifteen blocks go in each row, 52 apart across and 45 apart downward; for example
            // i=16 gives column 1, row 1, so (52, -45, 0).
            go.transform.localPosition = new Vector3(i % 15 * 52, i / 15 * -45, 0);
            go.GetComponentInChildren<UILabel>().text = (i + 1).ToString();
            // Every block shares the same parent as its radio root, so NGUI lets only one block in
            // the grid be checked at a time.
            go.GetComponent<UICheckbox>().radioButtonRoot = parent;
            UIButtonMessage tempFunction = go.GetComponent<UIButtonMessage>();
            tempFunction.functionName = fuctionName;
            tempFunction.target = receiverTarget;
        }

    }
}
