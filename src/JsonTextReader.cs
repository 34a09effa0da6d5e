using System.IO;

namespace WelreNia
{
	/// <summary>
	/// Token kinds of the streaming reader; the order matches Json.NET's, which reads the text.
	/// </summary>
	public enum JsonToken
	{
		None, StartObject, StartArray, StartConstructor, PropertyName, Comment, Raw,
		Integer, Float, String, Boolean, Null, Undefined, EndObject, EndArray, EndConstructor, Date, Bytes
	}

	/// <summary>
	/// Json.NET's reader, giving integer values as int and float values as float, as the
	/// deserializers cast them. Dates stay strings.
	/// </summary>
	public class JsonTextReader : Newtonsoft.Json.JsonTextReader
	{
		public JsonTextReader(TextReader reader) : base(reader)
		{
			DateParseHandling = Newtonsoft.Json.DateParseHandling.None;
		}

		public new JsonToken TokenType
		{
			get { return (JsonToken)base.TokenType; }
		}

		public override object Value
		{
			get
			{
				object value = base.Value;
				if (value is long)
				{
					return (int)(long)value;
				}
				if (value is double)
				{
					return (float)(double)value;
				}
				return value;
			}
		}
	}
}
