// Stand-in for the MiniJSON script bundled with the Prime31 plug-ins (Hashtable/ArrayList JSON); System.Text.Json does the work.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON
{
	/// <summary>
	/// Objects become Hashtable, arrays ArrayList, numbers double; null when the text is not JSON.
	/// </summary>
	public static object jsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return FromElement(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static string jsonEncode(object json)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				Write(writer, json);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private static object FromElement(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					table[property.Name] = FromElement(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(FromElement(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	private static void Write(Utf8JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is string || value is char)
		{
			writer.WriteStringValue(value.ToString());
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
				Write(writer, entry.Value);
			}
			writer.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			writer.WriteStartArray();
			foreach (object item in (IEnumerable)value)
			{
				Write(writer, item);
			}
			writer.WriteEndArray();
		}
		else if (value.GetType().IsPrimitive || value is decimal)
		{
			writer.WriteNumberValue(Convert.ToDouble(value));
		}
		else
		{
			writer.WriteStringValue(value.ToString());
		}
	}
}
