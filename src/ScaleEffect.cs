/*
 * Pops a UI element in from zero to full scale, and can optionally shrink it back to zero after a
 * delay. Hide is only reached through the completion callback of Show.
 */
using DG.Tweening;

using UnityEngine;

public class ScaleEffect : MonoBehaviour
{
    [Header("Anim parameters")]
    public float showAnimTime = .5f;

    public float hideDelay = 1f;
    public float hideAnimTime = .2f;
    public Ease showAnimEase = Ease.OutElastic;
    public Ease hideAnimEase = Ease.OutSine;

    public void Show(bool hideOnComplete)
    {
        RectTransform rectTransform = GetComponent <RectTransform>();
        // Killing running tweens first stops an earlier pop or pending hide from fighting the new
        // one when Show is called again quickly.
        rectTransform.DOKill();

        rectTransform.localScale = Vector3.zero;


        var start = rectTransform.DOScale(1f, showAnimTime).SetEase(showAnimEase);
        if (hideOnComplete)
            start.OnComplete(Hide);        
    }

    private void Hide()
    {
        RectTransform rectTransform = GetComponent <RectTransform>();
        rectTransform.DOScale(0f, hideAnimTime).SetDelay(hideDelay).SetEase(hideAnimEase);
    }
}
