/*
 * Declares three attributes whose data sits in readonly fields set once by their constructors.
 * LogicLabelAttribute holds a member name plus labels for its true and false states,
 * LabelAttribute holds a single label, and ApplyMethodAttribute carries no data. Each may appear
 * at most once per member and is inherited.
 */
using System;
using UnityEngine;

namespace TouchControlsKit
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class LogicLabelAttribute : Attribute
    {
        public readonly string memberName;
        public readonly string trueLabel;
        public readonly string falseLabel;

        public LogicLabelAttribute(string memberName, string trueLabel, string falseLabel)
        {
            this.memberName = memberName;
            this.trueLabel  = trueLabel;
            this.falseLabel = falseLabel;
        }
    }

    [AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
    public class ApplyMethodAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class LabelAttribute : Attribute
    {
        public readonly string label;

        public LabelAttribute(string label)
        {
            this.label = label;
        }
    }
}
