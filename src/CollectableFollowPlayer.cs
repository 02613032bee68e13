/*
 * Keeps this object level with the current player's body on the x axis only, leaving y and z
 * unchanged.
 */
using UnityEngine;

public class CollectableFollowPlayer : MonoBehaviour
{
    public GameObject currentPlayer;

    private void Awake()
    {
        // Requires an object tagged GameManager, with a current player, to exist when this wakes.
        currentPlayer = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().CurrentPlayer.Body.gameObject;
    }

    void Update()
    {
        if (currentPlayer == null) return;

        Vector3 targetPos = this.transform.position;
        targetPos.x = currentPlayer.transform.position.x;
        transform.position = targetPos;
    }
}
