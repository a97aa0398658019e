/*
 * Each test starts from the empty scene that the constructor loads, builds its objects with the
 * helpers, then steps frames of 1/60 s with chosen keys and contacts. It checks velocities,
 * animator flags, texts, health and the loaded scene. Engine, Input and static fields such as
 * EnterDoor.spawnPointIndex and ArenaCombatControl.checkAttack are shared by all tests, which is
 * why the assembly turns off parallel runs. A contact lasts only for the frame that names it, so
 * separate hits need a frame without contact between them.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/JOBS.md, each running the real scripts through the stand-in's player
// loop on a scene that it builds, then the branches that the jobs rest on.
public class JobTests
{
    /// <summary>
    /// With no builder, Load("Test") makes an empty scene and clears the contacts and any pending
    /// scene left by another test. The two empty frames leave both Input.held and Input.before
    /// empty, so a key the last test held does not block the first GetKeyDown.
    /// </summary>
    public JobTests()
    {
        Engine.SceneBuilder = null;
        Engine.Load("Test");
        Frame();
        Frame();
    }

    /// <summary>
    /// Keys are space-separated KeyCode names; an empty string gives a frame with no key held.
    /// </summary>
    static void Frame(string keys = "", params (string, string)[] contacts) =>
        Engine.Frame(1 / 60f, keys.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<KeyCode>), contacts);

    static void Frames(int count, string keys = "")
    {
        for (int i = 0; i < count; i++) Frame(keys);
    }

    // Each entry is a frame of contact followed by a frame without it.
    static void Entries(int count, string a, string b)
    {
        // The empty frame is needed because contact in two frames in a row sends Stay, not a
        // second Enter.
        for (int i = 0; i < count; i++)
        {
            Frame("", (a, b));
            Frame();
        }
    }

    static GameObject Make(string name, string tag = "Untagged", bool trigger = false)
    {
        var go = new GameObject(name) { tag = tag };
        go.AddComponent<Collider2D>().isTrigger = trigger;
        return go;
    }

    static GameObject Body(string name, string tag)
    {
        var go = Make(name, tag);
        // With gravity 0, the velocity changes only through the scripts and through solid
        // contacts.
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.AddComponent<Animator>();
        return go;
    }

    // A Player with the controller T, speed 3 (a private [SerializeField]) and six weapons.
    static T Controller<T>() where T : MonoBehaviour, new()
    {
        var control = Body("Player", "Player").AddComponent<T>();
        // The speed field is private, so it needs NonPublic; weapons is public.
        typeof(T).GetField("speed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, 3f);
        typeof(T).GetField("weapons").SetValue(control, Weapons());
        return control;
    }

    /// <summary>
    /// Six fresh WeaponStats with default fields; tests set only the entries they check.
    /// </summary>
    static WeaponStats[] Weapons() =>
        Enumerable.Range(0, 6).Select(_ => ScriptableObject.CreateInstance<WeaponStats>()).ToArray();

    static Transform[] SpawnPoints() => Enumerable.Range(0, 3).Select(i =>
    {
        var point = new GameObject("Spawn" + i);
        // These spawn points sit at x = 0, 4 and 8, height 1, so index 2 means (8, 1, 0).
        point.transform.position = new Vector3(i * 4, 1, 0);
        return point.transform;
    }).ToArray();

    // Space attacks, then again only after the weapon's attackSpeed seconds.
    static void AssertCooldown(Animator animator, float seconds)
    {
        Frame("Space");
        Assert.True(animator.GetBool("attack"));
        Frame();
        Assert.False(animator.GetBool("attack"));
        // For seconds = 1, the first Space is frame 0 and the empty frame is 1. The 57 frames
        // below fill 2 to 58, so the press at frame 59 (59/60 s) is refused, while the press at
        // frame 61 is accepted. The empty frame 60 releases Space so that 61 is a new key-down;
        // with 4 seconds, the presses land at 239 and 241.
        Frames((int)(seconds * 60) - 3);
        Frame("Space");
        Assert.False(animator.GetBool("attack"));
        Frame();
        Frame("Space");
        Assert.True(animator.GetBool("attack"));
    }

    [Fact]
    public void ArenaControllerWalksJumpsOncePerLandingBlocksAndAttacks()
    {
        var control = Controller<ArenaCombatControl>();
        var body = control.GetComponent<Rigidbody2D>();
        var animator = control.GetComponent<Animator>();
        Frame("A");
        // With speed 3, A alone gives velocity (-3, 0), and the negative x scale faces left.
        Assert.Equal(new Vector2(-3, 0), body.velocity);
        Assert.Equal(-1, control.transform.localScale.x);
        Frame("W");
        // Without a ground contact, W gives no upward speed.
        Assert.Equal(0, body.velocity.y);

        Make("ground", "ground");
        Frame("", ("Player", "ground"));
        // The first contact frame lands the body; W in the next frame, still touching, gives an
        // upward speed of 6.
        Frame("W", ("Player", "ground"));
        Assert.Equal(6, body.velocity.y, 3);
        Frame();
        Frame("W D");
        // After the contact ends, W again leaves y at 6 rather than adding a second jump, while D
        // sets x to 3 and faces right.
        Assert.Equal(new Vector2(3, 6), body.velocity);
        Assert.Equal(1, control.transform.localScale.x);

        Frame("E");
        Frame("E D");
        // While E is held, D gives no movement and block is set; once E is released, D moves at 3
        // again.
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.True(animator.GetBool("block"));
        Frames(2, "D");
        Assert.Equal(3, body.velocity.x);
        AssertCooldown(animator, 1);
        Assert.True(ArenaCombatControl.checkAttack);
    }

    [Fact]
    public void ArenaControllerResetsTiltPast90DegreesOrOutsideItsStrip()
    {
        var control = Controller<ArenaCombatControl>();
        Frame();
        // Each case is x, tilt set, expected z. A tilt of 45 at x = 0 is kept, 100 is reset to 0,
        // and -10 is kept but reads 350 because eulerAngles wraps to 0–360. At x = 6, even 45 is
        // reset to 0.
        foreach (var (x, tilt, after) in new[] { (0f, 45f, 45f), (0f, 100f, 0f), (0f, -10f, 350f), (6f, 45f, 0f) })
        {
            control.transform.position = new Vector3(x, 0, 0);
            control.transform.rotation = Quaternion.Euler(0, 0, tilt);
            Frame();
            Assert.Equal(after, control.transform.rotation.eulerAngles.z, 2);
        }
    }

    [Fact]
    public void ArenaControllerAppliesTheWeaponTableThenSetsTheSelectedAttackSpeedTo1()
    {
        var control = Controller<ArenaCombatControl>();
        control.currentWeapon = 3;
        // The first frame's Start applies the table: weapons[4] deals 6 to 12, weapons[5] has
        // attackSpeed 3, and the selected weapons[3] gets attackSpeed 1.
        Frame();
        Assert.Equal((6, 12), (control.weapons[4].damageMin, control.weapons[4].damageMax));
        Assert.Equal(3, control.weapons[5].attackSpeed);
        Assert.Equal(1, control.weapons[3].attackSpeed);
    }

    [Fact]
    public void TownControllerMovesOnBothAxesFlipsBlocksAndAttacks()
    {
        var control = Controller<PlayerMovement>();
        var body = control.GetComponent<Rigidbody2D>();
        var animator = control.GetComponent<Animator>();
        Frame("A S");
        // Two axes at once give velocity (-3, -3), with no scaling of the diagonal.
        Assert.Equal(new Vector2(-3, -3), body.velocity);
        Assert.Equal(2, animator.GetFloat("speed"));
        Assert.Equal(-1, control.transform.localScale.x);
        Frame("E");
        Frame("E W");
        Assert.Equal(Vector2.zero, body.velocity);
        Frames(2, "W");
        Assert.Equal(new Vector2(0, 3), body.velocity);
        AssertCooldown(animator, 1);
    }

    [Fact]
    public void CameraSizesToTheScreenAndEases10PercentTowardItsTarget()
    {
        var player = new GameObject("Player");
        player.transform.position = new Vector3(10, 0, 0);
        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 0.08f, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMovement>().follow = player.transform;
        Frame();
        // With the stub's 1080-pixel screen height the size is 5.4, i.e. 1080 / 200.
        Assert.Equal(5.4f, camera.GetComponent<Camera>().orthographicSize, 3);
        // One frame moves the camera from x 0 toward the player at x 10 by a tenth of the gap, to
        // x 1, while y and z stay.
        Assert.Equal(new Vector3(1, 0.08f, -10), camera.transform.position);

        UnityEngine.Object.Destroy(player);
        Frame();
        // With the target destroyed, the camera stays where it was.
        Assert.Equal(new Vector3(1, 0.08f, -10), camera.transform.position);
    }

    static GameObject Fighter(string name, string tag, int damageMin, int damageMax)
    {
        var collisions = Make(name, tag).AddComponent<Collisions>();
        collisions.weapons = Weapons();
        // The fighter's own weapon 2 sets the damage range it takes per entry.
        collisions.currentWeapon = 2;
        collisions.weapons[2].damageMin = damageMin;
        collisions.weapons[2].damageMax = damageMax;
        return collisions.gameObject;
    }

    [Fact]
    public void FighterTakesARollOfItsOwnWeaponPerEntryAndIsDestroyedAt0()
    {
        var fighter = Fighter("Enemy2", "Enemy", 3, 4);
        Make("PlayerSword", "Player", trigger: true);
        Entries(3, "PlayerSword", "Enemy2");
        // With rolls of 3 or 4, three entries leave the fighter alive and the fourth destroys it.
        Assert.True(fighter);
        Entries(1, "PlayerSword", "Enemy2");
        Assert.False(fighter);
    }

    [Fact]
    public void WeaponTaggedFighterTakesNoDamageAndAPlayerReloadsTheTown()
    {
        string loaded = null;
        Engine.SceneBuilder = name => loaded = name;
        Make("Sword", "Enemy", trigger: true);
        var weapon = Fighter("Weapon", "Weapon", 10, 10);
        Entries(1, "Sword", "Weapon");
        // An Enemy-tagged sword does the Weapon-tagged fighter no harm, even at 10 damage.
        Assert.True(weapon);
        Fighter("Player", "Player", 10, 10);
        Entries(1, "Sword", "Player");
        // A Player-tagged fighter brought to 0 requests mainScene1; the load runs at the end of
        // that frame and calls the builder with the name.
        Assert.Equal("mainScene1", loaded);
    }

    [Fact]
    public void NewWeaponMenuItemCreatesReplacesAndSelectsTheAsset()
    {
        var menu = typeof(CreateWeapon).GetMethods()
            .Single(m => m.GetCustomAttribute<MenuItem>()?.menuItem == "Assets/Create/New Weapon");
        menu.Invoke(null, null);
        var first = Selection.activeObject;
        menu.Invoke(null, null);
        Assert.IsType<WeaponStats>(Selection.activeObject);
        Assert.Equal("Assets/NewWeapon.asset", AssetDatabase.GetAssetPath(Selection.activeObject));
        // The second asset at the same path replaces the first, so the first one no longer has a
        // path.
        Assert.Equal("", AssetDatabase.GetAssetPath(first));
    }

    [Fact]
    public void EnemyWalksToThePlayerAttacksInRangeAndBlocksOrJumpsBackOnSpace()
    {
        var player = Make("Player", "Player");
        player.transform.position = new Vector3(-5, 0, 0);
        var enemy = Body("Enemy", "Enemy");
        enemy.AddComponent<EnemyAI>();
        var body = enemy.GetComponent<Rigidbody2D>();
        var animator = enemy.GetComponent<Animator>();
        Frame();
        // One frame moves the enemy from x 0 toward the player at x = -5 by 1/60, and the y
        // rotation of 180 turns it to face left.
        Assert.Equal(-1 / 60f, enemy.transform.position.x, 4);
        Assert.Equal(180, enemy.transform.rotation.eulerAngles.y, 2);

        player.transform.position = new Vector3(-1, 0, 0);
        body.velocity = new Vector2(1, 1);
        Frame();
        Assert.True(animator.GetBool("attack"));
        // In range at x = -1, the enemy attacks and its velocity of (1, 1) is zeroed.
        Assert.Equal(Vector2.zero, body.velocity);

        bool blocked = false, jumped = false;
        // Each try resets position, velocity and block, so every outcome is counted afresh; the
        // test needs both a block and a jump back of (-1, above 9.9) within 20 tries.
        for (int i = 0; i < 20; i++)
        {
            enemy.transform.position = new Vector3(0, 0, 0);
            body.velocity = Vector2.zero;
            animator.SetBool("block", false);
            Frame("Space");
            blocked |= animator.GetBool("block");
            jumped |= body.velocity.x == -1 && body.velocity.y > 9.9f;
            Frame();
        }
        Assert.True(blocked && jumped);
    }

    [Fact]
    public void EnemyLosesOneHealthPerPlayerTaggedEntryAndIsDestroyedAt0()
    {
        var enemy = Make("Enemy", "Enemy");
        enemy.AddComponent<EnemyHealth>();
        Make("PlayerSword", "Player", trigger: true);
        Make("EnemySword", "Enemy", trigger: true);
        // An entry by the enemy's own side costs nothing, and 29 player-tagged entries leave it
        // alive, so the 30th destroys it.
        Entries(1, "EnemySword", "Enemy");
        Entries(29, "PlayerSword", "Enemy");
        Assert.True(enemy);
        Entries(1, "PlayerSword", "Enemy");
        Assert.False(enemy);
    }

    [Theory]
    [InlineData("Church", 0)]
    [InlineData("Blacksmith", 1)]
    [InlineData("Arena", 2)]
    public void DoorPicksItsSpawnShowsItsPromptAndLoadsItsSceneOnF(string tag, int index)
    {
        Engine.SceneBuilder = _ =>
        {
            var door = Make("Door", tag, trigger: true).AddComponent<EnterDoor>();
            door.player = Make("Player", "Player");
            door.spawnPoint = SpawnPoints();
            door.doorText = door.gameObject.AddComponent<Text>();
            door.sceneName = tag;
        };
        // Loading runs the builder, so the door and its spawn points belong to a real scene.
        Engine.Load("mainScene1");
        var text = GameObject.Find("Door").GetComponent<Text>();
        Frame("", ("Player", "Door"));
        // The door's tag picks the spawn index: Church 0, Blacksmith 1, Arena 2.
        Assert.Equal(index, EnterDoor.spawnPointIndex);
        Assert.Equal("Press [F] to Enter", text.text);
        Frame();
        Assert.Equal("", text.text);

        Frame("", ("Player", "Door"));
        // F must be a new press during contact. The load rebuilds the scene, so the newly built
        // Player stands at the new spawn point, x = index × 4.
        Frame("F", ("Player", "Door"));
        Assert.Equal(tag, Engine.SceneName);
        Assert.Equal(new Vector3(index * 4, 1, 0), GameObject.Find("Player").transform.position);
    }

    [Fact]
    public void PlayerAt0HealthStandsAtTheSpawnPointOfTheScenesDoor()
    {
        var player = Make("Player", "Player");
        player.AddComponent<PlayerHealth>();
        var door = Make("Exit", trigger: true).AddComponent<EnterDoor>();
        door.player = player;
        door.spawnPoint = SpawnPoints();
        EnterDoor.spawnPointIndex = 2;
        Make("EnemySword", "Enemy", trigger: true);
        player.transform.position = new Vector3(-3, 0, 0);
        Entries(99, "EnemySword", "Player");
        Assert.Equal(new Vector3(-3, 0, 0), player.transform.position);
        Entries(1, "EnemySword", "Player");
        // Ninety-nine hits leave the player in place; the hundredth moves it to spawn index 2, at
        // (8, 1, 0).
        Assert.Equal(new Vector3(8, 1, 0), player.transform.position);
    }

    [Fact]
    public void ShopButtonShowsItsWeaponAndAClickSetsTheArenaWeaponAndCooldown()
    {
        var control = Controller<ArenaCombatControl>();
        control.weapons[3].weaponName = "Axe";
        control.weapons[3].weaponDescription = "Heavy";
        control.weapons[3].cost = 40;
        var button = new GameObject("Weapon3").AddComponent<WeaponShopButton>();
        button.arenaCombatControl = control;
        button.weaponNumber = 3;
        button.wepName = button.gameObject.AddComponent<Text>();
        button.description = button.gameObject.AddComponent<Text>();
        button.cost = button.gameObject.AddComponent<Text>();
        Frame();
        // Start fills the three texts from weapons[3], with the cost written as "40".
        Assert.Equal(("Axe", "Heavy", "40"), (button.wepName.text, button.description.text, button.cost.text));

        button.gameObject.SendMessage("OnClick");
        Assert.Equal(3, control.currentWeapon);
        // After the click, the arena controller uses weapon 3 with a 4-second cooldown.
        AssertCooldown(control.GetComponent<Animator>(), 4);
    }

    [Fact]
    public void ShopMenuLoadsItsSceneOnF()
    {
        new GameObject("ShopMenu").AddComponent<ShopMenu>().sceneName = "mainScene1";
        Frame();
        // Without F, the shop stays in the current scene; F then loads mainScene1.
        Assert.Equal("Test", Engine.SceneName);
        Frame("F");
        Assert.Equal("mainScene1", Engine.SceneName);
    }

    [Fact]
    public void DecisionTreeRunsTheLeafItsDecisionsLeadTo()
    {
        string ran = "";
        bool answer = true;
        DecisionTree root = new(), left = new(), right = new();
        left.setAction(() => ran += "left ");
        right.setAction(() => ran += "right");
        root.setDecision(() => answer);
        root.setLeft(left);
        root.setRight(right);
        root.search();
        answer = false;
        root.search();
        // True leads to the left leaf and false to the right, each running once in order.
        Assert.Equal("left right", ran);
    }
}
