// Stand-in for UnityEngine.Object: the base of engine objects, with a name, an instance id and the destroyed state that `if (!obj)` reads.
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _lastInstanceId;
        private readonly int _instanceId = ++_lastInstanceId;

        internal bool Destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID() => _instanceId;

        public static implicit operator bool(Object obj) => obj is not null && !obj.Destroyed;

        /// <summary>
        /// Copies only this object's own components, not its children, which Unity also clones.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = ((Component)(Object)original).gameObject;
            var clone = new GameObject(source.name + "(Clone)");
            clone.SetActive(false);
            foreach (var component in source.Components.Where(c => c is not Transform))
            {
                var copy = clone.AddComponent(component.GetType());
                for (var type = component.GetType();
                     type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component);
                     type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                         BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(copy, field.GetValue(component));
                    }
                }
            }
            clone.SetActive(source.activeSelf);
            return (T)(Object)clone.GetComponent(original.GetType());
        }

        /// <summary>
        /// Accepts only a GameObject here; Unity also destroys components.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).Destroy();

        /// <summary>
        /// Does nothing here; Unity keeps the object across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.Components.OfType<T>()).ToArray();
    }
}
