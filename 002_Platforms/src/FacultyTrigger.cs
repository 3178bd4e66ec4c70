/*
 * Calls player.ResetGuilt with "Faculty" and 1 on every physics step the player stays inside this
 * trigger.
 */
using UnityEngine;

public class FacultyTrigger : MonoBehaviour
{
    public Player player;

    private void OnTriggerStay(Collider other)
    {
        if(other.tag == "Player")
        {
            player.ResetGuilt("Faculty", 1f);
        }
    }
}
