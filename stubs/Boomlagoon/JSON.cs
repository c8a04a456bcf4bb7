// Stand-in for Boomlagoon.JSON (JSONObject, JSONArray, JSONValue, JSONValueType): a thin wrapper over Newtonsoft.Json's JToken.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
	public enum JSONValueType { String, Number, Object, Array, Boolean, Null }

	public class JSONValue
	{
		readonly JToken mToken;
		internal JSONValue(JToken token) { mToken = token ?? JValue.CreateNull(); }

		public JSONValueType Type
		{
			get
			{
				switch (mToken.Type)
				{
					case JTokenType.String: return JSONValueType.String;
					case JTokenType.Integer:
					case JTokenType.Float: return JSONValueType.Number;
					case JTokenType.Object: return JSONValueType.Object;
					case JTokenType.Array: return JSONValueType.Array;
					case JTokenType.Boolean: return JSONValueType.Boolean;
					default: return JSONValueType.Null;
				}
			}
		}
		public string Str { get { return Type == JSONValueType.String ? (string)mToken : null; } }
		public double Number { get { return Type == JSONValueType.Number ? (double)mToken : 0.0; } }
		public bool Boolean { get { return Type == JSONValueType.Boolean && (bool)mToken; } }
		public JSONObject Obj { get { return Type == JSONValueType.Object ? new JSONObject((JObject)mToken) : null; } }
		public JSONArray Array { get { return Type == JSONValueType.Array ? new JSONArray((JArray)mToken) : null; } }
		public override string ToString() { return mToken.ToString(Formatting.None); }
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		readonly JArray mArray;
		internal JSONArray(JArray array) { mArray = array; }
		public int Length { get { return mArray.Count; } }
		public JSONValue this[int index] { get { return new JSONValue(mArray[index]); } }
		public IEnumerator<JSONValue> GetEnumerator() { return mArray.Select(t => new JSONValue(t)).GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public override string ToString() { return mArray.ToString(Formatting.None); }
	}

	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		readonly JObject mObject;
		internal JSONObject(JObject obj) { mObject = obj; }

		public static JSONObject Parse(string jsonString)
		{
			if (string.IsNullOrEmpty(jsonString)) return null;
			try
			{
				using (var reader = new JsonTextReader(new StringReader(jsonString)) { DateParseHandling = DateParseHandling.None })
				{
					var obj = JToken.ReadFrom(reader) as JObject;
					if (obj == null || reader.Read()) return null;
					return new JSONObject(obj);
				}
			}
			catch (JsonException) { return null; }
		}

		public bool ContainsKey(string key) { return mObject[key] != null; }
		public JSONValue this[string key] { get { var t = mObject[key]; return t == null ? null : new JSONValue(t); } }
		public JSONValue GetValue(string key) { return this[key]; }
		public string GetString(string key) { var v = this[key]; return v == null || v.Str == null ? string.Empty : v.Str; }
		public double GetNumber(string key) { var v = this[key]; return v == null ? 0.0 : v.Number; }
		public bool GetBoolean(string key) { var v = this[key]; return v != null && v.Boolean; }
		public JSONObject GetObject(string key) { var v = this[key]; return v == null ? null : v.Obj; }
		public JSONArray GetArray(string key) { var v = this[key]; return v == null ? null : v.Array; }

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
		{
			return mObject.Properties().Select(p => new KeyValuePair<string, JSONValue>(p.Name, new JSONValue(p.Value))).GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public override string ToString() { return mObject.ToString(Formatting.None); }
	}
}
