/*
 * Sets up a road car. On Start it hides every child, reads a numeric id from its object name and
 * attaches a colored trail effect chosen by which static id list holds that id. When its 2D
 * trigger meets an object named "goal", it reports its level to GameView.CarGoal.
 */
using UnityEngine;
using System.Collections.Generic;
public class RoadCar : MonoBehaviour
{
    public int m_CarId;
    public int m_CarLv = 1;
    public int m_ParkSpaceId;
    //红色尾巴
    static List<int> mRedList = new List<int>()
    {
        1,14,16,20,26,29,38,48,52,53,66,71,75,77,83,86,88
    };
    static List<int> mBlueList = new List<int>()
    {
        2,9,23,24,34,40,42,44,47,58,67,68,73,74,82,84,87,90
    };
    static List<int> mBreakList = new List<int>()
    {
        6,11
    };
    static List<int> mYellowList = new List<int>()
    {
        5,8,11,18,35,39,56
    };
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        // A clone named "RoadCar_12(Clone)" loses its prefix and suffix, leaving "12", which
        // parses to 12.
        int l_Id = TryParseExtension.TryParseInt(transform.name.Replace("RoadCar_", "").Replace("(Clone)", ""));
        GameObject l_TrailObj;
        // The order of checks settles overlaps: id 11 is in both the break and yellow lists and
        // gets the break trail. Ids in no list fall through to violet.
        if (mRedList.Contains(l_Id))
        {
            l_TrailObj = EffectManager.Instance.CarTrail_red;
        }
        else if(mBlueList.Contains(l_Id))
        {
            l_TrailObj = EffectManager.Instance.CarTrail_blue;
        }
        else if (mBreakList.Contains(l_Id))
        {
            l_TrailObj = EffectManager.Instance.CarTrail_break;
        }
        else if (mYellowList.Contains(l_Id))
        {
            l_TrailObj = EffectManager.Instance.CarTrail_yellow;
        }
        else 
        {
            l_TrailObj = EffectManager.Instance.CarTrail_violet;
        }

        // Parenting the trail at local zero places it on the car's origin, so it follows the car.
        l_TrailObj.transform.SetParent(transform);
        l_TrailObj.transform.localPosition = Vector3.zero;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only an exact name match counts as reaching the goal; m_CarLv defaults to 1.
        if (collision.transform.name == "goal")
        {
            GameView.Instance.CarGoal(m_CarLv);
        }
    }

}
