// Part of the stand-in for UnityEngine's physics: each transform's world pose as the physics last
// saw it, checked against its local values and its parent's pose at most once per query, so that
// rays and steps over many still colliders do not work out every parent chain again.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Poses
    {
        internal sealed class Pose
        {
            public Transform parent;
            public Vector3 localPosition, localScale, position, scale;
            public Quaternion localRotation, rotation;
            public int stamp, parentStamp, checkedPass;
        }

        private static readonly ConditionalWeakTable<Transform, Pose> table = new ConditionalWeakTable<Transform, Pose>();
        private static readonly ConditionalWeakTable<Transform, Pose>.CreateValueCallback create = _ => new Pose();
        private static int pass = 1, stamps;

        // Starts a new query: every pose is checked again the next time it is asked for.
        internal static void NewPass() => pass++;

        internal static Pose Of(Transform t)
        {
            Pose c = table.GetValue(t, create);
            if (c.checkedPass == pass) return c;
            c.checkedPass = pass;
            Transform parent = t.parent;
            Pose up = parent is null ? null : Of(parent);
            int upStamp = up?.stamp ?? 0;
            Vector3 lp = t.localPosition, ls = t.localScale;
            Quaternion lr = t.localRotation;
            if (c.stamp != 0 && ReferenceEquals(parent, c.parent) && upStamp == c.parentStamp && Same(lp, c.localPosition)
                && Same(ls, c.localScale) && lr.x == c.localRotation.x && lr.y == c.localRotation.y && lr.z == c.localRotation.z && lr.w == c.localRotation.w)
                return c;
            c.parent = parent; c.parentStamp = upStamp;
            c.localPosition = lp; c.localScale = ls; c.localRotation = lr;
            if (up == null) { c.position = lp; c.rotation = lr; c.scale = ls; }
            else
            {
                c.position = up.position + up.rotation * Vector3.Scale(up.scale, lp);
                c.rotation = up.rotation * lr;
                c.scale = Vector3.Scale(up.scale, ls);
            }
            c.stamp = ++stamps;
            return c;
        }

        private static bool Same(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
    }
}
