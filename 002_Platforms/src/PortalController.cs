/*
 * Every 35 to 65 seconds, rerolls each portal's shown state, and each reroll speeds up the
 * countdown.
 */
using UnityEngine;


public class PortalController : MonoBehaviour
{
    public float portalDelay;
    public Portal[] portals;
    public float speedMultiplier;
    public void Start()
    {
        portalDelay = Random.Range(35f, 65f);
        speedMultiplier = 1f;
    }

    public void Update()
    {
        if (portalDelay > 0)
        {
            portalDelay -= Time.deltaTime * speedMultiplier;
        }else if (portalDelay <= 0)
        {
            SetPortals();
        }
    }

    public void SetPortals()
    {
        for(int i = 0; i < portals.Length; i++)
        {
            portals[i].ChooseActiveState();
        }
        portalDelay = Random.Range(35f, 65f);
        // After ten rerolls the multiplier is 1.2, so a 60-second delay passes in 50 seconds.
        speedMultiplier += 0.02f;
    }
}
