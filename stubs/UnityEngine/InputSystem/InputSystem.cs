// Stands in for Unity's Input System (namespace UnityEngine.InputSystem): devices and the device-change event.
using System;

namespace UnityEngine.InputSystem
{
    public enum InputDeviceChange { Added, Removed, Disconnected }

    public struct InputDeviceDescription
    {
        public string manufacturer { get; set; }
        public string product { get; set; }
    }

    public class InputDevice
    {
        public string name { get; protected set; }
        public string displayName { get; protected set; }
        public InputDeviceDescription description { get; protected set; }

        // The host's side: a device other than the pad (the mouse or the keyboard) is unplugged and
        // reported as Removed and Disconnected; the keys and the mouse go on working.
        public static void DisconnectOther(string name)
        {
            var device = new InputDevice { name = name, displayName = name };
            InputSystem.RaiseDeviceChange(device, InputDeviceChange.Removed);
            InputSystem.RaiseDeviceChange(device, InputDeviceChange.Disconnected);
        }
    }

    public static class InputSystem
    {
        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        internal static void RaiseDeviceChange(InputDevice device, InputDeviceChange change)
        {
            if (onDeviceChange != null) onDeviceChange(device, change);
        }

        internal static void Reset() { onDeviceChange = null; }
    }
}
