// Stand-in for Easy Save 3 (Moodkie): keys and values in one JSON file, SaveFile.es3 under
// Application.persistentDataPath, read once and written whole on each Save, so values last across runs.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES3
{
    static JObject data;
    static string loadedPath;

    static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    /// <summary>Reads the save file now rather than on first use.</summary>
    public static void Init() => Data();

    public static bool KeyExists(string key) => Data().ContainsKey(key);

    public static void Save<T>(string key, T value)
    {
        Data()[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        string tmp = FilePath + ".tmp";
        File.WriteAllText(tmp, data.ToString(Formatting.Indented));
        File.Move(tmp, FilePath, true);
    }

    public static T Load<T>(string key)
    {
        if (!Data().TryGetValue(key, out JToken token))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + FilePath + "\"");
        return token.ToObject<T>();
    }

    public static T Load<T>(string key, T defaultValue) => KeyExists(key) ? Load<T>(key) : defaultValue;

    public static void DeleteFile()
    {
        if (File.Exists(FilePath)) File.Delete(FilePath);
        data = new JObject();
        loadedPath = FilePath;
    }

    // The keys of the save file, read when first needed or when the save folder has changed.
    static JObject Data()
    {
        if (data != null && loadedPath == FilePath) return data;
        loadedPath = FilePath;
        data = File.Exists(loadedPath)
            ? JsonConvert.DeserializeObject<JObject>(File.ReadAllText(loadedPath), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None })
            : null;
        return data ??= new JObject();
    }
}
