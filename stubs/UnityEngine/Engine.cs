// The host side of the Unity stand-in, not Unity itself: the current scene and the player loop
// that the engine runs, one call a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static string pendingScene;
        static HashSet<(GameObject, GameObject)> touching = new();

        // Makes a scene's objects from its name.
        public static Action<string> SceneBuilder;
        public static string SceneName { get; private set; }
        public static IEnumerable<GameObject> Objects => objects.Where(o => o);

        // The current scene's objects go, the builder makes the new ones, and each behaviour of the
        // new scene gets OnLevelWasLoaded.
        public static void Load(string sceneName)
        {
            objects.Clear();
            touching.Clear();
            pendingScene = null;
            SceneName = sceneName;
            SceneBuilder?.Invoke(sceneName);
            objects.ToList().ForEach(o => o.SendMessage("OnLevelWasLoaded"));
        }

        public static void Frame(float deltaTime, IEnumerable<KeyCode> keys, IEnumerable<(string, string)> contacts)
        {
            Time.deltaTime = deltaTime;
            Input.before = Input.held;
            Input.held = new(keys);
            foreach (var c in Components().Where(c => !c.started))
            {
                c.started = true;
                c.Message("Start", null);
            }

            var now = new HashSet<(GameObject, GameObject)>();
            foreach (var (a, b) in contacts.Select(p => (GameObject.Find(p.Item1), GameObject.Find(p.Item2))))
                if (a && b) now.Add(objects.IndexOf(a) < objects.IndexOf(b) ? (a, b) : (b, a));
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Touch(pair, "Exit");
            foreach (var pair in now) Touch(pair, touching.Contains(pair) ? "Stay" : "Enter");
            touching = now;

            foreach (var body in Components().OfType<Rigidbody2D>())
            {
                var go = body.gameObject;
                bool onSolid = now.Any(p => p.Item1 == go && Solid(p.Item2) || p.Item2 == go && Solid(p.Item1));
                // A solid contact stops a fall; otherwise gravity acts.
                if (onSolid && body.velocity.y <= 0)
                    body.velocity = new Vector2(body.velocity.x, 0);
                else
                    body.velocity += new Vector2(0, -9.81f * body.gravityScale * deltaTime);
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }

            foreach (var c in Components()) c.Message("Update", null);

            objects.RemoveAll(o => !o);
            if (pendingScene != null) Load(pendingScene);
        }

        static List<Component> Components() => objects.Where(o => o).SelectMany(o => o.components).ToList();

        static bool Solid(GameObject o) => o.GetComponent<Collider2D>() is { isTrigger: false };

        // Both objects get the message with the other's collider, or, between solids, a Collision2D.
        static void Touch((GameObject a, GameObject b) pair, string phase)
        {
            Collider2D ca = pair.a.GetComponent<Collider2D>(), cb = pair.b.GetComponent<Collider2D>();
            if (ca is { isTrigger: true } || cb is { isTrigger: true })
            {
                pair.a.SendMessage("OnTrigger" + phase + "2D", cb);
                pair.b.SendMessage("OnTrigger" + phase + "2D", ca);
            }
            else
            {
                pair.a.SendMessage("OnCollision" + phase + "2D", new Collision2D(pair.b));
                pair.b.SendMessage("OnCollision" + phase + "2D", new Collision2D(pair.a));
            }
        }
    }
}
