/*
 * Runs a gift box that wobbles every second until it is opened, either by a tap or automatically
 * after ten seconds. Opening shakes the box and then plays a sound. It then spawns an opening
 * effect where the box sits, calls GameView's CarGift, runs the callbacks registered through
 * SetDelete and destroys the box.
 */
using System;

using DG.Tweening;

using UniRx;

using UnityEngine;
using UnityEngine.UI;

namespace Atom
{
    public class Gift : MonoBehaviour
    {
        private Action mAction;

        public Transform BoxIcon;
        public Transform BoxBg;
        public void SetDelete(Action action)
        {
            // Callbacks accumulate with +=, so each call adds one more to run on opening.
            mAction += action;
        }

        private bool mStaratClick;
        public void ClickGift()
        {
            // Opens once: a tap and the 10-second timer can both call this.
            if (mStaratClick) return;
            mStaratClick = true;
            // Stops further taps from reaching the box during the shake.
            GetComponent<Image>().raycastTarget = false;
            transform.DOShakePosition(1f* Time.timeScale, new Vector3(10, 10, 0), 10, 90, false, true).SetEase(Ease.Linear);
            // The delay equals the shake length (1 * Time.timeScale), so the box opens as the
            // shake ends.
            DOTween.Sequence().AppendInterval(1f*Time.timeScale).AppendCallback(() =>
            {
                AudioManager.PlayEffectAudio("lvup", false, false);
                var effect = Instantiate<GameObject>(ResourcesLoad.Load<GameObject>("Prefab/Effect/bs/effect_baohekai"));
                effect.transform.SetParent(transform.parent.transform, false);
                effect.transform.localPosition = this.transform.localPosition;
                ViewBase<GameView>.Instance.CarGift();
                if (mAction != null)
                {
                    mAction();
                }
                Destroy(this.gameObject);
            });

        }

        void Start()
        {
            Observable.Timer(TimeSpan.FromSeconds(10f))
                .Subscribe(_ =>
                {
                    ClickGift();
                })
                .AddTo(this);

            // The mStaratClick filter stops the wobble once opening starts. Both subscriptions end
            // with this component through AddTo.
            Observable.Interval(TimeSpan.FromSeconds(1f)).Where(_ => mStaratClick == false)
                .Subscribe(x =>
                {
                    Ani();
                })
                .AddTo(this);
        }

        private void Ani()
        {
            // The five steps total 0.4 seconds (0.05+0.1+0.1+0.1+0.05), which is shorter than the
            // one-second interval, and they end back at zero rotation.
            DOTween.Sequence().Append(BoxIcon.DOLocalRotate(new Vector3(0, 0, -10), 0.05f))
                .Append(BoxIcon.DOLocalRotate(new Vector3(0, 0, 10), 0.1f))
                .Append(BoxIcon.DOLocalRotate(new Vector3(0, 0, -10), 0.1f))
                .Append(BoxIcon.DOLocalRotate(new Vector3(0, 0, 10), 0.1f))
                .Append(BoxIcon.DOLocalRotate(new Vector3(0, 0, 0), 0.05f));
        }
    }
}
