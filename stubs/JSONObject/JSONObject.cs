// Stand-in for the JSONObject library (global namespace): a JSON tree the scripts build and read.
// Parsing is handed to System.Text.Json; bad text gives a NULL object instead of an exception.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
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
        BOOL,
        BAKED
    }

    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;
    public long i;
    public bool useInt;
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
            type = Type.NULL;
            list.Clear();
            keys.Clear();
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
                    JSONObject child = new JSONObject();
                    child.Fill(p.Value);
                    keys.Add(p.Name);
                    list.Add(child);
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    JSONObject child = new JSONObject();
                    child.Fill(item);
                    list.Add(child);
                }
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                if (e.TryGetInt64(out long whole))
                {
                    useInt = true;
                    i = whole;
                    n = whole;
                }
                else
                {
                    n = (float)e.GetDouble();
                    i = (long)n;
                }
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = e.ValueKind == JsonValueKind.True;
                break;
            default:
                type = Type.NULL;
                break;
        }
    }

    public bool IsNull { get { return type == Type.NULL; } }
    public bool IsString { get { return type == Type.STRING; } }
    public bool IsNumber { get { return type == Type.NUMBER; } }
    public bool IsObject { get { return type == Type.OBJECT; } }
    public bool IsArray { get { return type == Type.ARRAY; } }
    public bool IsBool { get { return type == Type.BOOL; } }
    public int Count { get { return list.Count; } }

    public void Add(JSONObject value)
    {
        if (type != Type.OBJECT)
        {
            type = Type.ARRAY;
        }
        list.Add(value ?? new JSONObject());
    }

    public void AddField(string name, JSONObject value)
    {
        if (type != Type.OBJECT)
        {
            type = Type.OBJECT;
            list.Clear();
            keys.Clear();
        }
        keys.Add(name);
        list.Add(value ?? new JSONObject());
    }

    public void AddField(string name, string value)
    {
        AddField(name, value == null ? new JSONObject() : new JSONObject(Type.STRING) { str = value });
    }

    public void AddField(string name, long value)
    {
        AddField(name, new JSONObject(Type.NUMBER) { n = value, i = value, useInt = true });
    }

    public void AddField(string name, int value)
    {
        AddField(name, (long)value);
    }

    public void AddField(string name, float value)
    {
        AddField(name, new JSONObject(Type.NUMBER) { n = value, i = (long)value });
    }

    public void AddField(string name, bool value)
    {
        AddField(name, new JSONObject(Type.BOOL) { b = value });
    }

    public bool HasField(string name)
    {
        return type == Type.OBJECT && keys.Contains(name);
    }

    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT)
        {
            return null;
        }
        int index = keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    public JSONObject this[string name]
    {
        get { return GetField(name); }
    }

    public JSONObject this[int index]
    {
        get { return index >= 0 && index < list.Count ? list[index] : null; }
    }

    public string Print(bool pretty = false)
    {
        StringBuilder sb = new StringBuilder();
        Write(sb, pretty, 0);
        return sb.ToString();
    }

    public override string ToString()
    {
        return Print();
    }

    private void Write(StringBuilder sb, bool pretty, int depth)
    {
        switch (type)
        {
            case Type.STRING:
                WriteString(sb, str ?? string.Empty);
                break;
            case Type.BAKED:
                sb.Append(str);
                break;
            case Type.NUMBER:
                if (useInt)
                {
                    sb.Append(i.ToString(CultureInfo.InvariantCulture));
                }
                else if (float.IsNaN(n) || float.IsInfinity(n))
                {
                    sb.Append("null");
                }
                else
                {
                    sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
                }
                break;
            case Type.BOOL:
                sb.Append(b ? "true" : "false");
                break;
            case Type.OBJECT:
            case Type.ARRAY:
                bool isObject = type == Type.OBJECT;
                sb.Append(isObject ? '{' : '[');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0)
                    {
                        sb.Append(',');
                    }
                    if (pretty)
                    {
                        sb.Append('\n').Append(' ', (depth + 1) * 2);
                    }
                    if (isObject)
                    {
                        WriteString(sb, keys[k]);
                        sb.Append(pretty ? ": " : ":");
                    }
                    list[k].Write(sb, pretty, depth + 1);
                }
                if (pretty && list.Count > 0)
                {
                    sb.Append('\n').Append(' ', depth * 2);
                }
                sb.Append(isObject ? '}' : ']');
                break;
            default:
                sb.Append("null");
                break;
        }
    }

    private static void WriteString(StringBuilder sb, string text)
    {
        sb.Append('"');
        foreach (char c in text)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ')
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }
        sb.Append('"');
    }
}
