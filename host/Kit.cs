using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>Marks a host method that builds the scene of that name.</summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class SceneBuilderAttribute : Attribute
{
    public SceneBuilderAttribute(string scene) => Scene = scene;
    public string Scene { get; }
}

/// <summary>Marks a host method that builds prefabs and registers them for Resources.Load.</summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class PrefabBuilderAttribute : Attribute { }

/// <summary>What the scene and prefab builders use: objects with the project's components, and blank placeholders.</summary>
public static class Kit
{
    private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>A new object at a position, under a parent.</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A new object carrying the component.</summary>
    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component =>
        Obj(name, parent, x, y, z).AddComponent<T>();

    /// <summary>The scene's camera (tagged MainCamera, bound by the id "MainCamera" as the scene code asks).</summary>
    public static tk2dCamera Camera()
    {
        var go = Obj("MainCamera", null, 0, 0, -10);
        go.tag = "MainCamera";
        go.AddComponent<Camera>();
        var camera = go.AddComponent<tk2dCamera>();
        HostSceneInstaller.BindId("MainCamera", camera);
        HostSceneInstaller.BindId("MainCamera", go.transform);
        return camera;
    }

    /// <summary>The scene's tutorial timer, which the scene's controllers inject.</summary>
    public static TutorialController Tutorial() => HostSceneInstaller.Bind(Add<TutorialController>("TutorialController"));

    /// <summary>
    /// What every level scene holds, as its prefabs do: its music, and on its camera, in front of the scene and behind
    /// the popups, the home button (asks first, then loads MainMenu; logs the level left) and, for a level run by a
    /// BaseGameController, the cheat button that wins it.
    /// </summary>
    public static void LevelParts(BaseGameController game = null)
    {
        Music("m_adventure1", "m_adventure2");
        var camera = GameObject.FindWithTag("MainCamera").transform;
        Add<ConfirmExitButton>("HomeButton", camera, -8.5f, 4.7f, 6).Clickable().Set("_levelId", LevelId.MainMenu).gameObject.AddComponent<ExitFromMinigameButton>();
        if (game != null) Add<CompleteGameControllerButton>("CompleteGameButton", camera, 8.5f, 4.7f, 6).Clickable().Set("_baseGameController", game);
    }

    /// <summary>The scene's background music, one track after another.</summary>
    public static BgMusicController Music(params string[] tracks) => Add<BgMusicController>("BgMusic").Set("_musicList", tracks.ToList());

    /// <summary>Gives the object a box collider, so that it takes a press.</summary>
    public static T Clickable<T>(this T component, float width = 1, float height = 1) where T : Component
    {
        var box = component.gameObject.GetComponent<BoxCollider>() ?? component.gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 0.1f);
        return component;
    }

    /// <summary>Sets a serialized field by its name (private ones too).</summary>
    public static T Set<T>(this T target, string field, object value)
    {
        FieldOf(target.GetType(), field).SetValue(target, value);
        return target;
    }

    public static object Get(this object target, string field) => FieldOf(target.GetType(), field).GetValue(target);

    private static FieldInfo FieldOf(Type type, string field)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            var f = t.GetField(field, InstanceFields);
            if (f != null) return f;
        }
        throw new MissingFieldException(type.Name, field);
    }

    /// <summary>Builds a prefab (kept out of the scenes) and lists it for Resources.Load under the path.</summary>
    public static GameObject Prefab(string resourcesPath, Action<GameObject> build)
    {
        GameObject root;
        using (Engine.PrefabScope())
        {
            root = new GameObject(resourcesPath.Split('/').Last());
            build(root);
            FillBlanks(root);
        }
        Resources.Register(resourcesPath, root);
        return root;
    }

    /// <summary>
    /// A popup prefab: a screen-wide blocker (made first, so the popup's own buttons at the same depth win)
    /// keeps presses off the scene under the popup, as the popup's background does.
    /// </summary>
    public static GameObject Popup(string resourcesPath, Action<GameObject> build) => Prefab(resourcesPath, root =>
    {
        Add<BoxCollider>("Blocker", root.transform, 0, 0, -1).Clickable(Screen.width, Screen.height);
        build(root);
    });

    /// <summary>A popup's window, with its close button at that corner.</summary>
    public static Transform Window(GameObject root, float closeX = 3, float closeY = 2)
    {
        var window = Obj("Window", root.transform).transform;
        Add<PopupCloseButton>("CloseButton", window, closeX, closeY, -1).Clickable();
        return window;
    }

    /// <summary>Fills every unset serialized reference of the project's components with a blank placeholder.</summary>
    public static void FillBlanks(GameObject root)
    {
        foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(true).Where(IsProjectType).ToList()) FillObject(c, c.transform, 0);
    }

    private static bool IsProjectType(object o) => o.GetType().Assembly == typeof(GlobalInstaller).Assembly;

    private static void FillObject(object target, Transform owner, int depth)
    {
        for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (var f in t.GetFields(InstanceFields))
            {
                if (f.IsStatic || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                var value = f.GetValue(target);
                var filled = Fill(f.FieldType, value, f.Name, owner, depth);
                if (!ReferenceEquals(filled, value)) f.SetValue(target, filled);
            }
        }
    }

    private static object Fill(Type type, object value, string name, Transform owner, int depth)
    {
        if (typeof(Object).IsAssignableFrom(type))
        {
            return value as Object != null ? value : Blank(type, name, owner, depth) ?? value;
        }
        if (type.IsArray)
        {
            var array = value as Array ?? Array.CreateInstance(type.GetElementType(), 0);
            for (int i = 0; i < array.Length; i++) array.SetValue(Fill(type.GetElementType(), array.GetValue(i), $"{name}{i}", owner, depth), i);
            return array;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var list = value as IList ?? (IList)Activator.CreateInstance(type);
            var element = type.GetGenericArguments()[0];
            for (int i = 0; i < list.Count; i++) list[i] = Fill(element, list[i], $"{name}{i}", owner, depth);
            return list;
        }
        if (type.IsClass && type.IsSerializable && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) && depth < 3)
        {
            value ??= type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : null;
            if (value != null) FillObject(value, owner, depth + 1);
        }
        return value;
    }

    private static Object Blank(Type type, string name, Transform owner, int depth)
    {
        name = name.TrimStart('_').Replace("<", "").Replace(">k__BackingField", "");
        if (type == typeof(Sprite)) return new Sprite { name = name };
        if (type == typeof(AudioClip)) return new AudioClip(name);
        if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
        if (type == typeof(Material)) return new Material { name = name };
        if (type == typeof(TextAsset)) return new TextAsset("") { name = name };
        if (depth >= 3 || type.IsAbstract || !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))) return null;
        var go = Obj(name, owner);
        if (type == typeof(GameObject)) return go;
        if (type == typeof(Transform)) return go.transform;
        var component = go.AddComponent(type);
        if (IsProjectType(component)) FillObject(component, go.transform, depth + 1);
        return component;
    }
}
