/*
 * Runs the shop carousel of preview balls. Start parks every unselected ball in a row behind
 * InactivePos, then places the current skin's ball at basePos. A skin change records NextIndex and
 * pushes the current ball down. When that ball's contact reports back, it moves away and is parked
 * in its slot, and the new ball is teleported to the opposite side and moved to basePos. The
 * direction depends on whether the new index is higher or lower.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCamera : MonoBehaviour
{
    public ShopBallPreview[] Items;
    public int selecetedIndex;
    public int NextIndex;

    public ShopBallPreview selectedGameObjcet;

    public Transform InactivePos;
    public Transform MoveIn;
    public Transform MoveOut;
    public Transform basePos;
    public GameObject Skin9Model;

    void Start()
    {
        var i = 0;
        foreach (var item in Items)
        {
            if (item != selectedGameObjcet)
            {
                // Parking slots are 5 units apart along z, counted only over unselected balls in
                // array order.
                item.TpTo(InactivePos.position + Vector3.forward*i*5);    
                i++;
            }
        }
        
        // Teleports the saved skin's ball to basePos and marks it arrived, so ImpulseDown works on
        // the first change.
        ForceSelectBall(SkinManager.instance.currentSkinID);
    }

    public void OnChangeSkin(int indexToChange)
    {
        NextIndex = indexToChange;
        if (selectedGameObjcet != null)
        {
            selectedGameObjcet.ImpulseDown();
        }
    }

    public void OnCurrentBallHit(ShopBallPreview go)
    {
        // The index check makes the swap happen once, even though contact reports arrive on every
        // physics step.
        if (go == selectedGameObjcet && selecetedIndex != NextIndex)
        {
            if (NextIndex > selecetedIndex)
            {
                // A higher index sends the old ball toward MoveIn and brings the new one from
                // MoveOut. The old ball's final slot is InactivePos plus 5 times its own index
                // along z, so index 2 parks 10 units forward.
                selectedGameObjcet.MoveOut(MoveIn.position, InactivePos.position + Vector3.forward * selecetedIndex * 5);
                selectedGameObjcet = Items[NextIndex];
                selectedGameObjcet.TpTo(MoveOut.position);
                selectedGameObjcet.MoveIn(basePos.position);
            }
            else
            {
                selectedGameObjcet.MoveOut(MoveOut.position, InactivePos.position + Vector3.forward * selecetedIndex * 5);
                selectedGameObjcet = Items[NextIndex];
                selectedGameObjcet.TpTo(MoveIn.position);
                selectedGameObjcet.MoveIn(basePos.position);
            }

            // After this, selecetedIndex equals NextIndex, so later hits from the same contact
            // skip the swap.
            selecetedIndex = NextIndex;
        }

        // In both branches Skin9Model ends up active exactly when skin 9 has been bought,
        // whichever ball is selected.
        if (selecetedIndex != 9)
        {
            if (!ShopManager.instance.IsSkinBuyed(9))
                Skin9Model.SetActive(false);
            else
                Skin9Model.SetActive(true);
        }
        else
        {
            if (ShopManager.instance.IsSkinBuyed(9))
                Skin9Model.SetActive(true);
            else
                Skin9Model.SetActive(false);
        }
    }

    public void ForceSelectBall(int index)
    {
        // Setting NextIndex to the same value leaves no pending swap for the next hit.
        NextIndex = selecetedIndex = index;
        selectedGameObjcet = Items[selecetedIndex];
        selectedGameObjcet.TpTo(basePos.position);
        selectedGameObjcet.SetOnPosition();
    }
}
