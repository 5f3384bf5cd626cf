using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: builds the project context from GlobalInstaller, then the Logo scene,
/// runs frames and answers the typed commands.
/// </summary>
public static partial class GameHost
{
    /// <summary>The first scene, as scene 0 of the build.</summary>
    public const string FirstScene = "Logo";

    private static readonly List<MethodInfo> Methods = typeof(GameHost).Assembly.GetTypes()
        .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .OrderBy(m => m.DeclaringType.Name).ThenBy(m => m.Name).ToList();

    private static readonly List<MethodInfo> PrefabBuilders = Methods.Where(m => m.GetCustomAttribute<PrefabBuilderAttribute>() != null).ToList();

    // A scene may have several builders (one per part of it), run in the order of their class names;
    // the build order follows LevelId, with Logo as scene 0.
    private static readonly List<IGrouping<string, MethodInfo>> SceneBuilders = Methods
        .GroupBy(m => m.GetCustomAttribute<SceneBuilderAttribute>()?.Scene).Where(g => g.Key != null)
        .OrderBy(g => Enum.TryParse<LevelId>(g.Key, out var id) ? (int)id : int.MaxValue).ToList();

    /// <summary>Boots the game as the player does. Tests call it after Engine.Reset.</summary>
    public static void Start()
    {
        foreach (var method in PrefabBuilders) method.Invoke(null, null);
        foreach (var group in SceneBuilders)
        {
            SceneManager.BuildOrder.Add(group.Key);
            SceneManager.Builders[group.Key] = () => BuildScene(group.ToList());
        }

        // The project's objects are built and injected before their Awake, as the project prefab is.
        using (Engine.DeferScope())
        {
            var global = new GameObject("GlobalInstaller");
            var installer = global.AddComponent<GlobalInstaller>();
            installer.Set("_popupCameraPrefab", Resources.Load<GameObject>("GUI/PopupCameraPrefab"));
            installer.Set("_connectionToStoreScreenPrefab", Resources.Load<GameObject>("GUI/ConnectionToStoreScreenPrefab"));
            var popupInstaller = global.AddComponent<CommonPopupInstaller>();
            HostProjectInstaller.AddTo(global);
            ProjectContext.Create(installer, popupInstaller, global.GetComponent<HostProjectInstaller>());
        }
        SceneManager.Load(FirstScene);
    }

    private static void BuildScene(List<MethodInfo> parts)
    {
        var context = Kit.Add<SceneContext>("SceneContext");
        context.Installers.Add(context.gameObject.AddComponent<HostSceneInstaller>());
        foreach (var part in parts) part.Invoke(null, null);
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Kit.FillBlanks(root);
    }

    /// <summary>Runs one typed command; false on quit.</summary>
    public static bool Command(string line)
    {
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return true;
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "tap":
                Tap(arg);
                break;
            case "down":
            case "move":
                var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                if (parts[0] == "down") Engine.PointerDown(xy[0], xy[1]);
                else Engine.PointerMove(xy[0], xy[1]);
                Engine.Frame();
                break;
            case "up":
                Engine.PointerUp();
                Engine.Frame();
                break;
            case "wait":
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "press":
                if (!Press(arg)) Console.WriteLine($"[Host] no button '{arg}'");
                break;
            case "pause":
                Engine.Pause(arg == "on");
                Engine.Frame();
                break;
            case "show":
                foreach (var c in Engine.ActiveColliders())
                    Console.WriteLine($"[Host] {c.name} at {c.bounds.center}");
                foreach (var text in Object.FindObjectsOfType<TMPro.TMP_Text>().Where(t => t.text != ""))
                    Console.WriteLine($"[Host] {text.name}: \"{text.text}\"");
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine($"[Host] unknown command '{parts[0]}'");
                break;
        }
        return true;
    }

    /// <summary>Press and release on the active object of that name.</summary>
    public static bool Tap(string name)
    {
        var target = Engine.ActiveColliders().FirstOrDefault(c => c.name == name || c.name == name + "(Clone)");
        if (target == null)
        {
            Console.WriteLine($"[Host] nothing named '{name}' takes a press");
            return false;
        }
        TapAt(target.bounds.center.x, target.bounds.center.y);
        return true;
    }

    /// <summary>Presses an on-screen button drawn by IMGUI or a native dialog; false when none has that label.</summary>
    public static bool Press(string label)
    {
        Engine.PressLabel(label);
        Engine.Frame();
        return Engine.LabelPressed;
    }

    /// <summary>Press and release at a world point.</summary>
    public static void TapAt(float x, float y)
    {
        Engine.PointerDown(x, y);
        Engine.Frame();
        Engine.PointerUp();
        Engine.Frame();
    }
}

/// <summary>
/// Binds the scene objects that the project's code injects (TutorialController) or asks for by id
/// ("MainCamera", "tutorHand"), as the scene's bindings do.
/// </summary>
public class HostSceneInstaller : MonoInstaller
{
    private static readonly List<(string id, Type type, object instance)> Ids = new List<(string, Type, object)>();

    /// <summary>Called by a scene builder: binds the instance under its type and id in this scene.</summary>
    public static void BindId<T>(string id, T instance) => Ids.Add((id, typeof(T), instance));

    /// <summary>Called by a scene builder: binds the instance under its type in this scene.</summary>
    public static T Bind<T>(T instance)
    {
        Ids.Add((null, typeof(T), instance));
        return instance;
    }

    public override void InstallBindings()
    {
        foreach (var (id, type, instance) in Ids)
        {
            if (id == null) Container.Bind(type).FromInstance(instance);
            else Container.Bind(type).WithId(id).FromInstance(instance);
        }
        Ids.Clear();
    }
}
