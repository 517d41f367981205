/*
 * Marks a class with a resource path, which SingleConfig and MultipleConfig read when loading
 * assets.
 */
using System;

namespace Code.Infrastructure.Generators
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigAttribute : Attribute
    {
        public ConfigAttribute(string path, bool multiple, bool editorOnly) => Path = path;

        public string Path { get; }
    }
}
