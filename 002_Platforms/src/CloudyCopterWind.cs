using UnityEngine;

public class CloudyCopterWind : MonoBehaviour
{
    public Material[] windMats; // Array of CloudyCopter's wind materials
    public float speedMultiplier; // Speed multiplier
    public int charsInWind; // Amount of chars in wind (Should only be player)
    public Player player; // Get player
    public Vector2[] windMatSpeed; // Get wind material scroll speeds
    public Transform windTransform; // Set up wind vector

    // Update is called once per frame //////////////
    private void Update()
    {
        // Let's make the wind itself scroll to look like it's spinning
        windMats[0].mainTextureOffset = Time.time * windMatSpeed[0];
        windMats[1].mainTextureOffset = Time.time * windMatSpeed[1];

    }

    // When something gets near the wind //////////
    public void OnTriggerEnter(Collider other)
    {
        // Wind affects the player only!
        if (other.tag == "Player")
		{
            charsInWind += 1;
            player.inWind = true;
            player.windVector = windTransform.position;
            player.windSpeed = speedMultiplier;
		}
    }

    // When someone leaves the wind ///////////////
    public void OnTriggerExit(Collider other)
    {
        // Wind doesn't affect the player anymore!
        if (other.tag == "Player")
        {
            charsInWind -= 1;
            player.inWind = false;
        }
    }


}
