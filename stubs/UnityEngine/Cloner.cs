// Stand-in for the Unity engine: Instantiate as a deep copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            // Anything but a GameObject or a component comes back as it is, not copied, while
            // Unity's Instantiate copies any Object, a material or a scriptable object too.
            if (sourceGo == null) return original;

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasBuildingPrefab = Engine.BuildingPrefab;
            Engine.BuildingPrefab = false;
            GameObject copy;
            using (Engine.DeferScope(flush: false))
            {
                copy = CopyTree(sourceGo, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                copy.name = sourceGo.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            Engine.BuildingPrefab = wasBuildingPrefab;
            // Inside an outer deferral the copy's Awake and OnEnable wait for that scope's flush,
            // while Unity calls them before Instantiate returns when the copy is active.
            if (!Engine.Deferring) Engine.RefreshActive(copy);
            return original is GameObject ? copy : (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            var t = go.transform;
            map[source.transform] = t;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (var c in source.Components.Where(c => !(c is Transform) && !c.Destroyed))
            {
                var nc = go.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                map[c] = nc;
            }
            foreach (Transform child in source.transform)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(t, false);
            }
            return go;
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null);

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType()))
            {
                if (!IsSerialized(f) && !IsStandInState(f)) continue;
                if (TryCloneValue(f.GetValue(from), map, out var value)) f.SetValue(to, value);
            }
        }

        // Stand-in components of the engine and libraries keep their state in fields marked [SerializeField] too.
        private static bool IsStandInState(FieldInfo f) =>
            f.DeclaringType.Assembly == typeof(Object).Assembly && !f.IsStatic && !f.IsInitOnly
            && f.DeclaringType != typeof(Behaviour) && f.DeclaringType != typeof(MonoBehaviour) && !typeof(Delegate).IsAssignableFrom(f.FieldType);

        private static bool TryCloneValue(object v, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
            if (v is Object o)
            {
                result = map.TryGetValue(o, out var mapped) ? mapped : o;
                return true;
            }
            var type = v.GetType();
            if (type.IsValueType) return true;
            if (v is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    if (TryCloneValue(array.GetValue(i), map, out var e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v) list.Add(TryCloneValue(item, map, out var e) ? e : null);
                result = list;
                return true;
            }
            if (type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && !(v is Delegate))
            {
                var copy = Activator.CreateInstance(type);
                CopyFields(v, copy, map);
                result = copy;
                return true;
            }
            return false;
        }
    }
}
