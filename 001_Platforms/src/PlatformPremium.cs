using Platforms.XInputDotNetPure;
using UnityEngine;

namespace Platforms
{
    // The premium package for platforms.
    public class PlatformPremium
    {
        // Check to see if the user is using premium.
        public static bool usingPremium
        {
            get
            {
                return false;
            }
        }
    }
}
