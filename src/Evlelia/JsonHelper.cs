/*
 * Wraps LitJson's JsonMapper; the static constructor runs before either method's first use and
 * registers conversions so floats are written as doubles, doubles read into float fields, and ints
 * into long fields.
 */
using LitJson;

namespace Evlelia {
	public class JsonHelper {
		static JsonHelper() {
			JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(System.Convert.ToDouble(obj)));
			JsonMapper.RegisterImporter<double, float>((input) => System.Convert.ToSingle(input));
			JsonMapper.RegisterImporter<int, long>((input) => System.Convert.ToInt64(input));
		}

		/// <summary>
		/// オブジェクトからJson形式の文字列を取得する
		/// </summary>
		public static string ObjectToJson(object obj) {
			return JsonMapper.ToJson(obj);
		}
		
		/// <summary>
		/// Json形式の文字列からオブジェクトを取得する
		/// </summary>
		public static T JsonToObject<T>(string json) {
			return JsonMapper.ToObject<T>(json);
		}
	}
}
