// Part of the TabTale PSDK stand-in: the hidden "PSDK (stand-in)" object that raises the ad SDK's answers on
// a later frame (by frame count, so a paused game, timeScale 0, still gets them). Dropped on Host.Resetting.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    internal class PsdkDriver : MonoBehaviour
    {
        static readonly List<(int frame, Action action)> queue = new List<(int, Action)>();
        static GameObject driver;

        static PsdkDriver() { Host.Resetting += () => { queue.Clear(); driver = null; }; }

        /// <summary>Runs the action in the first frame after the current one.</summary>
        internal static void Later(Action action)
        {
            if (driver == null)
            {
                driver = new GameObject("PSDK (stand-in)");
                driver.AddComponent<PsdkDriver>();
                UnityEngine.Object.DontDestroyOnLoad(driver);
            }
            queue.Add((Time.frameCount, action));
        }

        void Update()
        {
            var due = queue.FindAll(q => q.frame < Time.frameCount);
            queue.RemoveAll(q => q.frame < Time.frameCount);
            foreach (var q in due)
            {
                try { q.action(); }
                catch (Exception e) { Host.Report(e); }
            }
        }
    }
}
