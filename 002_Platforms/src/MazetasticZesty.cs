/*
 * Refills the player's stamina to its maximum on first contact with the player, plays an eating
 * sound and hides itself.
 */
using UnityEngine;

public class MazetasticZesty : MonoBehaviour
{
    public bool zestyBarEaten;

    MazetasticManager mazetasticMan;

    public void Start()
    {
        Invoke("FindManager", 0.01f);
    }

    public void FindManager()
    {
        mazetasticMan = GameObject.FindWithTag("GameController").GetComponent<MazetasticManager>();
    }

    public void OnTriggerEnter(Collider other)
    {
        // The bar is skipped at full stamina, so it stays for later, and zestyBarEaten makes it
        // single-use.
        if(other.tag == "Player" && !zestyBarEaten && mazetasticMan.player.currentStamina < mazetasticMan.player.maxStamina)
        {
            zestyBarEaten = true;
            mazetasticMan.player.currentStamina = mazetasticMan.player.maxStamina;
            mazetasticMan.levelAudio.PlayOneShot(mazetasticMan.zestyBarEatClip);
            gameObject.SetActive(false);
        }
    }
}
