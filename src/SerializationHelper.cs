using Newtonsoft.Json;

namespace elvitro
{
    public static class SerializationHelper
    {
        public static string GetSerialization(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// Empty text gives default(T), since keys that are not stored yet read as empty.
        /// </summary>
        public static T ScriptDeserialize<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default;
            }
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
