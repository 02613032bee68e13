/*
 * Plays a one-shot burst effect. The child renderer stays hidden from Awake until Show is called.
 * Show grows the object by ScaleFactor while fading the material's alpha to zero, using the same
 * time and ease for both. When the fade completes, it deactivates the renderer's object.
 */
using UnityEngine;
using DG.Tweening;

public class RadialEffect : MonoBehaviour
{
    public float AnimTime;
    public float ScaleFactor;
    public Ease ease;

    MeshRenderer mesh;

    void Awake()
    {
        mesh = GetComponentInChildren <MeshRenderer>();
        mesh.enabled = false;
    }

    public void Show()
    { 
        Vector3 scale = transform.localScale;
        // The target scale is relative to the current scale, so a ScaleFactor of 3 on a scale of
        // (1,1,1) gives (3,3,3), and calling Show twice compounds the growth.
        scale *= ScaleFactor;

        transform.DOScale(scale, AnimTime).SetEase(ease);

        mesh.enabled = true;
        Color colorFromShow = mesh.material.color;
        colorFromShow.a = 0;
        mesh.material.DOColor(colorFromShow, AnimTime).SetEase(ease).onComplete += () => { mesh.gameObject.SetActive(false); };
    }
}
