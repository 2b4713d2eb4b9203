// Stand-in for the MiniJSON library the game uses (Hashtable/ArrayList flavour), handing on to
// System.Text.Json: objects decode to Hashtable, arrays to ArrayList, numbers to boxed long or double.
// Text that is not JSON decodes to null.
using System.Collections;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON
{
    public static object jsonDecode(string json)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json ?? string.Empty))
            {
                return toObject(doc.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object toObject(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    table[property.Name] = toObject(property.Value);
                }
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(toObject(item));
                }
                return list;
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                long number;
                // Whole numbers decode to a boxed long here, while the Hashtable/ArrayList
                // MiniJSON decodes every number as a double, so a direct (double) cast of a
                // decoded whole number throws on this stub.
                return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    public static string jsonEncode(object json)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                write(writer, json);
            }
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    static void write(Utf8JsonWriter writer, object value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
        }
        else if (value is string)
        {
            writer.WriteStringValue((string)value);
        }
        else if (value is bool)
        {
            writer.WriteBooleanValue((bool)value);
        }
        else if (value is IDictionary)
        {
            writer.WriteStartObject();
            foreach (DictionaryEntry entry in (IDictionary)value)
            {
                writer.WritePropertyName(entry.Key.ToString());
                write(writer, entry.Value);
            }
            writer.WriteEndObject();
        }
        else if (value is IEnumerable)
        {
            writer.WriteStartArray();
            foreach (object item in (IEnumerable)value)
            {
                write(writer, item);
            }
            writer.WriteEndArray();
        }
        else if (value is float || value is double || value is decimal)
        {
            writer.WriteNumberValue(System.Convert.ToDouble(value));
        }
        else if (value.GetType().IsPrimitive)
        {
            writer.WriteNumberValue(System.Convert.ToInt64(value));
        }
        else
        {
            writer.WriteStringValue(value.ToString());
        }
    }
}
