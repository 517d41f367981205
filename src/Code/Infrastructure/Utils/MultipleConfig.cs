/*
 * On construction, loads every T asset under the Resources path given by T's ConfigAttribute.
 */
using System.Reflection;
using Code.Infrastructure.Generators;
using UnityEngine;

namespace Code.Infrastructure.Utils
{
    public class MultipleConfig<T> where T : ScriptableObject
    {
        public T[] Configs { get; } = Resources.LoadAll<T>(typeof(T).GetCustomAttribute<ConfigAttribute>().Path);
    }
}
