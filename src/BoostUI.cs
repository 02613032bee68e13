/*
 * Animates outer and inner ring images for a boost display. The index chooses between filling
 * rings, collapsing them, or a full burst.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BoostUI : MonoBehaviour
{
    public Image[] OuterRings;
    public Image[] InnerRings;

    /// <summary>
    /// Needs at least three OuterRings for indices 0 to 2. Indices above 2 do nothing.
    /// </summary>
    public void TriggerRinds(int index)
    {
        // -1 shrinks every outer ring to nothing over half a second.
        if (index == -1)
        {
            for (int i = 0; i < OuterRings.Length; i++)
            {
                OuterRings[i].rectTransform.DOScale(Vector3.zero, 0.5f);
            }

            return;
        }

        // Any value below -1 plays the burst. Lower rings snap to full and the last grows in, then
        // all outer rings shrink and fade, while inner rings expand to double size and fade out.
        if (index <= -2)
        {
            for (int i = 0; i < OuterRings.Length-1; i++)
            {
                OuterRings[i].enabled = true;
                OuterRings[i].rectTransform.localScale = Vector3.one;
            }

            OuterRings[OuterRings.Length - 1].enabled = true;
            OuterRings[OuterRings.Length - 1].rectTransform.localScale = Vector3.zero;
            OuterRings[OuterRings.Length - 1].color = Color.white;
            
            OuterRings[OuterRings.Length - 1].rectTransform.DOScale(Vector3.one, 0.5f).OnComplete(() => {
                for (int i = 0; i < OuterRings.Length; i++)
                {
                    OuterRings[i].rectTransform.DOScale(Vector3.zero, 0.3f);
                    Color outC = Color.white;
                    outC.a = 0f;
                    OuterRings[i].DOColor(outC, 0.2f);
                }
            }); 


            for (int i = 0; i < InnerRings.Length; i++)
            {
                InnerRings[i].enabled = true;
                InnerRings[i].rectTransform.localScale = Vector3.one;
                InnerRings[i].color = Color.white;
                InnerRings[i].rectTransform.DOScale(Vector3.one * 2, 1f);
                Color innerC = Color.white;
                innerC.a = 0f;
                InnerRings[i].DOColor(innerC, 0.7f);
            }
            return;
        }

        // Example: index 1 shows ring 0 at full size, grows ring 1 from zero and disables ring 2.
        if(index <= 2)
        {
            for (int i = 0; i < index; i++)
            {
                OuterRings[i].enabled = true;
                OuterRings[i].color = Color.white;
                OuterRings[i].rectTransform.localScale = Vector3.one;
            }

            OuterRings[index].color = Color.white;
            OuterRings[index].enabled = true;
            OuterRings[index].rectTransform.localScale = Vector3.zero;

            OuterRings[index].rectTransform.DOScale(Vector3.one, 0.5f);

            for (int i = index+1; i < 3; i++)
            {
                OuterRings[i].enabled = false;
            }
        }
    }
}
