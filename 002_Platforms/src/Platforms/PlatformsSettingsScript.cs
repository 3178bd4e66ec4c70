/*
 * Contains only a public notice string field and no behaviour.
 */
using UnityEngine;

namespace Platforms
{
    public class PlatformsSettingsScript
    {
        public string notice = "This script is only for editor. If you don't see anything else than this, you are in the standalone application.";
    }
}
