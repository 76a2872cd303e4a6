/*
 * Each frame moves this object to the assigned player's position; with no player assigned it does
 * nothing.
 */
using UnityEngine;

public class testPlayerFollowPlayer : MonoBehaviour
{
    [SerializeField] private Transform player;

    // Update is called once per frame
    void Update()
    {
        if (player != null)
        {
            transform.position = player.position;
        }
    }
}
