// Stands in for the MiniJSON codec: hands the work on to System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJSON
{
	// Objects and dictionaries become JSON objects (keys by ToString()), lists arrays; a DateTime is written as a round-trip ISO string.
	public static string JsonEncode(object json)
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

	// Objects come back as Hashtable, arrays as ArrayList, numbers as double, round-trip ISO dates as DateTime; bad input gives null.
	public static object JsonDecode(string json)
	{
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return Read(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static void Write(Utf8JsonWriter writer, object value)
	{
		switch (value)
		{
			case null: writer.WriteNullValue(); break;
			case string s: writer.WriteStringValue(s); break;
			case bool b: writer.WriteBooleanValue(b); break;
			case DateTime d: writer.WriteStringValue(d.ToString("o", CultureInfo.InvariantCulture)); break;
			case Enum e: writer.WriteStringValue(e.ToString()); break;
			case char c: writer.WriteStringValue(c.ToString()); break;
			case float f: writer.WriteNumberValue(f); break;
			case double d: writer.WriteNumberValue(d); break;
			case decimal m: writer.WriteNumberValue(m); break;
			case ulong u: writer.WriteNumberValue(u); break;
			case sbyte or byte or short or ushort or int or uint or long: writer.WriteNumberValue(Convert.ToInt64(value)); break;
			case IDictionary dictionary:
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in dictionary)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
				break;
			case IEnumerable list:
				writer.WriteStartArray();
				foreach (object item in list) Write(writer, item);
				writer.WriteEndArray();
				break;
			default: writer.WriteStringValue(value.ToString()); break;
		}
	}

	static object Read(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject()) table[property.Name] = Read(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray()) list.Add(Read(item));
				return list;
			case JsonValueKind.String:
				string s = element.GetString();
				DateTime date;
				// MiniJSON keeps every JSON string a string, but this stub returns a DateTime for
				// any string in round-trip ISO form. A date written by JsonEncode therefore reads
				// back as a DateTime, not as its text.
				return DateTime.TryParseExact(s, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date) ? (object)date : s;
			case JsonValueKind.Number: return element.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
