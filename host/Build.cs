// Helpers for the scene builders: objects, components, and the placeholders that stand in for art
// the code only shows or plays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>A new object holding one component of type T.</summary>
        public static T Comp<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            GameObject go = Obj(name, parent, active);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>A text object whose text is shown by look.</summary>
        public static TMP_Text Text(string name, Transform parent, string text)
        {
            var t = Comp<TextMeshProUGUI>(name, parent);
            t.text = text;
            return t;
        }

        /// <summary>
        /// Fills the component's null engine-typed fields (and null arrays of them) with placeholders
        /// named after the field: assets are blank, and scene objects are children of the
        /// component's object. Fields of the game's own types are left to the builder.
        /// Arrays get the length given for their name, else <paramref name="arrayLength"/>.
        /// </summary>
        public static T Fill<T>(T component, int arrayLength = 0, params (string field, int length)[] lengths) where T : Component
        {
            var sizes = lengths.ToDictionary(l => l.field, l => l.length);
            foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.GetValue(component) != null) continue;
                Type type = f.FieldType;
                if (type.IsArray && IsEngine(type.GetElementType()))
                {
                    int n = sizes.TryGetValue(f.Name, out int size) ? size : arrayLength;
                    Array array = Array.CreateInstance(type.GetElementType(), n);
                    for (int i = 0; i < n; i++) array.SetValue(Placeholder(type.GetElementType(), f.Name + i, component.transform), i);
                    f.SetValue(component, array);
                }
                else if (IsEngine(type)) f.SetValue(component, Placeholder(type, f.Name, component.transform));
            }
            return component;
        }

        private static bool IsEngine(Type t) => typeof(UnityEngine.Object).IsAssignableFrom(t) && t.Assembly == typeof(UnityEngine.Object).Assembly;

        private static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
        {
            [typeof(TMP_Text)] = typeof(TextMeshProUGUI), [typeof(Collider)] = typeof(BoxCollider), [typeof(Texture)] = typeof(Texture2D),
        };

        public static UnityEngine.Object Placeholder(Type type, string name, Transform parent)
        {
            if (concrete.TryGetValue(type, out Type c)) type = c;
            if (type == typeof(GameObject)) return Obj(name, parent);
            if (type == typeof(Transform)) return Obj(name, parent).transform;
            if (type == typeof(AudioSource)) { var source = Obj(name, parent).AddComponent<AudioSource>(); source.playOnAwake = false; return source; }
            if (typeof(Component).IsAssignableFrom(type)) return Obj(name, parent).AddComponent(type);
            if (type == typeof(AudioClip)) return AudioClip.Create(name, (int)(AudioClip.PlaceholderLength * 44100), 1, 44100, false);
            if (type == typeof(Texture2D)) return new Texture2D(64, 64) { name = name };
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(64, 64) { name = name }, new Rect(0, 0, 64, 64), Vector2.zero);
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }
}
