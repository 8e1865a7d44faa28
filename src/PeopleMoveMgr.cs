/*
 * Provides one shared instance, created on the first read of Instance; later reads return the same
 * object.
 */
using UnityEngine;

/// <summary>
/// 直线人员
/// </summary>
public class PeopleMoveMgr
{
    #region 单例
    static PeopleMoveMgr mInstance;
    public static PeopleMoveMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new PeopleMoveMgr();
            }
            return mInstance;
        }
    }

    public PeopleMoveMgr()
    {

    }
    #endregion

    private void Init()
    {

    }

    private void AutoContralPeople()
    {

    }

    
}
