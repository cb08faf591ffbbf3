// Stand-in for the host program, the Unity player: it keeps the scene, fills a placed component's
// serialized fields with new objects as a scene file would, and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();

        /// <summary>A fresh start: the old scene's objects are destroyed, and the saved values are cleared.</summary>
        public static void NewScene()
        {
            foreach (var component in objects.SelectMany(o => o.components).Cast<Object>().Concat(objects))
            {
                component.destroyed = true;
            }
            objects.Clear();
            PlayerPrefs.values.Clear();
        }

        /// <summary>Places a new object holding T; each list field gets listCount entries.</summary>
        public static T Place<T>(int listCount = 4) where T : Component
        {
            return (T)Place(typeof(T), typeof(T).Name, listCount);
        }

        /// <summary>Runs frames of 1/30 s: Start once, then Update, on each behaviour of an active object.</summary>
        public static void Frames(int count)
        {
            Time.deltaTime = 1f / 30;
            for (int i = 0; i < count; i++)
            {
                foreach (var behaviour in Active().OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    Call(behaviour, "Update");
                }
            }
        }

        internal static IEnumerable<Component> Active()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components);
        }

        static void Call(MonoBehaviour behaviour, string method)
        {
            var info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(behaviour, null);
        }

        static Object Place(Type type, string name, int listCount)
        {
            if (type == typeof(Sprite))
            {
                return new Sprite { name = name };
            }
            var gameObject = new GameObject(name);
            if (type == typeof(GameObject))
            {
                return gameObject;
            }
            var component = typeof(Transform).IsAssignableFrom(type) ? gameObject.transform : gameObject.AddComponent(type);
            // Only the game's own fields are filled, not the engine's.
            for (var t = type; t.Assembly != typeof(Host).Assembly; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField))) || field.IsDefined(typeof(HideInInspector)))
                    {
                        continue;
                    }
                    if (typeof(Object).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(component, Place(field.FieldType, field.Name, listCount));
                    }
                    else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                        && typeof(Object).IsAssignableFrom(field.FieldType.GetGenericArguments()[0]))
                    {
                        var list = (IList)Activator.CreateInstance(field.FieldType);
                        for (int i = 0; i < listCount; i++)
                        {
                            list.Add(Place(field.FieldType.GetGenericArguments()[0], field.Name + i, listCount));
                        }
                        field.SetValue(component, list);
                    }
                }
            }
            return component;
        }
    }
}
