// Stands in for the GameJolt API's UI singleton (namespace GameJolt.UI): notifications are printed.
using UnityEngine;

namespace GameJolt.UI
{
    public class GameJoltUI : API.Core.MonoSingleton<GameJoltUI>
    {
        public void QueueNotification(string text)
        {
            EngineLoop.Print("[notification] " + text);
        }
    }
}
