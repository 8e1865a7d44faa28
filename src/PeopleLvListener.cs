/*
 * Shows a lock or unlock sprite on an icon that requires a player level. One second after Start it
 * compares the user level with UnlockLv. If the icon is unlocked, it hides the "Text" label at
 * once. Otherwise it subscribes to PlayerLv and makes the same switch once the level is reached.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 等级解锁
/// </summary>
public class PeopleLvListener : MonoBehaviour
{
    public Sprite LockSprite;
    public Sprite UnlockSprite;
    public int UnlockLv;
    Transform mUnlockText;

    // Start is called before the first frame update
    void Start()
    {
        mUnlockText = transform.Find("Text");
        // The label is optional for setting its text, but both unlock paths below hide it.
        if (mUnlockText!=null)
        {
            mUnlockText.GetText().text = $"{UnlockLv}级解锁";
        }
      
        Observable.Timer(System.TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            var isUnlock = UnlockLv <= ControlsBase<UserBaseInfoControl>.Instance.getLv();
            transform.GetImage().sprite = isUnlock ? UnlockSprite : LockSprite;
            transform.GetImage().SetNativeSize();
            if (!isUnlock)
            {
                // A UniRx ReactiveProperty emits its current value on subscribe, so Listener also
                // runs once right away.
                Sender.PlayerLv.Subscribe(lv =>
                {
                    Listener();

                }).AddTo(this);
            }
            else
            {
                mUnlockText.HideCanvasGroup();
                mIsUnlock = true;
            }

        }).AddTo(this);
       

    }
    bool mIsUnlock = false;
    void Listener()
    {
        // Once the sprite has switched, later level changes do nothing.
        if (mIsUnlock)
        {
            return;
        }
        if(Sender.PlayerLv.Value >= UnlockLv)
        {
            mIsUnlock = true;
            transform.SetTransfromImage(UnlockSprite);
            mUnlockText.HideCanvasGroup();
        }
    }
}
