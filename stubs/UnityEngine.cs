// Stand-in for the Unity engine, not the engine: only the members that the scripts, the example
// and the tests call, so that the scripts build and run under .NET.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.scene.objects.Remove(gameObject);
                foreach (var component in gameObject.components)
                {
                    component.destroyed = true;
                }
            }
            else if (obj is MonoBehaviour component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? ((MonoBehaviour)target).gameObject;
            gameObject.scene.objects.Remove(gameObject);
            gameObject.scene = SceneManager.dontDestroyOnLoadScene;
            gameObject.scene.objects.Add(gameObject);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return SceneManager.GetActiveScene().objects
                .Concat(SceneManager.dontDestroyOnLoadScene.objects)
                .SelectMany(gameObject => gameObject.components.Prepend<Object>(gameObject))
                .OfType<T>()
                .ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = a is null || a.destroyed;
            bool bIsNull = b is null || b.destroyed;
            return aIsNull || bIsNull ? aIsNull && bIsNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object obj && this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// An object in a scene that holds components; a new one joins the active scene.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public GameObject()
        {
            scene = SceneManager.GetActiveScene();
            scene.objects.Add(this);
        }

        public Scene scene { get; internal set; }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Call(component, "Awake");
            return component;
        }

        public void SendMessage(string methodName)
        {
            foreach (var component in components.ToList())
            {
                Call(component, methodName);
            }
        }

        private static void Call(MonoBehaviour component, string methodName)
        {
            component.GetType()
                .GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(component, null);
        }
    }

    /// <summary>
    /// Base of the scripts; the engine calls their Awake and Start by name.
    /// </summary>
    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    /// <summary>
    /// Float helpers.
    /// </summary>
    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return a < b ? a : b;
        }
    }

    /// <summary>
    /// Writes log messages to the console.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A loaded scene and the root objects in it.
    /// </summary>
    public class Scene
    {
        internal readonly List<GameObject> objects = new List<GameObject>();

        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public GameObject[] GetRootGameObjects()
        {
            return objects.ToArray();
        }
    }

    /// <summary>
    /// Holds the active scene and the scene of the objects that survive loads.
    /// </summary>
    public static class SceneManager
    {
        internal static readonly Scene dontDestroyOnLoadScene = new Scene("DontDestroyOnLoad");
        private static Scene activeScene = new Scene("");

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        // Scenes are not written: the new scene starts empty, and whoever plays the engine's part
        // creates its objects.
        public static void LoadScene(string sceneName)
        {
            foreach (var gameObject in activeScene.objects.ToList())
            {
                Object.Destroy(gameObject);
            }
            activeScene = new Scene(sceneName);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// An event with one argument whose listeners run in the order they were added.
    /// </summary>
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToList())
            {
                listener(arg0);
            }
        }
    }
}
