// Host side of the engine, which no game code calls: runs one frame of 1/60 s on the caller's thread, as Unity's player loop does, and ends play.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private const float FrameTime = 1f / 60f;

        private static List<Action> _nextFrame = new();

        public static void RunFrame()
        {
            var continuations = _nextFrame;
            _nextFrame = new List<Action>();
            Time.unscaledDeltaTime = FrameTime;

            var behaviours = GameObject.All.SelectMany(g => g.Components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.Started && b.isActiveAndEnabled))
            {
                behaviour.Started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.Started && b.isActiveAndEnabled))
                behaviour.Send("Update");

            foreach (var continuation in continuations)
                continuation();
        }

        public static void Stop()
        {
            foreach (var gameObject in GameObject.All.ToList().Where(g => g))
                gameObject.Destroy();
            _nextFrame.Clear();
            InputSystem.InputSystem.EnabledActions.Clear();
        }

        internal static void OnNextFrame(Action continuation) => _nextFrame.Add(continuation);
    }
}
