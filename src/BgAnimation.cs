/*
 * Fades the attached Image to transparent black over half a second, then deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BgAnimation : MonoBehaviour
{
    public void Hide()
    {
        GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.5f)
        .OnComplete(() => { gameObject.SetActive(false); });
    }
}
