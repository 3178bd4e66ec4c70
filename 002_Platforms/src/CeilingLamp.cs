/*
 * Sets a ceiling lamp's sprite and light from the GameController's day/night mode, which is read
 * once, three seconds after Start. UpdateColorAndSprite recolours only lamps whose light is on, so
 * daytime lamps keep their unlit look.
 */
using UnityEngine;

public class CeilingLamp : MonoBehaviour
{
    private string dayNightMode;

    public Sprite[] lampSprites;

    public SpriteRenderer lampRenderer;

    public Light lampLight;

    public GameController gameController;

    public void Start()
    {
        Invoke("CheckLamp", 3f);
    }
    public void CheckLamp()
    {
        dayNightMode = gameController.dayNightMode;
        if (dayNightMode == "Auto")
        {
            // This test holds for every hour, so the day look is applied first and the next test
            // overrides it from 20:00 through 6:59 local time.
            if (System.DateTime.Now.Hour >= 7 || System.DateTime.Now.Hour <= 19)
            {
                lampRenderer.sprite = lampSprites[0];
                lampLight.enabled = false;
            }
            if (System.DateTime.Now.Hour >= 20 || System.DateTime.Now.Hour <= 6)
            {
                lampRenderer.sprite = lampSprites[1];
                lampLight.enabled = true;
            }
        }
        else if (dayNightMode == "Day")
        {
            lampRenderer.sprite = lampSprites[0];
            lampLight.enabled = false;
        }
        else if (dayNightMode == "Night")
        {
            lampRenderer.sprite = lampSprites[1];
            lampLight.enabled = true;
        }
    }
    public void UpdateColorAndSprite(Color color, Sprite sprite)
    {
        if (lampLight.enabled)
        {
            lampLight.color = color;
            lampRenderer.sprite = sprite;
        }
    }
}
