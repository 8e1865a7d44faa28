/*
 * A close button that fades out TrdPage and then destroys its parent. A click removes the page's
 * particle systems and fades every Image, Text and Spine skeleton under it over 0.17 s. The page
 * then shrinks while its parent's Image fades over 0.23 s, and after 0.4 s the parent object is
 * destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrdPageClose : MonoBehaviour
{
    public GameObject TrdPage;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(onClick);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void onClick()
    {
        if (TrdPage == null)
        {
            return;
        }

        foreach (var item in TrdPage.GetComponentsInChildren<ParticleSystem>())
        {
            // Destroy(item) removes only the ParticleSystem component, not its GameObject, so the
            // effects vanish at once instead of fading.
            Destroy(item);
        }

        foreach (var item in TrdPage.GetComponentsInChildren<Image>())
        {
            item.DOFade(0,0.17f);
        }

        foreach (var item in TrdPage.GetComponentsInChildren<Text>())
        {
            item.DOFade(0, 0.17f);
        }

        foreach (var item in TrdPage.GetComponentsInChildren<Spine.Unity.SkeletonAnimation>())
        {
            DOTween.To(() => item.skeleton.a, x => item.skeleton.a = x, 0f, 0.17f);
        }

        // This requires the page's parent to carry an Image component.
        DOTween.Sequence().Append(TrdPage.transform.DOScale(new Vector3(0.5f, 0.5f, 0), 0.17f)).Append(TrdPage.transform.parent.GetComponent<Image>().DOFade(0, 0.23f));
        // The 0.4 s delay equals the 0.17 s shrink plus the 0.23 s fade, so destruction waits
        // until that sequence ends.
        DOTween.Sequence().AppendInterval(0.4f).AppendCallback(() => {
            Destroy(TrdPage.transform.parent.gameObject);
        });
    }
}
