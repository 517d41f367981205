// Stand-in for UnityEngine.LayerMask: layer names are given the next free user layer as they are first named.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private const int FirstUserLayer = 8;
        private static readonly Dictionary<string, int> Layers = new();

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };

        /// <summary>
        /// Unity returns -1 for an undefined name rather than assigning it a layer.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!Layers.TryGetValue(layerName, out var layer))
                Layers[layerName] = layer = FirstUserLayer + Layers.Count;
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            var mask = 0;
            foreach (var layerName in layerNames)
                mask |= 1 << NameToLayer(layerName);
            return mask;
        }
    }
}
