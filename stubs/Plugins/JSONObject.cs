// Stand-in for the Boomlagoon JSON plugin (Boomlagoon.JSON.JSONObject), handing on to System.Text.Json.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		private static readonly JsonSerializerOptions opcoes = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		private readonly JsonObject obj;

		public JSONObject() : this(new JsonObject()) { }

		private JSONObject(JsonObject obj)
		{
			this.obj = obj;
		}

		/// <summary>Null when the text is not a valid JSON object.</summary>
		public static JSONObject Parse(string texto)
		{
			try
			{
				return JsonNode.Parse(texto) is JsonObject o ? new JSONObject(o) : null;
			}
			catch (JsonException)
			{
				return null;
			}
		}

		public JSONObject GetObject(string chave)
		{
			return obj[chave] is JsonObject o ? new JSONObject(o) : null;
		}

		/// <summary>Empty when the key is missing, as the plugin answers.</summary>
		public string GetString(string chave)
		{
			return obj[chave] is JsonValue v && v.TryGetValue(out string s) ? s : string.Empty;
		}

		public bool GetBoolean(string chave)
		{
			return obj[chave] is JsonValue v && v.TryGetValue(out bool b) && b;
		}

		/// <summary>NaN when the key is missing or not a number.</summary>
		public double GetNumber(string chave)
		{
			return obj[chave] is JsonValue v && v.TryGetValue(out double d) ? d : double.NaN;
		}

		public void Add(string chave, string valor) { obj[chave] = valor; }

		public void Add(string chave, bool valor) { obj[chave] = valor; }

		public void Add(string chave, JSONObject valor) { obj[chave] = valor.obj; }

		public override string ToString()
		{
			return obj.ToJsonString(opcoes);
		}
	}
}
