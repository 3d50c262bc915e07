/*
 * Reads the JSON files in the data folder beside the program and turns them into game objects, or
 * sets fields on existing ones. Text supplies the raw file. Read splits a top-level array into its
 * elements, while Load, As and Apply deserialize using the shared options.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// Reads data/ (what Unity keeps in assets and prefabs) into the game's objects.
/// </summary>
public static class Data
{
    /// <summary>
    /// IncludeFields is set because the game's types keep their data in public fields, and enums
    /// are read by name rather than by number.
    /// </summary>
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

    static string Text(string file)
    {
        return File.ReadAllText(Path.Combine(GameHost.Folder, "data", file));
    }

    public static JsonElement[] Read(string file)
    {
        // The file's root must be a JSON array; anything else makes EnumerateArray throw.
        return JsonDocument.Parse(Text(file)).RootElement.EnumerateArray().ToArray();
    }

    public static T Load<T>(string file)
    {
        return JsonSerializer.Deserialize<T>(Text(file), options);
    }

    public static T As<T>(JsonElement element)
    {
        return element.Deserialize<T>(options);
    }

    /// <summary>Sets the target's public fields that the JSON object names; a colour is [r, g, b, a].</summary>
    public static void Apply(object target, JsonElement obj)
    {
        foreach (JsonProperty p in obj.EnumerateObject())
        {
            // Property names without a matching public field are skipped, and the match is
            // case-sensitive.
            FieldInfo f = target.GetType().GetField(p.Name);
            if (f == null)
            {
                continue;
            }
            if (f.FieldType == typeof(Color))
            {
                float[] c = As<float[]>(p.Value);
                f.SetValue(target, new Color(c[0], c[1], c[2], c[3]));
            }
            else
            {
                f.SetValue(target, p.Value.Deserialize(f.FieldType, options));
            }
        }
    }

    public static ScriptableObjectLanguage Languages()
    {
        var data = new ScriptableObjectLanguage();
        // Produces one LanguageData per array element, in file order.
        data.listLanguages = Read("language.json").Select(e => new LanguageData { contentLanguages = As<ContentLanguage>(e) }).ToList();
        return data;
    }
}
