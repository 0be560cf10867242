// Fills what the scene and prefab files would hold: every empty serialized reference of a game
// component gets a blank child of the field's type (art gets a blank asset), prefab fields (pf…)
// get the registered prefab, and arrays get the lengths the scripts index.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Child, Fill and Make call one another: Fill asks Make for each empty field, Make builds
    /// component fields through Child, and Child fills the new component in turn, so blanks nest as
    /// deep as the game types reference one another.
    /// </summary>
    public static class Filler
    {
        /// <summary>Array lengths the scripts index, by "Type.field".</summary>
        private static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
        {
            { "SoundPool.linkSounds", Define.LINK_SOUND_MAX },
            { "StartPopup.stars", 3 },
            { "SuccessPopup.successStars", 3 },
            { "UIStageButton.stars", 3 },
        };

        /// <summary>Components the scripts fetch from a field's object (a label's Localize, a picture's DGPicture), by "Type.field".</summary>
        private static readonly Dictionary<string, Type> Extras = new Dictionary<string, Type>
        {
            { "MailElement.txtButton", typeof(I2.Loc.Localize) },
            { "SettingsPopup.txtFacebookLogin", typeof(I2.Loc.Localize) },
            { "SocialPopup.txtTitle", typeof(I2.Loc.Localize) },
            { "SocialFriend.imgPicture", typeof(DGPicture) },
        };

        /// <summary>Adds a component to a new child named after the field, and fills it.</summary>
        public static T Child<T>(GameObject parent, string name) where T : Component
        {
            // A typed wrapper; for Transform or RectTransform it returns the child's own
            // transform.
            return (T)Child(parent, name, typeof(T));
        }

        public static Component Child(GameObject parent, string name, Type type)
        {
            var child = new GameObject(name);
            // Passing false keeps the new child's local position, rotation and scale as created
            // instead of preserving its world placement.
            child.transform.SetParent(parent.transform, false);
            if (type == typeof(DGPicture))
            {
                // A DGPicture's object gets an Image before the DGPicture itself is added.
                child.AddComponent<Image>();
            }
            // A transform cannot be added as a component, so a field of type Transform or
            // RectTransform gets the new child's own transform.
            Component component = type == typeof(Transform) || type == typeof(RectTransform)
                ? child.transform : child.AddComponent(type);
            // Selectables such as Button get an Image next to them.
            if (component is Selectable)
            {
                child.AddComponent<Image>();
            }
            // A ScrollRect gets a Content child with grid, size fitter and layout element, so code
            // reading scroll.content finds it set.
            if (component is ScrollRect scroll)
            {
                scroll.content = new GameObject("Content").transform as RectTransform;
                scroll.content.SetParent(child.transform, false);
                scroll.content.gameObject.AddComponent<GridLayoutGroup>();
                scroll.content.gameObject.AddComponent<ContentSizeFitter>();
                scroll.content.gameObject.AddComponent<LayoutElement>();
            }
            Fill(component);
            return component;
        }

        /// <summary>Fills the empty serialized fields of a game component.</summary>
        public static void Fill(Component component)
        {
            Type type = component.GetType();
            // Engine components are left untouched; only game-assembly types are filled.
            if (type.Assembly != typeof(Define).Assembly)
            {
                return;
            }
            // Walks from the concrete type up through the game-assembly base classes; DeclaredOnly
            // makes each level list only its own fields, so inherited private fields are reached
            // and none is visited twice.
            for (Type t = type; t != null && t.Assembly == typeof(Define).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only public fields and fields marked SerializeField are filled; other
                    // private fields stay as they are.
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    object value = field.GetValue(component);
                    // Unity objects that are destroyed or missing compare equal to null and are
                    // refilled as well; boxed value types are never null and are never touched.
                    if (value is UnityEngine.Object existing ? existing == null : value == null)
                    {
                        // The key uses the concrete type's name even for an inherited field, so
                        // Lengths and Extras entries must name the concrete class.
                        object made = Make(component.gameObject, field.Name, field.FieldType, type.Name + "." + field.Name);
                        // When Make returns null the field is left empty.
                        if (made != null)
                        {
                            field.SetValue(component, made);
                        }
                        if (made is Component part && Extras.TryGetValue(type.Name + "." + field.Name, out Type extra))
                        {
                            part.gameObject.AddComponent(extra);
                        }
                    }
                }
            }
        }

        private static object Make(GameObject owner, string name, Type type, string key)
        {
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                // Arrays without a Lengths entry come out empty; "SuccessPopup.successStars" gets
                // three elements named "successStars 0" to "successStars 2". Elements are made
                // with a null key, so arrays nested inside them are empty.
                int length = Lengths.TryGetValue(key, out int n) ? n : 0;
                Array array = Array.CreateInstance(element, length);
                for (int i = 0; i < length; i++)
                {
                    array.SetValue(Make(owner, name + " " + i, element, null), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                // Lists start empty.
                return Activator.CreateInstance(type);
            }
            if (type == typeof(GameObject))
            {
                // Names starting with pf or PREFAB_ take the shared prefab from Prefabs.Get; any
                // other GameObject field gets a new empty child.
                if (name.StartsWith("pf") || name.StartsWith("PREFAB_"))
                {
                    return Prefabs.Get(name);
                }
                var child = new GameObject(name);
                child.transform.SetParent(owner.transform, false);
                return child;
            }
            if (type == typeof(Sprite) || type == typeof(Font) || type == typeof(Material))
            {
                // A blank asset named after the field, not attached to any object.
                var asset = (UnityEngine.Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            bool engine = type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
            // Popups and scene controllers are never made as blank children, so fields of those
            // types stay empty.
            bool game = type.Assembly == typeof(Define).Assembly && !typeof(DGPopup).IsAssignableFrom(type) && !Prefabs.IsSceneScript(type);
            // Abstract types and types outside the UnityEngine namespaces and the game assembly
            // also get null.
            if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && (engine || game))
            {
                return Child(owner, name, type);
            }
            return null;
        }
    }
}
