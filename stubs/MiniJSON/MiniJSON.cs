// Stands in for MiniJSON, the Hashtable/ArrayList JSON helper the game calls as a global class.
// A plain stand-in: System.Text.Json does the reading and writing. Objects decode to Hashtable,
// arrays to ArrayList, numbers to double, then strings, bools and null.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON
{
	/// <summary>
	/// Returns null when the text is not valid JSON.
	/// </summary>
	public static object jsonDecode(string json)
	{
		if (json == null)
			return null;
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return Decode(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	/// <summary>
	/// Writes IDictionary (Hashtable, Dictionary) as objects, IList (ArrayList, List, arrays) as
	/// arrays, and strings, finite numbers, bools and null; returns null for any other value.
	/// </summary>
	public static string jsonEncode(object json)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				if (!Encode(writer, json))
					return null;
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private static object Decode(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = Decode(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(Decode(item));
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

	private static bool Encode(Utf8JsonWriter writer, object value)
	{
		switch (value)
		{
			case null:
				writer.WriteNullValue();
				return true;
			case string text:
				writer.WriteStringValue(text);
				return true;
			case char character:
				writer.WriteStringValue(character.ToString());
				return true;
			case bool flag:
				writer.WriteBooleanValue(flag);
				return true;
			case IDictionary dictionary:
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in dictionary)
				{
					writer.WritePropertyName(entry.Key.ToString());
					if (!Encode(writer, entry.Value))
						return false;
				}
				writer.WriteEndObject();
				return true;
			case IList list:
				writer.WriteStartArray();
				foreach (object item in list)
				{
					if (!Encode(writer, item))
						return false;
				}
				writer.WriteEndArray();
				return true;
			case double number when double.IsFinite(number):
				writer.WriteNumberValue(number);
				return true;
			case float number when float.IsFinite(number):
				writer.WriteNumberValue(number);
				return true;
			case decimal number:
				writer.WriteNumberValue(number);
				return true;
			case ulong number:
				writer.WriteNumberValue(number);
				return true;
			case sbyte or byte or short or ushort or int or uint or long:
				writer.WriteNumberValue(Convert.ToInt64(value));
				return true;
			default:
				return false;
		}
	}
}
