// Part of the Unity engine stand-in (internal): finds message methods by name through reflection and calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    internal static class Messages {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<(Type, string), MethodInfo> s_NoArg = new Dictionary<(Type, string), MethodInfo>();

        // The most-derived declaration of a parameterless method with that name (any visibility), or null.
        internal static MethodInfo FindNoArg(Type type, string name) {
            lock (s_NoArg) {
                if (s_NoArg.TryGetValue((type, name), out var cached)) return cached;
                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
                    foreach (var m in t.GetMethods(Declared)) {
                        if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) { found = m; break; }
                    }
                    if (found != null) break;
                }
                s_NoArg[(type, name)] = found;
                return found;
            }
        }

        // The most-derived method with that name taking no parameter or one parameter that accepts the value
        // (a one-parameter match is preferred when a value is given).
        internal static MethodInfo FindForArgument(Type type, string name, object value) {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
                MethodInfo none = null, one = null;
                foreach (var m in t.GetMethods(Declared)) {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) none = m;
                    else if (ps.Length == 1 && Accepts(ps[0].ParameterType, value)) one = m;
                }
                if (one != null && (value != null || none == null)) return one;
                if (none != null) return none;
            }
            return null;
        }

        static bool Accepts(Type p, object value) {
            if (value == null) return !p.IsValueType || Nullable.GetUnderlyingType(p) != null;
            return p.IsInstanceOfType(value);
        }

        // A method returning IEnumerator with that name, taking no parameter or one that accepts the value.
        internal static MethodInfo FindIterator(Type type, string name, object value) {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType) {
                foreach (var m in t.GetMethods(Declared)) {
                    if (m.Name != name || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (value == null || ps[0].ParameterType.IsInstanceOfType(value)))) return m;
                }
            }
            return null;
        }

        // Calls the method; an exception is reported in the log (as Unity does) instead of escaping.
        internal static void Call(object target, MethodInfo m, object[] args) {
            try {
                m.Invoke(target, args);
            } catch (TargetInvocationException e) {
                World.ReportException(e.InnerException ?? e);
            } catch (ArgumentException e) {
                World.ReportException(e);
            }
        }

        // Sends a parameterless message to one component if it declares it.
        internal static void Send(Component c, string name) {
            MethodInfo m = FindNoArg(c.GetType(), name);
            if (m != null) Call(c, m, null);
        }

        // Sends a message to every component of the object that declares it, the value chosen as SendMessage
        // does; true when one did.
        internal static bool SendAll(GameObject go, string name, object value) {
            bool received = false;
            foreach (var c in go.m_Components.ToArray()) {
                if (c.m_Destroyed) continue;
                MethodInfo m = FindForArgument(c.GetType(), name, value);
                if (m == null) continue;
                received = true;
                Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            return received;
        }

        // Sends an animation event to every component of the object: a method with an int parameter gets intParameter.
        internal static void SendAnimationEvent(GameObject go, AnimationEvent ev, string clipName) {
            bool received = false;
            foreach (var c in go.m_Components.ToArray()) {
                if (c.m_Destroyed) continue;
                MethodInfo chosen = null;
                object[] args = null;
                for (Type t = c.GetType(); t != null && t != typeof(Object) && chosen == null; t = t.BaseType) {
                    foreach (var m in t.GetMethods(Declared)) {
                        if (m.Name != ev.functionName || m.IsGenericMethodDefinition) continue;
                        var ps = m.GetParameters();
                        if (ps.Length == 0) { chosen = m; args = null; }
                        else if (ps.Length == 1 && ps[0].ParameterType == typeof(int)) { chosen = m; args = new object[] { ev.intParameter }; break; }
                    }
                }
                if (chosen == null) continue;
                received = true;
                Call(c, chosen, args);
            }
            if (!received)
                Debug.LogError("AnimationEvent '" + ev.functionName + "' on animation '" + clipName + "' has no receiver! Are you missing a component?");
        }
    }
}
