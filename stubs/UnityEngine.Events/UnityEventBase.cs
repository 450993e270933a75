// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine): persistent (Inspector) calls, then code listeners.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events {
    [Serializable]
    public abstract class UnityEventBase {
        // One Inspector-set call: a target object, a method name and at most one fixed argument, or in
        // EventDefined (Dynamic) mode the event's own arguments (Unity's PersistentCall + ArgumentCache).
        // Serializable so Instantiate copies it and remaps target.
        [Serializable]
        public class PersistentCall {
            public enum Mode { EventDefined, Void, Object, String, Bool }

            public UnityEngine.Object target;
            public string methodName;
            public Mode mode;
            public UnityEngine.Object objectArgument;
            public string stringArgument;
            public bool boolArgument;
        }

        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<Delegate> m_Calls = new List<Delegate>();

        // Removes the listeners added from code; the persistent (Inspector) calls stay.
        public void RemoveAllListeners() {
            if (m_Calls != null) {
                m_Calls.Clear();
            }
        }

        // Host helper: adds an Inspector-style call. target is a Component, or a GameObject (then the method is
        // looked up on the GameObject itself and then on its components in order). argument: null (no parameter),
        // a UnityEngine.Object, string or bool.
        public void AddPersistentListener(UnityEngine.Object target, string methodName, object argument = null) {
            PersistentCall call = new PersistentCall();
            call.target = target;
            call.methodName = methodName;
            if (argument == null) {
                call.mode = PersistentCall.Mode.Void;
            } else if (argument is UnityEngine.Object o) {
                call.mode = PersistentCall.Mode.Object;
                call.objectArgument = o;
            } else if (argument is string s) {
                call.mode = PersistentCall.Mode.String;
                call.stringArgument = s;
            } else if (argument is bool b) {
                call.mode = PersistentCall.Mode.Bool;
                call.boolArgument = b;
            } else {
                throw new ArgumentException("A persistent argument must be a UnityEngine.Object, string or bool, not " + argument.GetType());
            }
            AddPersistentCall(call);
        }

        // Host helper: adds an Inspector "Dynamic" call, whose method takes the event's own arguments.
        public void AddDynamicPersistentListener(UnityEngine.Object target, string methodName) {
            AddPersistentCall(new PersistentCall { target = target, methodName = methodName, mode = PersistentCall.Mode.EventDefined });
        }

        void AddPersistentCall(PersistentCall call) {
            object receiver;
            MethodInfo method;
            if (!((object)call.target == null) && !Resolve(call, out receiver, out method)) {
                throw new ArgumentException("No method " + call.methodName + " taking " + call.mode + " found on " + call.target.GetType());
            }
            m_PersistentCalls.Add(call);
        }

        // The types of the event's own arguments, which a Dynamic call's method takes.
        protected virtual Type[] EventArgumentTypes {
            get { return Type.EmptyTypes; }
        }

        protected void AddCall(Delegate call) {
            if (m_Calls == null) {
                m_Calls = new List<Delegate>();
            }
            m_Calls.Add(call);
        }

        // Runs the persistent calls (Dynamic ones with eventArgs) and returns the code listeners as they were
        // when the invocation began.
        protected Delegate[] InvokePersistentCalls(params object[] eventArgs) {
            Delegate[] calls = m_Calls == null ? new Delegate[0] : m_Calls.ToArray();
            if (m_PersistentCalls != null) {
                foreach (PersistentCall call in m_PersistentCalls.ToArray()) {
                    if (call.target == null) {
                        continue;
                    }
                    object receiver;
                    MethodInfo method;
                    if (!Resolve(call, out receiver, out method)) {
                        continue;
                    }
                    object[] args;
                    switch (call.mode) {
                        case PersistentCall.Mode.Object: args = new object[] { call.objectArgument }; break;
                        case PersistentCall.Mode.String: args = new object[] { call.stringArgument }; break;
                        case PersistentCall.Mode.Bool: args = new object[] { call.boolArgument }; break;
                        case PersistentCall.Mode.EventDefined: args = eventArgs; break;
                        default: args = new object[0]; break;
                    }
                    try {
                        method.Invoke(method.IsStatic ? null : receiver, args);
                    } catch (TargetInvocationException e) {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
            return calls;
        }

        private bool Resolve(PersistentCall call, out object receiver, out MethodInfo method) {
            receiver = call.target;
            method = FindMethod(call.target.GetType(), call);
            if (method != null) {
                return true;
            }
            GameObject go = call.target as GameObject;
            if (go != null) {
                foreach (Component c in go.GetComponents<Component>()) {
                    method = FindMethod(c.GetType(), call);
                    if (method != null) {
                        receiver = c;
                        return true;
                    }
                }
            }
            return false;
        }

        // Public or not, declared on the type or inherited; the most-derived declaration wins.
        private MethodInfo FindMethod(Type type, PersistentCall call) {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public
                | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
                foreach (MethodInfo m in t.GetMethods(flags)) {
                    if (m.Name == call.methodName && Accepts(m.GetParameters(), call)) {
                        return m;
                    }
                }
            }
            return null;
        }

        private bool Accepts(ParameterInfo[] p, PersistentCall call) {
            switch (call.mode) {
                case PersistentCall.Mode.EventDefined:
                    Type[] types = EventArgumentTypes;
                    return p.Length == types.Length && Array.TrueForAll(p, q => q.ParameterType.IsAssignableFrom(types[q.Position]));
                case PersistentCall.Mode.Void: return p.Length == 0;
                case PersistentCall.Mode.Object:
                    return p.Length == 1 && !p[0].ParameterType.IsValueType
                        && ((object)call.objectArgument == null || p[0].ParameterType.IsInstanceOfType(call.objectArgument));
                case PersistentCall.Mode.String: return p.Length == 1 && p[0].ParameterType == typeof(string);
                case PersistentCall.Mode.Bool: return p.Length == 1 && p[0].ParameterType == typeof(bool);
            }
            return false;
        }
    }
}
