// Stands in for LitJson's JsonMapper and JsonWriter: the work is handed on to Newtonsoft.Json, with LitJson's registered exporters and importers applied.
using System;
using System.Collections.Generic;
using NJ = Newtonsoft.Json;

namespace LitJson
{
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

	public class JsonWriter
	{
		readonly NJ.JsonWriter f_writer;
		internal JsonWriter(NJ.JsonWriter writer) { f_writer = writer; }
		/// <summary>
		/// Only a double can be written here; LitJson's JsonWriter also writes strings, integers,
		/// booleans, objects and arrays.
		/// </summary>
		public void Write(double number) { f_writer.WriteValue(number); }
	}

	public class JsonMapper
	{
		static readonly Dictionary<Type, Action<object, JsonWriter>> s_exporters = new Dictionary<Type, Action<object, JsonWriter>>();
		static readonly Dictionary<(Type, Type), Func<object, object>> s_importers = new Dictionary<(Type, Type), Func<object, object>>();
		static readonly NJ.JsonSerializerSettings s_settings = new NJ.JsonSerializerSettings { Converters = { new Exporters(), new Importers() } };

		public static void RegisterExporter<T>(ExporterFunc<T> exporter) { s_exporters[typeof(T)] = (o, w) => exporter((T)o, w); }
		public static void RegisterImporter<TJson, TValue>(ImporterFunc<TJson, TValue> importer) { s_importers[(typeof(TJson), typeof(TValue))] = o => importer((TJson)o); }
		public static string ToJson(object obj) { return NJ.JsonConvert.SerializeObject(obj, s_settings); }
		public static T ToObject<T>(string json) { return NJ.JsonConvert.DeserializeObject<T>(json, s_settings); }

		class Exporters : NJ.JsonConverter
		{
			public override bool CanRead { get { return false; } }
			public override bool CanConvert(Type t) { return s_exporters.ContainsKey(Nullable.GetUnderlyingType(t) ?? t); }
			public override void WriteJson(NJ.JsonWriter writer, object value, NJ.JsonSerializer serializer) { s_exporters[value.GetType()](value, new JsonWriter(writer)); }
			public override object ReadJson(NJ.JsonReader reader, Type t, object existing, NJ.JsonSerializer serializer) { throw new NotSupportedException(); }
		}

		// a JSON value is read as LitJson reads it (int, long, double, string, bool), then passed to the importer registered for it and the target type
		class Importers : NJ.JsonConverter
		{
			public override bool CanWrite { get { return false; } }
			public override bool CanConvert(Type t)
			{
				t = Nullable.GetUnderlyingType(t) ?? t;
				foreach ((Type, Type) k in s_importers.Keys) if (k.Item2 == t) return true;
				return false;
			}
			public override object ReadJson(NJ.JsonReader reader, Type t, object existing, NJ.JsonSerializer serializer)
			{
				object v = reader.Value;
				if (v == null) return null;
				if (reader.TokenType == NJ.JsonToken.Integer)
				{
					long l = Convert.ToInt64(v);
					v = (l >= int.MinValue && l <= int.MaxValue) ? (object)(int)l : l;
				}
				t = Nullable.GetUnderlyingType(t) ?? t;
				Func<object, object> importer;
				if (s_importers.TryGetValue((v.GetType(), t), out importer)) return importer(v);
				return t.IsInstanceOfType(v) ? v : Convert.ChangeType(v, t);
			}
			public override void WriteJson(NJ.JsonWriter writer, object value, NJ.JsonSerializer serializer) { throw new NotSupportedException(); }
		}
	}
}
