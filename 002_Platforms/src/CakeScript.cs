/*
 * Lets the player eat a cake in bites. Each bite is a centre-screen raycast that must hit this
 * cake, named MiniCake, while the player is within 10 units of it. Desktop accepts a mouse
 * click, or a controller interact that is debounced for 0.25 seconds. Mobile accepts the player's
 * interacting flag. Each bite adds stamina and hides one layer, and the fourth bite reports to the
 * game controller and destroys the cake. All input is ignored while time is paused.
 */
using UnityEngine;

public class CakeScript : MonoBehaviour
{
    public Player ps;
    public GameController gc;
    public Transform playerTransform;
    public int cakeBites;
    public GameObject[] cakeLayers;
    public GameObject cakeObject;
    private bool eatingCakeWithController;

    public void Start()
    {
        cakeBites = 0;
        eatingCakeWithController = false;
    }

    public void Update()
    {
        if (!Application.isMobilePlatform)
        {
            if (Input.GetMouseButtonDown(0) && Time.timeScale != 0f)
            {
                // The ray is cast through the exact screen centre, where a crosshair would sit,
                // not through the mouse position.
                if (!Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0.0f)), out RaycastHit mouseHit) || mouseHit.transform != transform || !(mouseHit.transform.name == "MiniCake") || Vector3.Distance(playerTransform.position, transform.position) > 10f)
                    return;
                // A bite gives 25 stamina below 300 and only 5 at 300 or more. So at 290 a bite
                // reaches 315, and the next bite adds 5.
                if (ps.currentStamina >= 300f)
                {
                    ps.currentStamina += 5f;
                }
                else
                {
                    ps.currentStamina += 25f;
                }
                ++cakeBites;
                EatCake();
            }
            else
            {
                if (!ps.controllerInteract || Time.timeScale == 0f || eatingCakeWithController || !Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0.0f)), out RaycastHit controllerHit) || controllerHit.transform != transform || !(controllerHit.transform.name == "MiniCake") || Vector3.Distance(playerTransform.position, transform.position) > 10f)
                    return;
                // The flag, cleared by Invoke after 0.25 seconds, stops one held controller press
                // from taking a bite every frame.
                eatingCakeWithController = true;
                if (ps.currentStamina >= 300f)
                {
                    ps.currentStamina += 5f;
                }
                else
                {
                    ps.currentStamina += 25f;
                }
                ++cakeBites;
                EatCake();
                Invoke(nameof (ResetEatingCakeWithController), 0.25f);
            }
        }
        else
        {
            // Mobile has no debounce, so each frame that isInteracting stays true with the cake in
            // view takes another bite.
            if (!ps.isInteracting || Time.timeScale == 0f || !Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0.0f)), out RaycastHit touchHit) || touchHit.transform != transform || !(touchHit.transform.name == "MiniCake") || Vector3.Distance(playerTransform.position, transform.position) > 10f)
                return;
            if (ps.currentStamina >= 300f)
            {
                ps.currentStamina += 5f;
            }
            else
            {
                ps.currentStamina += 25f;
            }
            ++cakeBites;
            EatCake();
        }
    }

    public void EatCake()
    {
        // Layers hide from index 2 down to 0 on bites one to three. Any count of four or more
        // counts the cake as eaten and destroys it.
        switch (cakeBites)
        {
            case 1:
                cakeLayers[2].SetActive(false);
                break;
            case 2:
                cakeLayers[1].SetActive(false);
                break;
            case 3:
                cakeLayers[0].SetActive(false);
                break;
            default:
                if (cakeBites < 4)
                    break;
                gc.CheckCakesEaten();
                Object.Destroy(cakeObject);
                break;
        }
    }

    private void ResetEatingCakeWithController() => eatingCakeWithController = false;
}
