// The mobile HUDs, shown by the scenes' code on a mobile platform: the move and turn joysticks that
// feed the input library's axes ("Strafe" and "Forward", "Turn X" and "Turn Y"), and the on-screen
// buttons, each wired to what the scene's code offers for it: a tap (touch NAME) reaches a Button's
// onClick, and the look button's press and release (touch LookButton down / up) turn looking behind
// on and off. Each button is labelled with its name less "Button".
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The HUD of the scenes with Player: the joysticks, interact, run and look; with the scene's
        /// pause, the pause button and, on the pause screen, resume and quit.
        /// </summary>
        private static GameObject MobileHud(Player player, UnityAction pause = null, GameObject pauseScreen = null, UnityAction resume = null, UnityAction quit = null)
        {
            Transform mobile = MobileSticks(null);
            HudButton("InteractButton", mobile, player.MobileInteract);
            HudButton("RunButton", mobile, player.ToggleMobileRun);
            LookButton(mobile, player.ToggleMobileLook);
            if (pause != null)
            {
                HudButton("PauseButton", mobile, pause);
                HudButton("ResumeButton", pauseScreen.transform, resume);
                HudButton("QuitButton", pauseScreen.transform, quit);
            }
            return mobile.gameObject;
        }

        /// <summary>The school's HUD: the one above with the school's pause, and item use and the five slots.</summary>
        private static GameObject MobileHud(GameController gc, Player player)
        {
            GameObject mobile = MobileHud(player, gc.PauseGame, gc.pauseScreen, gc.UnpauseGame, gc.QuitGame);
            HudButton("UseItemButton", mobile.transform, gc.UseItem);
            for (int i = 0; i < 5; i++)
            {
                int slot = i;
                HudButton("SlotButton" + i, mobile.transform, () => gc.SelectSlot(slot));
            }
            return mobile;
        }

        /// <summary>The boss fight's HUD: the joysticks and shoot, run, look and quit.</summary>
        private static void MobileHud(PlayerBossfight player)
        {
            Transform mobile = MobileSticks(null);
            player.mobileHud = mobile.gameObject;
            HudButton("ShootButton", mobile, player.ShootBsodaMobile);
            player.mobileButtonImgs = RunLookQuit(mobile, player.ToggleMobileRun, player.ToggleMobileLook, player.QuitLevel);
        }

        /// <summary>
        /// The discussion area's HUD, inside its player HUD: the joysticks, run, look and quit; and
        /// the chat's buttons beside it (the chat button and send).
        /// </summary>
        private static void MobileHud(DiscussAreaChat chat)
        {
            Transform mobile = MobileSticks(chat.playerHud.transform);
            chat.mobileHud = mobile.gameObject;
            chat.mobileButtonImgs = RunLookQuit(mobile, chat.ToggleMobileRun, chat.ToggleMobileLook, chat.QuitLevel);
            chat.toggleChatButton.GetComponent<Button>().onClick.AddListener(chat.ToggleChat);
            Label(chat.toggleChatButton, "Chat");
            chat.chatFeedObjects[1].GetComponent<Button>().onClick.AddListener(chat.SendAChatMessage);
            Label(chat.chatFeedObjects[1], "Send");
        }

        /// <summary>Run, look and quit, whose images the player colours: image 0 is the look button's, image 1 the run button's.</summary>
        private static Image[] RunLookQuit(Transform mobile, UnityAction run, UnityAction<int> look, UnityAction quit)
        {
            Button runButton = HudButton("RunButton", mobile, run);
            GameObject lookButton = LookButton(mobile, look);
            HudButton("QuitButton", mobile, quit);
            return new[] { lookButton.AddComponent<Image>(), runButton.gameObject.AddComponent<Image>() };
        }

        /// <summary>The HUD object (inactive until the scene shows it) with the move and turn joysticks.</summary>
        private static Transform MobileSticks(Transform parent)
        {
            Transform mobile = Build.Obj("MobileHud", parent, false).transform;
            (string name, string horizontal, string vertical)[] sticks = { ("MoveJoystick", "Strafe", "Forward"), ("TurnJoystick", "Turn X", "Turn Y") };
            foreach (var (name, horizontal, vertical) in sticks)
            {
                var stick = Build.Comp<Joystick>(name, mobile);
                var setAxis = stick.gameObject.AddComponent<Platforms.JoystickSetAxis>();
                setAxis.horizontalAxis = horizontal;
                setAxis.verticalAxis = vertical;
            }
            return mobile;
        }

        /// <summary>A labelled button whose tap calls the action.</summary>
        private static Button HudButton(string name, Transform parent, UnityAction action, bool active = true)
        {
            var button = Build.Comp<Button>(name, parent, active);
            button.onClick.AddListener(action);
            Label(button.gameObject, name.Replace("Button", ""));
            return button;
        }

        /// <summary>The look button: pressed it calls the toggle with 0 (look behind), released with 1.</summary>
        private static GameObject LookButton(Transform parent, UnityAction<int> toggle)
        {
            var look = Build.Comp<PressButton>("LookButton", parent);
            look.down.AddListener(() => toggle(0));
            look.up.AddListener(() => toggle(1));
            Label(look.gameObject, "Look");
            return look.gameObject;
        }
    }

    /// <summary>An on-screen button held down: its press and release call what the scene's button calls for them.</summary>
    public class PressButton : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public UnityEvent down = new UnityEvent(), up = new UnityEvent();
        public void OnPointerDown(PointerEventData eventData) => down.Invoke();
        public void OnPointerUp(PointerEventData eventData) => up.Invoke();
    }
}
