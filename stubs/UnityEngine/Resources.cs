// Stand-in for UnityEngine.Resources: an asset is a JSON file under Resources/ beside the running program, whose fields are set by name; a field of a Component type names a blank placeholder prefab.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Each call builds a fresh asset, while Unity returns the same loaded object for repeated
        /// loads.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(Root, path + ".json");
            return File.Exists(file) ? (T)LoadAsset(typeof(T), file) : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            return Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*.json").Order().Select(file => (T)LoadAsset(typeof(T), file)).ToArray()
                : Array.Empty<T>();
        }

        private static Object LoadAsset(Type type, string file)
        {
            var asset = ScriptableObject.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            using var json = JsonDocument.Parse(File.ReadAllText(file));
            foreach (var property in json.RootElement.EnumerateObject())
            {
                var field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                field.SetValue(asset, ReadValue(field.FieldType, property.Value));
            }
            return asset;
        }

        private static object ReadValue(Type type, JsonElement value)
        {
            if (type.IsEnum)
                return Enum.Parse(type, value.GetString());
            if (!typeof(Component).IsAssignableFrom(type))
                return value.Deserialize(type);
            var prefab = new GameObject(value.GetString());
            // Unlike a Unity prefab asset, the placeholder is a scene object, kept inactive so its
            // scripts are not woken.
            prefab.SetActive(false);
            return prefab.AddComponent(type);
        }
    }
}
