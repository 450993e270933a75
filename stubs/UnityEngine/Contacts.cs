// Part of the Unity engine stand-in (internal): the physics step's contacts. After FixedUpdate, two overlapping
// colliders (2D with 2D, 3D with 3D) of which one is on an object with a body (a Rigidbody2D; a Rigidbody or a
// CharacterController) get OnTriggerEnter(2D) when either is a trigger, else OnCollisionEnter2D, once, and the Exit
// message when they part or one leaves play. Shapes are world-space axis-aligned boxes: rotation is ignored.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    internal static class Contacts {
        static List<(Component, Component)> touching = new List<(Component, Component)>();

        internal static void Clear() {
            touching.Clear();
        }

        internal static void Step() {
            var colliders = new List<Component>();
            foreach (var go in World.objects) {
                if (!go.IsLive) continue;
                foreach (var c in go.m_Components)
                    if (!c.m_Destroyed && (c is Collider c3 && c3.enabled || c is Collider2D c2 && c2.enabled)) colliders.Add(c);
            }
            var now = new List<(Component, Component)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Touch(colliders[i], colliders[j])) now.Add((colliders[i], colliders[j]));
            var was = touching;
            touching = now;
            foreach (var p in was) if (!now.Contains(p)) Send(p, "Exit");
            foreach (var p in now) if (!was.Contains(p)) Send(p, "Enter");
        }

        static bool Touch(Component a, Component b) {
            bool is2D = a is Collider2D;
            if (is2D != b is Collider2D || a.m_GameObject == b.m_GameObject || !HasBody(a) && !HasBody(b)) return false;
            Box(a, out Vector3 aMin, out Vector3 aMax);
            Box(b, out Vector3 bMin, out Vector3 bMax);
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y
                && (is2D || aMin.z < bMax.z && bMin.z < aMax.z);
        }

        static bool HasBody(Component c) {
            GameObject go = c.m_GameObject;
            if (c is Collider2D) return go.GetComponent<Rigidbody2D>() != null;
            return go.GetComponent<Rigidbody>() != null || go.GetComponent<CharacterController>() != null;
        }

        // The collider's size (a CharacterController's is its default capsule: radius 0.5, height 2) times the
        // transform's scale, round the transform's position.
        static void Box(Component c, out Vector3 min, out Vector3 max) {
            Vector3 size = Vector3.one;
            if (c is BoxCollider2D b2) size = b2.size;
            else if (c is BoxCollider b3) size = b3.size;
            else if (c is CharacterController) size = new Vector3(1f, 2f, 1f);
            Transform t = c.transform;
            Vector3 s = t.LossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            min = t.position - half;
            max = t.position + half;
        }

        static void Send((Component, Component) pair, string phase) {
            var (a, b) = pair;
            bool is2D = a is Collider2D;
            bool trigger = is2D ? ((Collider2D)a).isTrigger || ((Collider2D)b).isTrigger : ((Collider)a).isTrigger || ((Collider)b).isTrigger;
            if (!trigger && !is2D) return;   // 3D collisions: no Collision stand-in, and nothing receives them
            string name = (trigger ? "OnTrigger" : "OnCollision") + phase + (is2D ? "2D" : "");
            Tell(a, b, name, trigger);
            Tell(b, a, name, trigger);
        }

        // Every component of the collider's object declaring the message gets it (disabled ones too); a trigger
        // message names the other collider, a collision its Collision2D.
        static void Tell(Component self, Component other, string name, bool trigger) {
            GameObject go = self.m_GameObject;
            if (go == null || !go.IsLive) return;
            Messages.SendAll(go, name, trigger ? other : new Collision2D((Collider2D)other));
        }
    }
}
