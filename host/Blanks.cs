/*
 * Fills serialized fields that a component still leaves empty with freshly made objects, so the
 * game's code finds something behind references the scene's builder did not set. Fill walks the
 * component's class chain and keeps only the fields Unity would serialize. For each of those that
 * is empty and of a type Makes accepts, it asks Blank for an object. Arrays are filled only for
 * names in sizes, with that many elements. Blank hangs each GameObject it makes under a holder of
 * its own beneath the component's transform.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Stands a blank object in for each serialized reference a component still lacks (the scene's art
/// and widgets), each under a holder of its own so that code reaching a widget's parent finds one.
/// </summary>
public static class Blanks
{
    // Array sizes the code indexes.
    static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
    {
        { "playerTakePhoto", 3 }, { "soundSettingPanel", 2 }, { "musicSettingPanel", 2 }, { "amountArrowBowStore", 5 },
        { "skinStickManEndWinGameModeCampain", 3 }, { "gift", 5 }, { "giftRewardedImg", 5 }, { "check", 5 },
        { "lockMission", 6 }, { "unLockMission", 6 }, { "notDay", 7 }, { "btnGetGiftMission", 6 },
        { "contentMission", 6 }, { "contentGoldMission", 6 }
    };

    // Runtime state that starts empty.
    static readonly HashSet<string> runtime = new HashSet<string> { "curOutfitSelectedOutfitPanel" };

    public static void Fill(Component c)
    {
        // The walk stops below MonoBehaviour, so only fields the game's own classes declare are
        // visited. DeclaredOnly keeps a base class's fields from being seen twice, once on the
        // subclass and again on the base.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(HideInInspector), false) || runtime.Contains(f.Name))
                {
                    continue;
                }
                object value = f.GetValue(c);
                if (f.FieldType.IsArray)
                {
                    Type element = f.FieldType.GetElementType();
                    // An array field is filled only while it is null or empty. An array the scene
                    // sets beforehand, like UIManager's five gift images, is left as it is even
                    // though its name is in sizes.
                    if (sizes.TryGetValue(f.Name, out int n) && (value == null || ((Array)value).Length == 0) && Makes(element))
                    {
                        Array array = Array.CreateInstance(element, n);
                        for (int i = 0; i < n; i++)
                        {
                            // Element names get the index appended, so lockMission yields
                            // lockMission0 to lockMission5, each under its own holder.
                            array.SetValue(Blank(element, f.Name + i, c.transform), i);
                        }
                        f.SetValue(c, array);
                    }
                }
                else if ((value == null || (value is UnityEngine.Object o && o == null)) && Makes(f.FieldType))
                {
                    // Unity's overloaded == makes a destroyed object compare equal to null, so
                    // such a reference is replaced as well as a plain null.
                    f.SetValue(c, Blank(f.FieldType, f.Name, c.transform));
                }
            }
        }
    }

    static bool Makes(Type type)
    {
        // Abstract component types are refused, as no instance of them can be added.
        return type == typeof(GameObject) || type == typeof(AudioClip) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract);
    }

    public static object Blank(Type type, string name, Transform parent)
    {
        // An AudioClip is returned bare, with no holder or GameObject.
        if (type == typeof(AudioClip))
        {
            return new AudioClip { name = name };
        }
        GameObject holder = new GameObject(name + " holder");
        holder.transform.SetParent(parent, false);
        GameObject go = new GameObject(name);
        go.transform.SetParent(holder.transform, false);
        if (type == typeof(GameObject))
        {
            return go;
        }
        // Every GameObject already carries a Transform, so that one is returned instead of adding
        // a second.
        if (type == typeof(Transform))
        {
            return go.transform;
        }
        return go.AddComponent(type);
    }

    public static T Blank<T>(string name, Transform parent)
    {
        return (T)Blank(typeof(T), name, parent);
    }
}
