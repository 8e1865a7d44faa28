/*
 * Lists every map from MapContral as a button, marks the map in use, and switches maps on click.
 * Awake initializes MapContral so that Start can read mDic_map. Start clones the first Content
 * child once per map and then wires each button. mUsingList holds one in-use flag per slot, and
 * UpdatePanel turns those flags and each map's unlock state into colours and the "Using" marker.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UniRx;

public class MapPanel : BasePanel
{
    List<Transform> mlist = new List<Transform>(3);
    List<bool> mUsingList = new List<bool>(3);
    private void Awake()
    {

        MapContral.Intance.Init();
    }
    private void Start()
    {
        transform.Find("Close").GetButton().onClick.AddListener(() =>
        {
            UIPanelManager.Instance.PopPanel();
        });
        Dictionary<int, Map_hourse> dic = MapContral.Intance.mDic_map;
        Transform item = transform.Find("Scroll View/Viewport/Content").GetChild(0);
        // One slot per map entry. Slot 0 reuses the template child, and the others are clones
        // placed under the same parent.
        for (int i = 0; i < dic.Keys.Count; i++)
        {
            Transform mitem;
            if (i == 0)
            {
                mitem = item;
            }
            else
            {
                mitem = Instantiate(item, item.parent);
            }
            mlist.Add(mitem);
            mUsingList.Add(false);
        }
        foreach (var dicItem in dic)
        {
            // Map IDs are treated as 1-based and contiguous. ID 3 goes to slot 2, and an ID larger
            // than the map count would index past mlist.
            int index = dicItem.Value.ID - 1;
            Transform mbtnItem = mlist[index];
            if (dicItem.Value.Using)
            {
                mUsingList[index] = true;
            }
            else
            {
                mUsingList[index] = false;
            }
            // This is called on every loop pass, so the view is refreshed again after each map is
            // read.
            UpdatePanel();
            mbtnItem.GetButton().onClick.AddListener(() =>
            {
                // Clicking the map already in use does nothing.
                if (mUsingList[index])
                {
                    return;
                }
                mUsingList[index] = true;
                MapContral.Intance.MapChange(dicItem.Value.ID);
                // Clears every other flag, so only one map is marked as in use.
                for (int j = 0; j < mUsingList.Count; j++)
                {
                    if (j == index)
                    {
                        continue;
                    }
                    mUsingList[j] = false;
                }
                UpdatePanel();
            });
        }

    }
    public override void OnExit()
    {
        base.OnExit();
        // The panel is destroyed on exit, so the next open rebuilds the list from MapContral.
        UIPanelManager.Instance.DestroyPanel(PanelType.MapPanel);
    }
    private void UpdatePanel()
    {
        foreach (var item in MapContral.Intance.mDic_map)
        {
            int index = item.Value.ID - 1;
            if (item.Value.IsUnlock)
            {
                mlist[index].GetButton().enabled = true;
                mlist[index].GetImage().color = Color.white;
            }
            else
            {
                mlist[index].GetButton().enabled = false;
                mlist[index].GetImage().color = Color.black;
            }
        }
        for (int i = 0; i < mUsingList.Count; i++)
        {
            if (mUsingList[i])
            {
                Transform item = mlist[i];
                item.GetImage().color = UnityEngine.Color.yellow;
                item.transform.Find("Using").ShowCanvasGroup();
            }
            else
            {
                Transform item = mlist[i];
                item.transform.Find("Using").HideCanvasGroup();

                // Resets the yellow tint a slot may have kept from an earlier use, based on
                // whether its button is enabled.
                item.GetImage().color = item.GetButton().enabled == true ? Color.white : Color.black;
            }
        }
    }
}
