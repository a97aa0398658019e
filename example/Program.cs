// The example plays Unity's part and no more: it makes the weapon assets, builds each scene as its
// Inspector would wire it, loads mainScene1, then runs one frame of 1/60 s for each line it reads.
// After each frame it prints the bodies and the camera. A line holds the keys held in the frame (KeyCode names), the pairs of objects touching in it
// (Player>ground) and clicks on buttons (click:Weapon3); "menu PATH" runs an editor menu item.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;

// Costs rise by 25 along the list, so Dagger costs 25 and Great Sword costs 150; each description
// is paired by index with its name.
string[] names = { "Dagger", "Short Sword", "Mace", "Spear", "War Axe", "Great Sword" };
string[] descriptions = { "Quick and light", "A soldier's blade", "Crushes armour", "Keeps foes at bay", "Heavy and cruel", "Slow and deadly" };
var weapons = names.Select((name, i) =>
{
    var weapon = ScriptableObject.CreateInstance<WeaponStats>();
    weapon.weaponName = name;
    weapon.cost = 25 * (i + 1);
    weapon.weaponDescription = descriptions[i];
    return weapon;
}).ToArray();

// The builder runs inside each Engine.Load, so every object made here joins the scene being
// loaded. Later lines find these objects by name, so the names matter: click:Weapon3 and contacts
// such as Player>ground.
Engine.SceneBuilder = scene =>
{
    Console.WriteLine("scene " + scene + " loaded");
    var player = Fighter("Player", "Player");
    // Only the Arena gives the player gravity; mainScene1, Church and Blacksmith keep it at 0, so
    // it never falls there.
    player.GetComponent<Rigidbody2D>().gravityScale = scene == "Arena" ? 1 : 0;
    player.AddComponent<PlayerHealth>();
    var camera = new GameObject("Camera");
    camera.AddComponent<Camera>();
    camera.AddComponent<CameraMovement>().follow = player.transform;
    var spawnPoints = Enumerable.Range(0, 3).Select(i =>
    {
        var point = new GameObject("SpawnPoint" + i);
        // The three spawn points sit at x = -4, 0 and 4, all at height 1.
        point.transform.position = new Vector3(4 * i - 4, 1, 0);
        return point.transform;
    }).ToArray();

    // The local function captures this scene's player and spawn points. Each door is a trigger
    // collider with an EnterDoor wired to them, plus its own prompt Text named after the door.
    void Door(string name, string tag, string sceneName, float x)
    {
        var door = Solid(name, tag, trigger: true);
        door.transform.position = new Vector3(x, 2, 0);
        Wire(door.AddComponent<EnterDoor>(), ("player", player), ("spawnPoint", spawnPoints),
            ("doorText", new GameObject(name + " Text").AddComponent<Text>()), ("sceneName", sceneName));
    }

    // The two town scenes use PlayerMovement and then stop, so they get no ground, enemies or
    // shop.
    if (scene == "mainScene1" || scene == "Church")
    {
        Wire(player.AddComponent<PlayerMovement>(), ("speed", 3f), ("weapons", weapons));
        if (scene == "Church")
            Door("Exit", "Untagged", "mainScene1", 0);
        else
            foreach (var (place, i) in new[] { "Church", "Blacksmith", "Arena" }.Select((place, i) => (place, i)))
                Door(place + "Door", place, place, 4 * i - 4);
        return;
    }
    // Any scene other than the two town scenes gets the arena controller; the Blacksmith needs it
    // as the target of its shop buttons.
    var control = Wire(player.AddComponent<ArenaCombatControl>(), ("speed", 3f), ("weapons", weapons));
    if (scene == "Blacksmith")
    {
        // Buttons Weapon0 to Weapon5 take weaponNumber 0 to 5, one for each entry of the weapons
        // array.
        for (int i = 0; i < 6; i++)
        {
            string button = "Weapon" + i;
            Wire(new GameObject(button).AddComponent<WeaponShopButton>(), ("weaponNumber", i), ("arenaCombatControl", control),
                ("wepName", new GameObject(button + " Name").AddComponent<Text>()),
                ("description", new GameObject(button + " Description").AddComponent<Text>()),
                ("cost", new GameObject(button + " Cost").AddComponent<Text>()));
        }
        new GameObject("ShopMenu").AddComponent<ShopMenu>().sceneName = "mainScene1";
        return;
    }
    // The ground is a solid, non-trigger collider. A Player>ground contact therefore stops the
    // player's fall in Engine.Frame.
    Solid("ground", "ground").transform.position = new Vector3(0, 0.5f, 0);
    var enemy = Fighter("Enemy", "Enemy");
    enemy.AddComponent<EnemyAI>();
    enemy.AddComponent<EnemyHealth>();
    enemy.transform.position = new Vector3(0, 1, 0);
    var enemy2 = Fighter("Enemy2", "Enemy");
    enemy2.AddComponent<EnemyAI>();
    // Enemy2 takes its damage through Collisions rather than EnemyHealth, so Show reads its
    // private hitpoints field.
    Wire(enemy2.AddComponent<Collisions>(), ("weapons", weapons));
    enemy2.transform.position = new Vector3(-3, 1, 0);
    // These sword triggers are tagged by side; a contact such as PlayerSword>Enemy reaches both
    // objects as trigger messages.
    Solid("PlayerSword", "Player", trigger: true);
    Solid("EnemySword", "Enemy", trigger: true);
    Door("Exit", "Untagged", "mainScene1", -6);
};

var texts = new Dictionary<Text, string>();
// Loading builds mainScene1 and sends OnLevelWasLoaded before any frame runs.
Engine.Load("mainScene1");
string line;
// The frame number counts only lines that run a frame; a menu line undoes its increment, as the
// decrement below shows.
for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
{
    if (line.StartsWith("menu "))
    {
        // Exactly one method must carry a MenuItem whose path equals the text after "menu ".
        // Single throws on none or on several, and the method is invoked as static with no
        // arguments.
        typeof(CreateWeapon).Assembly.GetTypes().SelectMany(t => t.GetMethods())
            .Single(m => m.GetCustomAttribute<MenuItem>()?.menuItem == line[5..]).Invoke(null, null);
        Console.WriteLine($"selected {Selection.activeObject.name} at {AssetDatabase.GetAssetPath(Selection.activeObject)}");
        frame--;
        continue;
    }
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Clicks are sent before the frame runs, to the first live object with that name.
    foreach (var word in words.Where(w => w.StartsWith("click:")))
        GameObject.Find(word[6..]).SendMessage("OnClick");
    // Each word with '>' becomes a pair of names; in "Player>ground" the player comes first, and
    // any part after a second '>' is dropped.
    var contacts = words.Where(w => w.Contains('>')).Select(w => w.Split('>')).Select(p => (p[0], p[1]));
    // Every remaining word must be an exact KeyCode name, for Enum.Parse throws otherwise, e.g. on
    // "space".
    var keys = words.Where(w => !w.Contains('>') && !w.StartsWith("click:")).Select(Enum.Parse<KeyCode>);
    Engine.Frame(1 / 60f, keys.ToList(), contacts.ToList());

    // A Text is printed only when its content differs from what was last printed for that
    // instance. A Text never printed counts as "", so empty ones stay silent, and new instances
    // after a reload start fresh.
    foreach (var text in Engine.Objects.Select(o => o.GetComponent<Text>()).Where(t => t && texts.GetValueOrDefault(t, "") != t.text))
        Console.WriteLine($"{text.name}: \"{texts[text] = text.text}\"");
    // Only objects with a Rigidbody2D or a Camera are listed, separated by " | ".
    Console.WriteLine($"{frame} {Engine.SceneName} " + string.Join(" | ", Engine.Objects.Where(o => o.GetComponent<Rigidbody2D>() || o.GetComponent<Camera>()).Select(Show)));
}

static string Show(GameObject o)
{
    // An object without a body is taken to be the camera, so it shows its orthographic size
    // instead.
    if (!o.GetComponent<Rigidbody2D>())
        return $"{o.name} {o.transform.position} size={o.GetComponent<Camera>().orthographicSize}";
    var animator = o.GetComponent<Animator>();
    // Health comes from PlayerHealth, else EnemyHealth, else the private hitpoints of Collisions,
    // read by reflection.
    object health = o.GetComponent<PlayerHealth>()?.health ?? o.GetComponent<EnemyHealth>()?.health
        ?? typeof(Collisions).GetField("hitpoints", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o.GetComponent<Collisions>());
    return $"{o.name} {o.transform.position} v{o.GetComponent<Rigidbody2D>().velocity} "
        + string.Concat(animator.values.Select(p => $"{p.Key}={p.Value} ")) + "health=" + health;
}

static GameObject Solid(string name, string tag, bool trigger = false)
{
    var o = new GameObject(name) { tag = tag };
    o.AddComponent<Collider2D>().isTrigger = trigger;
    return o;
}

static GameObject Fighter(string name, string tag)
{
    var o = Solid(name, tag);
    o.AddComponent<Rigidbody2D>();
    o.AddComponent<Animator>();
    return o;
}

// Sets fields as the scene's Inspector does, the private [SerializeField] ones too.
static T Wire<T>(T component, params (string field, object value)[] fields)
{
    // Fields are looked up on T, the component's static type; each named field must exist there.
    foreach (var (field, value) in fields)
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
    return component;
}
