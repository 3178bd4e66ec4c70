using UnityEngine;
using UnityEngine.UI;

public class CursorController : MonoBehaviour
{
    public bool showHardwareCursor; // Gets checked ONLY ONCE on controllerInputBool from PlayerData!
    public GameObject playerCursor; // Get player cursor
    public float moveSpeed = 0.1f;
    public Vector3 mousePosition;
    public float xOffset = 35f; // Used for rotated cursors
    public float yOffset = -35f;
    public bool setOnStart = true; // We usually want set cursor ON, but not always
    public Texture2D[] cursorTexs; // Set up cursor textures
    public PlayerDataManager playerDataMan;

    ////////////////////
    /// Core Coding ///
    ///////////////////

    // Start is called before the first frame update //////////
    public void Start()
    {
        // Hate crappy fixes too, but hey, it fucking works!
        if (playerDataMan == null)
            playerDataMan = GameObject.Find("PlayerDataManager").GetComponent<PlayerDataManager>();
        
        // Mobile can't change hardware cursors, so stop running this code
        if(Application.isMobilePlatform)
		{
            showHardwareCursor = true;
            playerCursor.SetActive(false);
		}

        // Fine, you can turn set cursor on start off, here's an invoke (when controllerInputTextureFix is on) OmgCute
        if (setOnStart)
            Invoke(nameof(SetCursor), 0.01f);
    }

    // Displays player cursor
    public void ShowCursor()
    {
        if (!showHardwareCursor)
        {
            // Mobile is a huge pussy-ass bitch and can't change hardware cursors, so stick to fake cursors for simplicity-sake
            if (Application.isMobilePlatform)
            {
                playerCursor.SetActive(false);
            }

            // Set cursor to rotating cursor instead......
            else
            {
                playerCursor.SetActive(true);
            }
        }
    }

    // Disables player cursor
    public void HideCursor()
    {
        if (!showHardwareCursor)
        {
            playerCursor.SetActive(false);
        }
    }

    // Used for moving players cursor only
    public void Update()
    {
        // No point in moving cursor when showHardwareCursor is on
        if (!showHardwareCursor)
        {
            // Update cursor to move around the screen aswell as offsets
            mousePosition = new Vector3(Input.mousePosition.x + xOffset, Input.mousePosition.y + yOffset, Input.mousePosition.z);

            // Move cursor to the mouse position
            playerCursor.transform.position = mousePosition;

            // Hide hardware cursor
            if (Cursor.visible)
                Cursor.visible = false;
        }
    }

    // Set player cursor ////////////////////////////////////////////
    public void SetCursor()
    {
        // ID 2 is arrow... yeah that's just it, let's hope nobody asks what arrow is, being the default I had to make it two
        if (playerDataMan.playerData.cursorScreenApp == 0 && playerDataMan.playerData.cursorScreenCol == 2)
        {
            playerCursor.GetComponent<RawImage>().texture = cursorTexs[0];
        }

        // ID 3 is beamer 2
        else if (playerDataMan.playerData.cursorScreenApp == 0 && playerDataMan.playerData.cursorScreenCol == 3)
        {
            playerCursor.GetComponent<RawImage>().texture = cursorTexs[1];
        }

        // ID 4 is beamer 3
        else if (playerDataMan.playerData.cursorScreenApp == 0 && playerDataMan.playerData.cursorScreenCol == 4)
        {
            playerCursor.GetComponent<RawImage>().texture = cursorTexs[2];
        }

        // ID 5 is beamer 4
        else if (playerDataMan.playerData.cursorScreenApp == 0 && playerDataMan.playerData.cursorScreenCol == 5)
        {
            playerCursor.GetComponent<RawImage>().texture = cursorTexs[3];
        }

        // ID 6 is Baldi
        if (playerDataMan.playerData.cursorScreenApp == 1 && playerDataMan.playerData.cursorScreenCol == 6)
        {
            playerCursor.GetComponent<RawImage>().texture = cursorTexs[4];
        }

        // ID 7 is Playtime
        else if (playerDataMan.playerData.cursorScreenApp == 1 && playerDataMan.playerData.cursorScreenCol == 7)
        {
            playerCursor.GetComponent<RawImage>().texture = cursorTexs[5];
        }

        // ID 8 is Principal
        else if (playerDataMan.playerData.cursorScreenApp == 1 && playerDataMan.playerData.cursorScreenCol == 8)
        {
            playerCursor.GetComponent<RawImage>().texture = cursorTexs[6];
        }

        // ID 9 is Its
        else if (playerDataMan.playerData.cursorScreenApp == 1 && playerDataMan.playerData.cursorScreenCol == 9)
        {
            playerCursor.GetComponent<RawImage>().texture = cursorTexs[7];
        }
    }
}
