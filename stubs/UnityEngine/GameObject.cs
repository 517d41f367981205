// Stand-in for UnityEngine.GameObject: a named, layered object holding components, whose activation drives their Awake, OnEnable and OnDisable.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new();
        internal readonly List<Component> Components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            All.Add(this);
        }

        public Transform transform { get; }
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy =>
            activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            var wasActive = activeInHierarchy;
            activeSelf = value;
            if (wasActive != activeInHierarchy)
                ChangeActive(activeInHierarchy);
        }

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            Components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
                behaviour.Activate();
            return component;
        }

        internal Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);

        internal void Destroy()
        {
            foreach (var child in transform.Children.ToList())
                child.gameObject.Destroy();
            if (activeInHierarchy)
                ChangeActive(false);
            foreach (var component in Components)
            {
                (component as MonoBehaviour)?.OnDestroyed();
                component.Destroyed = true;
            }
            Destroyed = true;
            All.Remove(this);
            transform.parent = null;
        }

        private void ChangeActive(bool active)
        {
            foreach (var behaviour in Components.OfType<MonoBehaviour>().ToList())
            {
                if (active)
                    behaviour.Activate();
                else
                    behaviour.Deactivate();
            }
            foreach (var child in transform.Children.Where(c => c.gameObject.activeSelf).ToList())
                child.gameObject.ChangeActive(active);
        }
    }
}
