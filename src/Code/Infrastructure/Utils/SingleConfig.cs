/*
 * On construction, loads one T from the Resources path in T's ConfigAttribute; the result is null
 * if nothing is there.
 */
using System.Reflection;
using Code.Infrastructure.Generators;
using UnityEngine;

namespace Code.Infrastructure.Utils
{
    public class SingleConfig<T> where T : ScriptableObject
    {
        public T Config { get; } = Resources.Load<T>(typeof(T).GetCustomAttribute<ConfigAttribute>().Path);
    }
}
