/*
 * Holds one control axis value. It is rounded to three decimals when enabled and forced to 0 when
 * disabled, so 0.12345 becomes 0.123.
 */
using System;
using UnityEngine;

namespace TouchControlsKit
{
    [Serializable]
    public sealed class Axis
    {
        public const int DIGITS = 2;

        public bool enabled = true;

        public  bool  inverse;
        public float value { get; private set; }

        public void SetValue(float value)
        {
            this.value = enabled ? (float)Math.Round(value, 3) : 0F;
        }
    }
}
