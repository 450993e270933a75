// Stand-in for UnityEngine.EventSystems.Physics2DRaycaster (Unity engine): lets pointer events reach Collider2D objects while enabled.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
    public class Physics2DRaycaster : Behaviour {
        // Like Unity's RaycasterManager: a raycaster takes part while it is enabled on an active object.
        private static readonly List<Physics2DRaycaster> s_Active = new List<Physics2DRaycaster>();

        void OnEnable() {
            if (!s_Active.Contains(this)) {
                s_Active.Add(this);
            }
        }

        void OnDisable() {
            s_Active.Remove(this);
        }

        // True when some raycaster is enabled on an active object, so Collider2D objects can be hit.
        internal static bool AnyActive() {
            s_Active.RemoveAll(r => r == null);
            foreach (Physics2DRaycaster r in s_Active) {
                if (r.isActiveAndEnabled) {
                    return true;
                }
            }
            return false;
        }
    }
}
