// Replacement for Zenject: a working DI container written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }

    public interface ITickable
    {
        void Tick();
    }

    public abstract class InjectAttributeBase : Attribute
    {
        public object Id { get; set; }
        internal abstract bool IsOptional { get; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method
        | AttributeTargets.Parameter | AttributeTargets.Constructor)]
    public class InjectAttribute : InjectAttributeBase
    {
        internal override bool IsOptional => false;
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method
        | AttributeTargets.Parameter)]
    public class InjectOptionalAttribute : InjectAttributeBase
    {
        internal override bool IsOptional => true;
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) { }
    }

    internal enum BindKind { New, Instance, Prefab, PrefabResource, NewGameObject }

    internal class Binding
    {
        public List<Type> Contracts;
        public Type Concrete;
        public object Id;
        public BindKind Kind;
        public object Instance;
        public UnityEngine.Object Prefab;
        public string ResourcePath;
        public bool Single;
        public bool NonLazy;
        public readonly Dictionary<Type, object> Singletons = new Dictionary<Type, object>();

        public Type ConcreteFor(Type contract)
        {
            return Concrete ?? (Instance != null ? Instance.GetType() : contract);
        }
    }

    /// <summary>The fluent part of one Bind statement.</summary>
    public class ConcreteBinder
    {
        private readonly Binding _binding;

        internal ConcreteBinder(Binding binding)
        {
            _binding = binding;
        }

        public ConcreteBinder WithId(object id)
        {
            _binding.Id = id;
            return this;
        }

        public ConcreteBinder To<T>()
        {
            return To(typeof(T));
        }

        public ConcreteBinder To(Type concrete)
        {
            foreach (var contract in _binding.Contracts)
            {
                if (!contract.IsAssignableFrom(concrete))
                {
                    throw new ZenjectException($"Cannot bind {contract} to {concrete}: not assignable");
                }
            }
            _binding.Concrete = concrete;
            return this;
        }

        public ConcreteBinder FromInstance(object instance)
        {
            _binding.Kind = BindKind.Instance;
            _binding.Instance = instance;
            return this;
        }

        public ConcreteBinder FromComponentInNewPrefab(UnityEngine.Object prefab)
        {
            if (prefab == null)
            {
                throw new ZenjectException($"FromComponentInNewPrefab for {string.Join(", ", _binding.Contracts)}: prefab is null");
            }
            _binding.Kind = BindKind.Prefab;
            _binding.Prefab = prefab;
            return this;
        }

        public ConcreteBinder FromComponentInNewPrefabResource(string resourcePath)
        {
            _binding.Kind = BindKind.PrefabResource;
            _binding.ResourcePath = resourcePath;
            return this;
        }

        public ConcreteBinder FromNewComponentOnNewGameObject()
        {
            _binding.Kind = BindKind.NewGameObject;
            return this;
        }

        public ConcreteBinder AsSingle()
        {
            _binding.Single = true;
            return this;
        }

        public ConcreteBinder NonLazy()
        {
            _binding.NonLazy = true;
            return this;
        }
    }

    public class DiContainer
    {
        private readonly DiContainer _parent;
        private readonly List<Binding> _bindings = new List<Binding>();
        private static readonly Dictionary<Type, List<MemberInfo>> _membersCache = new Dictionary<Type, List<MemberInfo>>();

        public DiContainer(DiContainer parent = null)
        {
            _parent = parent;
        }

        /// <summary>Parent of new game objects made without one (the project context's transform).</summary>
        public Transform DefaultParent { get; set; }

        public ConcreteBinder Bind<T>()
        {
            return Bind(typeof(T));
        }

        public ConcreteBinder Bind(params Type[] contracts)
        {
            return Bind((IEnumerable<Type>)contracts);
        }

        public ConcreteBinder Bind(IEnumerable<Type> contracts)
        {
            var binding = new Binding { Contracts = contracts.Distinct().ToList() };
            _bindings.Add(binding);
            return new ConcreteBinder(binding);
        }

        public ConcreteBinder BindInterfacesAndSelfTo<T>()
        {
            return Bind(typeof(T).GetInterfaces().Append(typeof(T))).To<T>();
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            if (TryResolve(type, null, out var value))
            {
                return value;
            }
            throw new ZenjectException($"Unable to resolve {type}: no binding for it");
        }

        /// <summary>Every instance bound to the contract in this container (not its parents).</summary>
        public List<T> ResolveAllLocal<T>()
        {
            return _bindings.Where(b => b.Id == null && b.Contracts.Contains(typeof(T)))
                .Select(b => (T)Get(b, typeof(T), null)).ToList();
        }

        internal void ResolveNonLazy()
        {
            foreach (var binding in _bindings.Where(b => b.NonLazy).ToList())
            {
                Get(binding, binding.Contracts[0], null);
            }
        }

        private bool TryResolve(Type type, object id, out object value)
        {
            if (type == typeof(DiContainer) && id == null)
            {
                value = this;
                return true;
            }
            for (var container = this; container != null; container = container._parent)
            {
                var matches = container._bindings.Where(b => Equals(b.Id, id) && b.Contracts.Contains(type)).ToList();
                if (matches.Count > 1)
                {
                    throw new ZenjectException($"Found {matches.Count} bindings for {type}{IdText(id)} where one was expected");
                }
                if (matches.Count == 1)
                {
                    value = container.Get(matches[0], type, null);
                    return true;
                }
            }
            value = null;
            return false;
        }

        private object Get(Binding binding, Type contract, List<object> args)
        {
            if (binding.Kind == BindKind.Instance)
            {
                return binding.Instance;
            }
            var concrete = binding.ConcreteFor(contract);
            if (binding.Single && binding.Singletons.TryGetValue(concrete, out var single))
            {
                return single;
            }
            Action<object> register = o =>
            {
                if (binding.Single)
                {
                    binding.Singletons[concrete] = o;
                }
            };
            switch (binding.Kind)
            {
                case BindKind.New:
                    return Create(concrete, args, register);
                case BindKind.NewGameObject:
                    return AddComponentInjected(concrete, register);
                default:
                    var prefab = binding.Kind == BindKind.Prefab
                        ? binding.Prefab
                        : Resources.Load<GameObject>(binding.ResourcePath);
                    if (prefab == null)
                    {
                        throw new ZenjectException($"Prefab for {concrete} not found at Resources path '{binding.ResourcePath}'");
                    }
                    return InstantiatePrefabInternal(prefab, null, concrete, args, register);
            }
        }

        private object AddComponentInjected(Type concrete, Action<object> register)
        {
            var gameObject = new GameObject(concrete.Name);
            gameObject.SetActive(false);
            if (DefaultParent != null)
            {
                gameObject.transform.SetParent(DefaultParent);
            }
            var component = gameObject.AddComponent(concrete);
            register(component);
            InjectMembers(component, null);
            gameObject.SetActive(true);
            return component;
        }

        public void Inject(object injectable)
        {
            InjectMembers(injectable, null);
        }

        public T Instantiate<T>()
        {
            return (T)Create(typeof(T), null, null);
        }

        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab)
        {
            return InstantiatePrefabForComponent<T>(prefab, null, null);
        }

        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, Transform parent)
        {
            return InstantiatePrefabForComponent<T>(prefab, parent, null);
        }

        /// <summary>The extra arguments go to the T component only.</summary>
        public T InstantiatePrefabForComponent<T>(UnityEngine.Object prefab, Transform parent, IEnumerable<object> extraArgs)
        {
            return (T)InstantiatePrefabInternal(prefab, parent, typeof(T), extraArgs?.ToList(), null);
        }

        /// <summary>
        /// Copies the prefab while it is inactive, injects the copy's MonoBehaviours (children first),
        /// then activates the copy, so Awake sees injected members. Returns the component of
        /// componentType.
        /// </summary>
        private object InstantiatePrefabInternal(UnityEngine.Object prefab, Transform parent, Type componentType,
            List<object> args, Action<object> register)
        {
            if (prefab == null)
            {
                throw new ZenjectException($"Cannot instantiate a null prefab for {componentType}");
            }
            var original = prefab as GameObject ?? ((Component)prefab).gameObject;
            bool wasActive = original.activeSelf;
            original.SetActive(false);
            GameObject copy;
            try
            {
                parent = parent != null ? parent : DefaultParent;
                copy = parent != null ? UnityEngine.Object.Instantiate(original, parent) : UnityEngine.Object.Instantiate(original);
            }
            finally
            {
                original.SetActive(wasActive);
            }
            var injectables = GetInjectables(copy);
            var target = copy.GetComponentsInChildren<Component>(true).FirstOrDefault(componentType.IsInstanceOfType);
            if (target == null)
            {
                throw new ZenjectException($"Prefab '{original.name}' has no {componentType} component");
            }
            register?.Invoke(target);
            foreach (var behaviour in injectables)
            {
                // Extra arguments that no member of the target takes are silently dropped here,
                // unlike Zenject, which throws a ZenjectException for passed but unused
                // parameters.
                InjectMembers(behaviour, ReferenceEquals(behaviour, target) ? args?.ToList() : null);
            }
            if (wasActive)
            {
                copy.SetActive(true);
            }
            return target;
        }

        /// <summary>The MonoBehaviours under the object, inactive too, children before their parent.</summary>
        internal static List<MonoBehaviour> GetInjectables(GameObject root)
        {
            var result = new List<MonoBehaviour>();
            AddInjectables(root.transform, result);
            return result;
        }

        private static void AddInjectables(Transform transform, List<MonoBehaviour> result)
        {
            foreach (Transform child in transform)
            {
                AddInjectables(child, result);
            }
            result.AddRange(transform.gameObject.GetComponents<MonoBehaviour>());
        }

        private object Create(Type type, List<object> args, Action<object> register)
        {
            if (type.IsAbstract || type.IsInterface)
            {
                throw new ZenjectException($"Cannot instantiate {type}: it is abstract (bind it To a concrete class)");
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                throw new ZenjectException($"Cannot instantiate component {type} with new; use FromNewComponentOnNewGameObject or a prefab");
            }
            var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                ?? constructors.OrderBy(c => c.IsPublic ? 0 : 1).ThenBy(c => c.GetParameters().Length).FirstOrDefault();
            // Zenject detects a cycle of constructor dependencies and throws; this stub has no
            // such check, so a constructor that needs, directly or not, its own type keeps
            // constructing until the stack overflows.
            object instance = constructor == null
                ? Activator.CreateInstance(type)
                : constructor.Invoke(constructor.GetParameters().Select(p => ParameterValue(p, args, type)).ToArray());
            register?.Invoke(instance);
            InjectMembers(instance, args);
            return instance;
        }

        private void InjectMembers(object injectable, List<object> args)
        {
            if (injectable == null)
            {
                throw new ZenjectException("Cannot inject into null");
            }
            var type = injectable.GetType();
            foreach (var member in GetInjectMembers(type))
            {
                var attribute = member.GetCustomAttribute<InjectAttributeBase>();
                if (member is FieldInfo field)
                {
                    if (TryGetValue(field.FieldType, attribute.Id, attribute.IsOptional, args, type, out var value))
                    {
                        field.SetValue(injectable, value);
                    }
                }
                else if (member is PropertyInfo property)
                {
                    if (TryGetValue(property.PropertyType, attribute.Id, attribute.IsOptional, args, type, out var value))
                    {
                        property.SetValue(injectable, value);
                    }
                }
                else
                {
                    var method = (MethodInfo)member;
                    var values = method.GetParameters().Select(p => ParameterValue(p, args, type)).ToArray();
                    try
                    {
                        method.Invoke(injectable, values);
                    }
                    catch (TargetInvocationException e) when (e.InnerException != null)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
        }

        private object ParameterValue(ParameterInfo parameter, List<object> args, Type owner)
        {
            var attribute = parameter.GetCustomAttribute<InjectAttributeBase>();
            bool optional = (attribute != null && attribute.IsOptional) || parameter.HasDefaultValue;
            if (TryGetValue(parameter.ParameterType, attribute?.Id, optional, args, owner, out var value))
            {
                return value;
            }
            if (parameter.HasDefaultValue)
            {
                return parameter.DefaultValue;
            }
            return parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
        }

        /// <summary>An extra argument of the type is taken first (each is used once), then a binding.</summary>
        private bool TryGetValue(Type type, object id, bool optional, List<object> args, Type owner, out object value)
        {
            if (id == null && args != null)
            {
                int index = args.FindIndex(a => a != null && type.IsInstanceOfType(a));
                if (index >= 0)
                {
                    value = args[index];
                    args.RemoveAt(index);
                    return true;
                }
            }
            if (TryResolve(type, id, out value))
            {
                return true;
            }
            if (optional)
            {
                return false;
            }
            throw new ZenjectException($"Unable to resolve {type}{IdText(id)} while injecting into {owner}: no binding for it");
        }

        private static string IdText(object id)
        {
            return id == null ? "" : $" with id '{id}'";
        }

        /// <summary>Fields and properties, then methods; base classes first.</summary>
        private static List<MemberInfo> GetInjectMembers(Type type)
        {
            lock (_membersCache)
            {
                if (_membersCache.TryGetValue(type, out var cached))
                {
                    return cached;
                }
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                var members = new List<MemberInfo>();
                foreach (var t in chain)
                {
                    members.AddRange(t.GetFields(flags).Where(f => f.IsDefined(typeof(InjectAttributeBase))));
                    members.AddRange(t.GetProperties(flags).Where(p => p.IsDefined(typeof(InjectAttributeBase))));
                }
                foreach (var t in chain)
                {
                    members.AddRange(t.GetMethods(flags).Where(m => m.IsDefined(typeof(InjectAttributeBase))));
                }
                _membersCache[type] = members;
                return members;
            }
        }
    }
}
