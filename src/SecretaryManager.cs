/*
 * Lazily created singleton that builds three helpers with fixed names and numbers. It checks each
 * helper's unlock against the user level once at construction and again whenever Sender.PlayerLv
 * emits.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class SecretaryManager
{
    private static SecretaryManager mInstace;
    public static SecretaryManager Instance
    {
        get
        {
            if(mInstace == null)
            {
                mInstace = new SecretaryManager();
            }
            return mInstace;
        }
    }

    public List<Helper> mHelperList = new List<Helper>(3);

    public SecretaryManager()
    {
        HelperInit();
        // The emitted level is not used; CheckUnlock reads the level again from
        // UserBaseInfoControl.
        Sender.PlayerLv.Subscribe(lv => {

            CheckUnlock();
        });
    }

    public void Init()
    {

    }

    private void HelperInit()
    {
        Helper_mier mier = new Helper_mier("蜜儿", 1, 0, "接电话", 100, 1000000);
        Helper_jingjing jingjing = new Helper_jingjing("晶晶", 2, 11, "处理文件", 1, 30);
        Helper_siyan siyan = new Helper_siyan("思嫣", 3, 15, "接待访客", 800, 1000000);

        mHelperList.Add(mier);
        mHelperList.Add(jingjing);
        mHelperList.Add(siyan);
        // Runs after all three helpers are in the list, so each one gets its unlock state at
        // construction.
        CheckUnlock();
    }

    private void CheckUnlock()
    {
        foreach (Helper helper in mHelperList)
        {
            // The level is read again for each helper, always from UserBaseInfoControl.
            int mUseLv = ControlsBase<UserBaseInfoControl>.Instance.getLv();
            helper.CheckUnlock(mUseLv);
        }
    }

    public Helper GetHelperInfo(int i)
    {
        // Index follows insertion order, 0 to 2; any other index throws
        // ArgumentOutOfRangeException.
        return mHelperList[i];
    }
}
