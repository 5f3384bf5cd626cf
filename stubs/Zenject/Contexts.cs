// Replacement for Zenject: installers and the project and scene contexts that run the container.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public abstract class InstallerBase
    {
        internal DiContainer _container;

        protected DiContainer Container => _container;

        public abstract void InstallBindings();
    }

    public abstract class Installer<TDerived> : InstallerBase where TDerived : Installer<TDerived>
    {
        public static void Install(DiContainer container)
        {
            var installer = container.Instantiate<TDerived>();
            installer._container = container;
            installer.InstallBindings();
        }
    }

    public class MonoInstaller : MonoBehaviour
    {
        internal DiContainer _container;

        protected DiContainer Container => _container;

        public virtual void InstallBindings()
        {
        }
    }

    /// <summary>
    /// Runs a container: installs, injects the context's objects, creates NonLazy bindings, then
    /// calls IInitializable.Initialize; ITickable.Tick every Update; IDisposable.Dispose on destroy.
    /// </summary>
    public abstract class Context : MonoBehaviour
    {
        private List<ITickable> _tickables = new List<ITickable>();
        private List<IDisposable> _disposables = new List<IDisposable>();
        private bool _disposed;

        public DiContainer Container { get; private set; }

        protected void Run(DiContainer container, IEnumerable<MonoInstaller> installers, List<MonoBehaviour> injectables)
        {
            Container = container;
            foreach (var installer in installers.Where(i => i != null))
            {
                installer._container = container;
                installer.InstallBindings();
            }
            foreach (var behaviour in injectables)
            {
                container.Inject(behaviour);
            }
            container.ResolveNonLazy();
            var initializables = container.ResolveAllLocal<IInitializable>();
            _tickables = container.ResolveAllLocal<ITickable>();
            _disposables = container.ResolveAllLocal<IDisposable>();
            foreach (var initializable in initializables)
            {
                initializable.Initialize();
            }
        }

        protected virtual void Update()
        {
            foreach (var tickable in _tickables.ToList())
            {
                tickable.Tick();
            }
        }

        protected virtual void OnDestroy()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            _tickables.Clear();
            foreach (var disposable in _disposables)
            {
                disposable.Dispose();
            }
        }
    }

    /// <summary>The app-wide context: one DontDestroyOnLoad object, the parent of every scene's.</summary>
    public class ProjectContext : Context
    {
        public static ProjectContext Instance { get; private set; }

        static ProjectContext()
        {
            Engine.OnReset += () => Instance = null;
        }

        /// <summary>
        /// Builds the project context from the installers (their objects are moved under it) and
        /// runs every loaded scene's SceneContext from then on.
        /// </summary>
        public static ProjectContext Create(params MonoInstaller[] installers)
        {
            var gameObject = new GameObject("ProjectContext");
            DontDestroyOnLoad(gameObject);
            foreach (var installer in installers.Where(i => i != null && i.transform.parent == null))
            {
                installer.transform.SetParent(gameObject.transform);
            }
            Instance = gameObject.AddComponent<ProjectContext>();
            SceneManager.sceneLoaded -= SceneContext.OnSceneLoaded;
            SceneManager.sceneLoaded += SceneContext.OnSceneLoaded;
            var injectables = DiContainer.GetInjectables(gameObject);
            var container = new DiContainer { DefaultParent = gameObject.transform };
            Instance.Run(container, installers, injectables);
            return Instance;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }

    /// <summary>
    /// One per scene, put there by whoever builds the scene. When the scene is loaded (before its
    /// objects' Awake) it installs its Installers in a container whose parent is the project's,
    /// then injects every MonoBehaviour of the scene, inactive ones too.
    /// </summary>
    public class SceneContext : Context
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        internal static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            var roots = scene.GetRootGameObjects();
            var context = roots.SelectMany(r => r.GetComponentsInChildren<SceneContext>(true)).FirstOrDefault();
            if (context == null || context.Container != null)
            {
                return;
            }
            var injectables = roots.SelectMany(DiContainer.GetInjectables).ToList();
            var parent = ProjectContext.Instance != null ? ProjectContext.Instance.Container : null;
            context.Run(new DiContainer(parent), context.Installers, injectables);
        }
    }
}
