using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public class CloudyCopter : MonoBehaviour
{
    public float cooldown; // How long until CloudyCopter blows wind at player
    public GameObject[] windObjects; // Get all CloudyCopter wind objects
    public CloudyCopterWind[] cloudyWinds; // Adds wind versions
    public bool blowingWind; // It's blowing wind!
    public float windActiveTime; // Max amount of time CloudyCopter will blow wind
    public Transform[] blowPoints;
    public int blowPointId = 0; // We should start blow wind at first blow point
    public AudioSource cloudyAudio;
    public NavMeshAgent agent;

    ///////////////////
    /// Core Coding ///
    ///////////////////

    // Start is called before the first frame update ///////////////
    public void Start()
	{
        cooldown = Random.Range(20f, 40f);

        blowingWind = false;

        // CloudyCopter starts to head to blow point immediately
        HeadToBlowPoint();

    }

    // Update is called once per frame ////////////////////////////
    public void Update()
    {
        // Don't want to update cooldown while we are blowing wind!
        if (!blowingWind)
		{
            cooldown -= Time.deltaTime;
        }

        // Only do blow wind stuff when CloudyCopter stops
        if (agent.speed <= 0.1f)
		{
            // Windy time!
            if (blowingWind && windActiveTime > 0)
			{
                windActiveTime -= Time.deltaTime;

                return;
            }

            // Do not let CloudyCopter stop blowing wind if someone is in the wind
            if (blowingWind && windActiveTime <= 0 && cloudyWinds[blowPointId].charsInWind <= 0)
			{
                // Make sure player knows there is air, the hardest thing to navigate through at times
                cloudyWinds[blowPointId].player.inWind = false;

                // No more windy time :(
                StopBlowingWind();
			}


        }


    }
    
    // FixedUpdate is called once per physics update /////////////
    private void FixedUpdate()
    {
        // Blow wind when CloudyCopter stops once cooldown runs out
        if(agent.velocity.magnitude <= 1 && cooldown <= 0 && !blowingWind)
		{
            StartBlowingWind();
        }


    }

    ///////////////////////
    /// Additional code ///
    ///////////////////////

    // BLOW THAT WIND OUT!!!
    public void StartBlowingWind()
	{
        blowingWind = true; // We have started blowin' in the wind

        windActiveTime = Random.Range(30f, 60f); // Set windActiveTime

        windObjects[blowPointId].SetActive(true); // Blows wind at the position it stopped at

        agent.speed = 0f; // CloudyCopter has now stopped, which will blow wind

        cloudyAudio.Play(); // CloudyCopter says, "Here comes that wind!"
    }

    // CloudyCopter is happy this way, annoyed on the other hand......
    public void StopBlowingWind()
	{
        blowingWind = false; // There are no failures, just happy accidents

        cooldown = Random.Range(20f, 40f); // Blow wind again in 20 - 40 Seconds (If you can dodge that wind, gg!)

        windObjects[blowPointId].SetActive(false); // Stop blowing dat wind

        HeadToBlowPoint(); // CloudyCopter must go somewhere until it's time to blow wind

        cloudyAudio.Stop(); // Shut up when you are not blowing wind
    }

    // Find a blow point to blow wind at
    public void HeadToBlowPoint()
	{
        // Get a random blow point id from blowPoints
        blowPointId = Random.Range(0, blowPoints.Length);

        // Get the NavMeshAgent to go towards it, so CloudyCopter can blow wind elsewhere
        agent.SetDestination(blowPoints[blowPointId].position);
        agent.speed = 30f; // Not that fast unfortunately.....
    }


}
