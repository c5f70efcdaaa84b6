// The start's scene building: the engine would load these objects from the scene files; here they are built in
// code with the game's own components, and each serialized field that the code reads is filled by reflection,
// field type by field type: a game manager or panel is the one shared instance, an engine or NGUI object is the
// field's own child object, a field that the code instantiates is a prefab (a template outside the scene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class SceneBuilder
{
    static readonly Assembly s_Game = typeof(GameManager).Assembly;
    static readonly Dictionary<Type, Component> s_Building = new Dictionary<Type, Component>();
    static readonly BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>The values that the code can't run without, by "Type.field" (or ".field" for any type).</summary>
    public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
    /// <summary>Extra components for the object of a field, by "Type.field" or ".field".</summary>
    public static readonly Dictionary<string, Type[]> Extra = new Dictionary<string, Type[]>();
    /// <summary>Components that a game type looks up on its own object (as [RequireComponent] would add them), by type name.</summary>
    public static readonly Dictionary<string, Type[]> Requires = new Dictionary<string, Type[]>();
    /// <summary>The fields that hold prefabs (the code instantiates them), by "Type.field" or ".field".</summary>
    public static readonly HashSet<string> Prefabs = new HashSet<string>();
    /// <summary>Children that a game type finds by name under its own object: "path" => components, by type name.</summary>
    public static readonly Dictionary<string, Dictionary<string, Type[]>> Children = new Dictionary<string, Dictionary<string, Type[]>>();
    /// <summary>What the scene sets up on a filled component that its fields alone don't say, by type name.</summary>
    public static readonly Dictionary<string, Action<Component>> Fixups = new Dictionary<string, Action<Component>>();
    /// <summary>Array lengths, by "Type.field" or ".field"; one element otherwise.</summary>
    public static readonly Dictionary<string, int> Counts = new Dictionary<string, int>();

    /// <summary>NGUI's widgets are compiled with the game's scripts; each field of theirs gets its own object.</summary>
    static readonly HashSet<string> s_Ngui = new HashSet<string>(("UIButtonColor UIButton UIToggle UIProgressBar UIScrollBar UISlider UIPopupList UIScrollView "
        + "UICenterOnChild UIWrapContent UIRect UIWidget UILabel UIAtlas UISprite UITexture UIPanel UICamera").Split(' '));

    static bool IsGameType(Type t) { return t.Assembly == s_Game && t.Namespace == null && !s_Ngui.Contains(t.Name); }
    /// <summary>The scene has one of these (a manager, a panel, the player...): every field of the type gets that one. A coin counter panel is each holder's own.</summary>
    public static readonly System.Text.RegularExpressions.Regex SharedNames = new System.Text.RegularExpressions.Regex("(Manager|(?<!Coin)Panel|Panal|Character|Camera|Stage|Helper|Charger|Generator)$");
    /// <summary>Other types that the scene has one of.</summary>
    public static readonly HashSet<string> SharedTypes = new HashSet<string>();
    static bool IsShared(Type t)
    {
        return SharedNames.IsMatch(t.Name) || SharedTypes.Contains(t.Name) || t.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy) != null;
    }

    static T Lookup<T>(Dictionary<string, T> table, Type owner, string field, T fallback)
    {
        T v;
        for (Type t = owner; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            if (table.TryGetValue(t.Name + "." + field, out v)) return v;
        return table.TryGetValue("." + field, out v) ? v : fallback;
    }

    /// <summary>A scene's root objects are built inactive, filled, then activated together: Awake sees filled fields.</summary>
    public static GameObject Root(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components) Add(go, t);
        return go;
    }

    public static Component Add(GameObject go, Type t)
    {
        Component c = go.AddComponent(t);
        if (IsGameType(t) && !EngineLoop.CreatingAssets) s_Building[t] = c;
        Type[] required;
        if (Requires.TryGetValue(t.Name, out required))
            foreach (Type r in required) if (go.GetComponent(r) == null) Add(go, r);
        if ((t.Name.EndsWith("Panel") || t.Name.EndsWith("Panal")) && IsGameType(t) && go.GetComponent<UIPanel>() == null) go.AddComponent<UIPanel>();
        if (c is Renderer) ((Renderer)c).sharedMaterial = new Material(Shader.Find("Standard"));
        Dictionary<string, Type[]> children;
        if (Children.TryGetValue(t.Name, out children))
            foreach (var child in children) Add(Path(go.transform, child.Key), child.Value);
        return c;
    }

    /// <summary>The object at the path under the parent, made where missing.</summary>
    public static GameObject Path(Transform parent, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform next = parent.Find(name);
            if (next == null) { next = new GameObject(name).transform; next.SetParent(parent, false); }
            parent = next;
        }
        return parent.gameObject;
    }

    public static void Add(GameObject go, params Type[] components)
    {
        foreach (Type t in components) if (go.GetComponent(t) == null) Add(go, t);
    }

    /// <summary>Sets a field that the scene would set.</summary>
    public static void Set(object owner, string field, object value)
    {
        for (Type t = owner.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, Fields);
            if (f != null) { f.SetValue(owner, value); return; }
        }
        throw new ArgumentException(owner.GetType().Name + " has no field " + field);
    }

    /// <summary>Fills every component under the roots, then activates them.</summary>
    public static void Finish(params GameObject[] roots)
    {
        s_SceneRoot = roots[0].transform;
        foreach (GameObject root in roots) FillTree(root);
        s_Building.Clear();
        EngineLoop.Activate(roots);
    }

    /// <summary>Fills the game's components in the tree, and those that filling adds, until none is left.</summary>
    static void FillTree(GameObject root)
    {
        var done = new HashSet<Component>();
        bool more = true;
        while (more)
        {
            more = false;
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
                if (done.Add(c) && IsGameType(c.GetType())) { Fill(c, root.transform); more = true; }
        }
        foreach (Component c in root.GetComponentsInChildren<Component>(true))
        {
            Action<Component> fix;
            if (Fixups.TryGetValue(c.GetType().Name, out fix)) fix(c);
        }
    }

    /// <summary>The one instance of a game type: already loaded, being built, or made now under the root.</summary>
    public static T Shared<T>() where T : Component { return (T)Shared(typeof(T), s_SceneRoot); }
    static Transform s_SceneRoot;
    /// <summary>The one instance of a game type: made under the object that names it first, or under the scene's root where that is a prefab.</summary>
    public static Component Shared(Type t, Transform parent)
    {
        Component c;
        if (s_Building.TryGetValue(t, out c)) return c;
        foreach (GameObject go in EngineLoop.SceneObjects())
        {
            c = go.GetComponent(t);
            if (c != null) return c;
        }
        if (t.IsAbstract) t = s_Game.GetTypes().First(x => t.IsAssignableFrom(x) && !x.IsAbstract);
        bool saved = EngineLoop.CreatingAssets;
        EngineLoop.CreatingAssets = false;
        var obj = new GameObject(t.Name);
        obj.transform.SetParent(saved ? s_SceneRoot : parent, false);
        c = Add(obj, t);
        EngineLoop.CreatingAssets = saved;
        return c;
    }

    static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Fields))
                if (!f.IsInitOnly && !f.IsNotSerialized && !f.IsLiteral && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
                    yield return f;
    }

    static void Fill(object owner, Transform root)
    {
        Component comp = owner as Component;
        Type type = owner.GetType();
        foreach (FieldInfo f in SerializedFields(type))
        {
            object cur = f.GetValue(owner);
            object v;
            if (TryLookup(type, f.Name, out v)) { f.SetValue(owner, v); continue; }
            if (cur != null && !(cur is Array && ((Array)cur).Length == 0) && !(cur is Object && !(Object)cur)) continue;
            v = Make(f.FieldType, f.Name, type, comp != null ? comp.transform : root, root);
            if (v != null) f.SetValue(owner, v);
        }
    }
    static bool TryLookup(Type owner, string field, out object v)
    {
        v = Lookup<object>(Values, owner, field, null);
        if (v is Func<object>) v = ((Func<object>)v)();
        return v != null;
    }

    static string FieldName(string f) { return f.StartsWith("m_") ? f.Substring(2) : f.TrimStart('_'); }

    static object Make(Type t, string field, Type ownerType, Transform parent, Transform root)
    {
        if (t == typeof(string)) return "";
        bool prefab = Lookup(Prefabs.ToDictionary(p => p, p => true), ownerType, field, false);
        if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            if (e.IsValueType || e == typeof(string)) return t.IsArray ? Array.CreateInstance(e, 0) : Activator.CreateInstance(t);
            int n = Lookup(Counts, ownerType, field, 1);
            IList list = t.IsArray ? (IList)Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < n; i++)
            {
                object item = Own(e, field + i, ownerType, field, parent, root, prefab);
                if (t.IsArray) list[i] = item; else list.Add(item);
            }
            return list;
        }
        if (typeof(Component).IsAssignableFrom(t) && IsGameType(t) && !prefab)
        {
            Component owner = parent.GetComponentInParent(t);
            if (owner != null) return owner;
            if (IsShared(t)) return Shared(t, parent);
        }
        if (typeof(Object).IsAssignableFrom(t) || (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)))
            return Own(t, field, ownerType, field, parent, root, prefab);
        return null;
    }

    /// <summary>The field's own object: a child named after the field with the component, or an asset, or a filled [Serializable] value.</summary>
    static object Own(Type t, string name, Type ownerType, string field, Transform parent, Transform root, bool prefab)
    {
        if (t == typeof(GameObject) || t == typeof(Transform) || typeof(Component).IsAssignableFrom(t))
        {
            int depth = 0;
            for (Transform p = parent; p != null; p = p.parent) depth++;
            if (depth > 12) return null;
            bool saved = EngineLoop.CreatingAssets;
            EngineLoop.CreatingAssets = saved || prefab;
            string objectName = FieldName(name);
            if (t == typeof(Rigidbody) && !prefab) return Add(parent.gameObject, t);
            Transform existing = prefab ? null : parent.Find(objectName);
            if (existing != null && (t == typeof(GameObject) || t == typeof(Transform))) { EngineLoop.CreatingAssets = saved; return t == typeof(GameObject) ? (object)existing.gameObject : existing; }
            if (existing != null && existing.GetComponent(t) != null) { EngineLoop.CreatingAssets = saved; return existing.GetComponent(t); }
            var go = new GameObject(objectName);
            if (!prefab) go.transform.SetParent(parent, false);
            Component result = go.transform;
            if (typeof(Component).IsAssignableFrom(t) && t != typeof(Transform))
                result = Add(go, Concrete(t));
            foreach (Type x in Lookup(Extra, ownerType, field, new Type[0])) Add(go, x);
            Type named = s_Game.GetType(go.name);
            if (named != null && IsGameType(named) && typeof(MonoBehaviour).IsAssignableFrom(named) && !prefab && go.GetComponent(named) == null
                && !s_Building.ContainsKey(named) && !EngineLoop.SceneObjects().Any(o => o.GetComponent(named) != null)) Add(go, named);
            if (prefab) FillTree(go);
            EngineLoop.CreatingAssets = saved;
            return t == typeof(GameObject) ? (object)go : result;
        }
        if (t == typeof(Material)) return new Material(Shader.Find("Standard")) { name = FieldName(name) };
        if (typeof(Object).IsAssignableFrom(t))
        {
            if (t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null) return null;
            var o = (Object)Activator.CreateInstance(t);
            o.name = FieldName(name);
            return o;
        }
        if (t.GetConstructor(Type.EmptyTypes) == null) return null;
        object value = Activator.CreateInstance(t);
        Fill(value, parent);
        return value;
    }

    static Type Concrete(Type t)
    {
        if (t == typeof(Collider)) return typeof(BoxCollider);
        if (t == typeof(Renderer)) return typeof(MeshRenderer);
        if (!t.IsAbstract) return t;
        return t.Assembly.GetTypes().Concat(s_Game.GetTypes()).First(x => t.IsAssignableFrom(x) && !x.IsAbstract);
    }
}
