/*
 * Shows a random face sprite in a frame that tweens to 2.5 scale over 0.25 seconds when shown and
 * snaps to zero scale when hidden; Start hides it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FaceContral : MonoBehaviour
{
    public Sprite[] FaceSprites;
    public Image Face;
    public Transform Frame;
    private Vector3 mDefaultScale;
    private void Start()
    {
        mDefaultScale = Frame.localScale;
        Hide();
    }

    public void UpdateFace()
    {
        // The int overload excludes the upper bound, so index runs from 0 to Length - 1.
        int index = Random.Range(0,FaceSprites.Length);
        Face.SetImage(FaceSprites[index]);
    }

    public void Show()
    {
        Frame.DOScale(new Vector3(2.5f, 2.5f, 2.5f),0.25f);
    }

    public void Hide()
    {
        Frame.DOScale(Vector3.zero,0);
    }

}
