// Stand-in for the Alampy.ManagedMmkv package (a managed wrapper of the MMKV key-value store),
// which no registry here serves. It keeps only the members elvitro calls, and stores every value
// in a JSON file at the given path, rewritten on each set, so a new Mmkv on the same file reads
// the values back.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Alampy.ManagedMmkv
{
    public class Mmkv
    {
        private readonly string path;
        private readonly Dictionary<string, JsonNode> values = new Dictionary<string, JsonNode>();
        private readonly object sync = new object();

        public Mmkv(string path)
        {
            this.path = path;
            if (File.Exists(path) && JsonNode.Parse(File.ReadAllText(path)) is JsonObject stored)
            {
                foreach (var pair in stored)
                {
                    values[pair.Key] = pair.Value?.DeepClone();
                }
            }
        }

        public bool TryGetInt32(string key, out int value)
        {
            value = 0;
            lock (sync)
            {
                return values.TryGetValue(key, out var node) && node is JsonValue v && v.TryGetValue(out value);
            }
        }

        public bool TryGetString(string key, out string value)
        {
            value = null;
            lock (sync)
            {
                return values.TryGetValue(key, out var node) && node is JsonValue v && v.TryGetValue(out value);
            }
        }

        public bool GetBooleanOrDefault(string key, bool defaultValue = false)
        {
            lock (sync)
            {
                return values.TryGetValue(key, out var node) && node is JsonValue v && v.TryGetValue(out bool value) ? value : defaultValue;
            }
        }

        public bool TrySet(string key, int value) => Set(key, JsonValue.Create(value));

        public bool TrySet(string key, string value) => Set(key, JsonValue.Create(value));

        public bool TrySet(string key, bool value) => Set(key, JsonValue.Create(value));

        private bool Set(string key, JsonNode node)
        {
            lock (sync)
            {
                values[key] = node;
                var file = new JsonObject();
                foreach (var pair in values)
                {
                    file[pair.Key] = pair.Value?.DeepClone();
                }
                var folder = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(folder);
                File.WriteAllText(path, file.ToJsonString());
                return true;
            }
        }
    }
}
