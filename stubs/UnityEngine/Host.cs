// Stand-in for Unity's engine API: the player loop. Host is the small static driver hosts and tests use to run frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public static event Action Resetting;
        public static event Action<string> LevelLoaded;
        public static string[] Levels;
        // Exceptions thrown by game code inside messages, Invoke and coroutines (logged, then the frame goes on, as in Unity).
        public static readonly List<Exception> Errors = new List<Exception>();

        class PendingInvoke { public MonoBehaviour mb; public string method; public float due; public long order; }
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static long invokeOrder;
        static double fixedAccum;

        public static void Reset()
        {
            Resetting?.Invoke();
            Scene.DestroyAll();
            invokes.Clear(); coroutines.Clear(); fixedAccum = 0;
            PlayerPrefs.DeleteAll();
            Input.Reset();
            GUI.Reset();
            Time.Reset();
            Application.Reset();
            Screen.width = 1024; Screen.height = 768;
            Screen.currentResolution = new Resolution { width = 1024, height = 768 };
            AudioSource.PlayedAtPoint.Clear();
            AudioListener.volume = 1f; AudioListener.pause = false;
            Physics.Reset();
            QualitySettings.Reset();
            LayerMask.ResetLayers();
            Random.Reset();
            Gizmos.color = Color.white;
            Errors.Clear();
        }

        public static void Step(int frames = 1, float dt = 1f / 30f)
        {
            for (int i = 0; i < frames; i++) Frame(dt);
        }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (double t = 0; t < seconds - 1e-6; t += dt) Frame(dt);
        }

        public static void Click(Vector2 guiPoint) => GUI.pendingClicks.Add(guiPoint);
        public static void KeyDown(KeyCode key) => Input.KeyDown(key);
        public static void KeyUp(KeyCode key) => Input.KeyUp(key);
        public static void Press(KeyCode key) { Input.KeyDown(key); Input.releaseAfterFrame.Add(key); }
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void ButtonDown(string name) => Input.ButtonDown(name);
        public static void ButtonUp(string name) => Input.ButtonUp(name);
        public static void MouseDown(int button, Vector3 position) { Input.mousePosition = position; Input.MouseDown(button); }
        public static void MouseMove(Vector3 position) => Input.mousePosition = position;
        public static void MouseUp(int button, Vector3 position) { Input.mousePosition = position; Input.MouseUp(button); }
        public static void SetTouches(params Touch[] touches) => Input.touches = touches ?? new Touch[0];

        internal static void Report(Exception ex)
        {
            Errors.Add(ex);
            // Exceptions go to standard error here rather than to Unity's console.
            Console.Error.WriteLine(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
        }

        // ---------- the frame ----------
        static void Frame(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            // realtimeSinceStartup grows by the simulated dt here, not by wall-clock time as in
            // Unity.
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var mb in Scene.behaviours.ToArray())
                if (!mb.destroyed && !mb.started && mb.awoken && mb.enabledField && mb.go.activeInHierarchy)
                {
                    mb.started = true;
                    Scene.Call(mb, "Start");
                }

            fixedAccum += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // Any backlog of fixed steps is worked off within this one frame, with no cap like
            // Unity's Time.maximumDeltaTime, so one long dt gives many FixedUpdate calls.
            while (fixedAccum >= Time.fixedDeltaTime - 1e-6)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
            }
            Time.deltaTime = frameDelta;

            Broadcast("Update");
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            GUI.inOnGUI = true; GUI.BeginPass();
            Broadcast("OnGUI");
            GUI.inOnGUI = false;
            GUI.pendingClicks.Clear();

            Scene.RunPendingDestroys();
            Application.RunPendingLoad();
            Input.EndFrame();
        }

        static void Broadcast(string message)
        {
            foreach (var mb in Scene.behaviours.ToArray())
                if (!mb.destroyed && mb.started && mb.enabledField && mb.go.activeInHierarchy)
                    Scene.Call(mb, message);
        }

        internal static void LoadedLevel(string name) => LevelLoaded?.Invoke(name);

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour mb, string method, float time) =>
            invokes.Add(new PendingInvoke { mb = mb, method = method, due = Time.time + time, order = invokeOrder++ });
        internal static void CancelInvokes(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => ReferenceEquals(i.mb, mb) && (method == null || i.method == method));

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.due <= Time.time);
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
            foreach (var inv in due)
            {
                if (!invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.mb.destroyed || !inv.mb.go.activeInHierarchy) continue;
                if (!Scene.Call(inv.mb, inv.method))
                    Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---------- coroutines (yield return null, or a WaitForSeconds in scaled time) ----------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (ReferenceEquals(c.owner, mb)) c.done = true;
            coroutines.RemoveAll(c => ReferenceEquals(c.owner, mb));
        }

        static void Advance(Coroutine co)
        {
            bool moved;
            try { moved = co.routine.MoveNext(); }
            catch (Exception ex) { Report(ex); Finish(co); return; }
            if (co.done) return;
            if (!moved) { Finish(co); return; }
            // A yielded value other than WaitForSeconds, such as a nested Coroutine, waits only
            // one frame here, whereas Unity waits for the nested coroutine to finish.
            co.due = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
            co.frame = Time.frameCount;
        }
        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { Finish(co); continue; }
                if (co.frame < Time.frameCount && Time.time >= co.due) Advance(co);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = unscaledDeltaTime = 0f;
            frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
