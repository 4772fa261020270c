// Instantiate for the stand-in engine: clones a hierarchy as Unity does. Serialized fields are copied,
// serializable data (lists, arrays, [Serializable] classes) deep-copied, and references to objects
// inside the clone pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            GameObject copy = Host.BuildAsset(() => CopyTree(source, map, made));
            foreach (GameObject src in map.Keys.OfType<GameObject>().ToList())
            {
                GameObject g = (GameObject)map[src];
                for (int i = 0; i < g.components.Count; i++) CopyFields(src.components[i], g.components[i], map);
            }
            // The copy becomes live (unless made while building a prefab), then joins its parent and wakes.
            bool asset = Host.BuildingAsset;
            copy.name = source.name + "(Clone)";
            copy.isAsset = asset;
            foreach (GameObject g in made) if (!asset) Host.Register(g);
            Vector3 lp = copy.transform.localPosition; Quaternion lr = copy.transform.localRotation; Vector3 ls = copy.transform.localScale;
            if (parent != null)
            {
                bool keep = copy.activeSelfFlag; copy.activeSelfFlag = false;
                copy.transform.SetParent(parent, worldPositionStays);
                if (!worldPositionStays) { copy.transform.localPosition = lp; copy.transform.localRotation = lr; copy.transform.localScale = ls; }
                copy.activeSelfFlag = keep;
            }
            if (!asset && copy.Running) Host.Activated(copy);
            return original is GameObject ? (Object)copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<GameObject> made)
        {
            GameObject g = new GameObject(src.name, true);
            g.isAsset = false;
            g.tag = src.tag; g.layer = src.layer; g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g; made.Add(g);
            if (src.transform is RectTransform) g.transform.BecomeRect();
            map[src.transform] = g.transform;
            for (int i = 1; i < src.components.Count; i++)
            {
                Component sc = src.components[i];
                Component c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.gameObject = g;
                g.components.Add(c);
                map[sc] = c;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map, made);
                cc.transform.parentT = g.transform;
                g.transform.children.Add(cc.transform);
            }
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour)) continue;
                bool native = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "children" || f.Name == "parentT") continue;
                    if (native ? f.IsNotSerialized : !Serialized(f)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            Type t = v.GetType();
            // A delegate is handed to the copy as the same instance; Unity does not serialize
            // delegates, so its clone keeps the value its field initializer gives.
            if (v is Object || t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (t.IsValueType) return v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)v) nl.Add(CopyValue(o, map));
                return nl;
            }
            if (t.IsSerializable || t.Assembly == engine)
            {
                object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, CopyValue(f.GetValue(v), map));
                return n;
            }
            // Any other reference type, such as a class without [Serializable], ends up shared
            // between source and clone; Unity does not serialize such a field, so its clone holds
            // the initializer's value instead.
            return v;
        }
    }
}
