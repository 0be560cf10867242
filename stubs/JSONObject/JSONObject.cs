// Stand-in for the JSONObject library (global namespace): a JSON tree the scripts build and read.
// Parsing is handed to System.Text.Json; bad text gives a NULL object instead of an exception.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL
    }

    private static readonly JsonSerializerOptions StringOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;
    public bool b;

    public JSONObject()
    {
    }

    public JSONObject(Type t)
    {
        type = t;
    }

    public JSONObject(string text) : this(text, -2, false, false)
    {
    }

    /// <summary>
    /// maxDepth, storeExcessLevels and strict are ignored, so the whole text is always parsed,
    /// whereas the library stops at maxDepth levels.
    /// </summary>
    public JSONObject(string text, int maxDepth, bool storeExcessLevels, bool strict)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(text))
            {
                Fill(doc.RootElement);
            }
        }
        catch (JsonException)
        {
        }
    }

    private void Fill(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    keys.Add(p.Name);
                    list.Add(Child(p.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                list.AddRange(e.EnumerateArray().Select(Child));
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                n = (float)e.GetDouble();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = e.GetBoolean();
                break;
        }
    }

    private static JSONObject Child(JsonElement e)
    {
        JSONObject child = new JSONObject();
        child.Fill(e);
        return child;
    }

    public bool IsString { get { return type == Type.STRING; } }
    public bool IsNumber { get { return type == Type.NUMBER; } }
    public bool IsArray { get { return type == Type.ARRAY; } }
    public int Count { get { return list.Count; } }

    private void AddField(string name, JSONObject value)
    {
        keys.Add(name);
        list.Add(value);
    }

    /// <summary>A null string adds a null value.</summary>
    public void AddField(string name, string value)
    {
        AddField(name, new JSONObject(value == null ? Type.NULL : Type.STRING) { str = value });
    }

    public void AddField(string name, float value)
    {
        AddField(name, new JSONObject(Type.NUMBER) { n = value });
    }

    public void AddField(string name, bool value)
    {
        AddField(name, new JSONObject(Type.BOOL) { b = value });
    }

    public bool HasField(string name)
    {
        return keys.Contains(name);
    }

    public JSONObject GetField(string name)
    {
        int index = keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    public JSONObject this[string name]
    {
        get { return GetField(name); }
    }

    public JSONObject this[int index]
    {
        get { return list[index]; }
    }

    /// <summary>
    /// The pretty argument is ignored, so the output is always compact, whereas the library's
    /// Print(true) adds line breaks and indentation.
    /// </summary>
    public string Print(bool pretty = false)
    {
        switch (type)
        {
            case Type.STRING:
                return JsonSerializer.Serialize(str, StringOptions);
            case Type.NUMBER:
                return n.ToString("R", CultureInfo.InvariantCulture);
            case Type.BOOL:
                return b ? "true" : "false";
            case Type.OBJECT:
                return "{" + string.Join(",", keys.Select((key, k) => JsonSerializer.Serialize(key, StringOptions) + ":" + list[k].Print())) + "}";
            case Type.ARRAY:
                return "[" + string.Join(",", list.Select(item => item.Print())) + "]";
            default:
                return "null";
        }
    }
}
