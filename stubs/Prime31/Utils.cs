// Stand-in for Prime31's Utils helper: logObject dumps an object (its public fields, as JSON) to the log.
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions { IncludeFields = true };

		public static void logObject(object obj)
		{
			Debug.Log(obj == null ? "null" : JsonSerializer.Serialize(obj, obj.GetType(), _jsonOptions));
		}
	}
}
