// Stand-in for the Alampy.ManagedMmkv package (a managed wrapper of the MMKV key-value store),
// which no registry here serves. It keeps only the members elvitro calls, and stores every value
// in a JSON file at the given path, rewritten on each set, so a new Mmkv on the same file reads
// the values back.
using System.IO;
using System.Text.Json.Nodes;

namespace Alampy.ManagedMmkv
{
    public class Mmkv
    {
        private readonly string path;
        private readonly JsonObject values;

        public Mmkv(string path)
        {
            this.path = path;
            values = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
        }

        public bool TryGetInt32(string key, out int value) => TryGet(key, out value);

        public bool TryGetString(string key, out string value) => TryGet(key, out value);

        public bool GetBooleanOrDefault(string key, bool defaultValue = false) => TryGet(key, out bool value) ? value : defaultValue;

        public bool TrySet(string key, int value) => Set(key, JsonValue.Create(value));

        public bool TrySet(string key, string value) => Set(key, JsonValue.Create(value));

        public bool TrySet(string key, bool value) => Set(key, JsonValue.Create(value));

        private bool TryGet<T>(string key, out T value)
        {
            value = default;
            lock (values)
            {
                return values[key] is JsonValue stored && stored.TryGetValue(out value);
            }
        }

        private bool Set(string key, JsonNode node)
        {
            lock (values)
            {
                values[key] = node;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.WriteAllText(path, values.ToJsonString());
                return true;
            }
        }
    }
}
