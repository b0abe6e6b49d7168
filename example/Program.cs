// The start, doing the editor's part: it plays the level a frame for each line of standard input, holding the keys
// named on it, or with the argument digit or phone is an input field for that validator.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const string Level = "Level";
    /// <summary>
    /// These are layer indices, not masks: Build turns them into masks as 1 &lt;&lt; layer, so
    /// GroundLayer gives 256 and EnemyLayer gives 512.
    /// </summary>
    public const int GroundLayer = 8, EnemyLayer = 9;

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            // With an argument no level is played; every input character goes through one
            // validator, which keeps editing the same text and caret.
            TMP_InputValidator validator = args[0] switch
            {
                "digit" => new TMP_DigitValidator(),
                "phone" => new TMP_PhoneNumberValidator(),
                _ => throw new ArgumentException("the argument is digit or phone"),
            };
            string text = "";
            int pos = 0;
            foreach (char ch in Console.In.ReadToEnd().Replace("\n", ""))
            {
                // Validate returns the character when it takes it and (char)0 when it refuses it,
                // as the tests check, so nonzero means accepted.
                bool accepted = validator.Validate(ref text, ref pos, ch) != 0;
                Console.WriteLine($"'{ch}' {(accepted ? "accepted" : "rejected")}: \"{text}\", caret {pos}");
            }
            return;
        }

        Load();
        string line;
        // Each input line is one frame, counted from 1; a blank line holds no keys, and a name
        // that is not a KeyCode member makes Enum.Parse throw.
        for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
        {
            PlayerLoop.Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<KeyCode>).ToArray());
            // The player is found again every frame, since R loads the level anew and LoadScene
            // clears the old objects out of the scene.
            Player player = GameObject.Find("Player").GetComponent<Player>();
            Animator ani = player.GetComponent<Animator>();
            string parameters = string.Join(", ", new[] { "Attacking", "Crouch", "Jump", "Sword Jump" }.Select(name => $"{name} {ani.GetBool(name)}"));
            // This is null once the enemy is destroyed, because Destroy takes it out of the
            // scene's objects.
            Enemy enemy = GameObject.Find("Enemy")?.GetComponent<Enemy>();
            Console.WriteLine($"frame {frame}: at {player.transform.position}, {player.GetState()}, hp {player.hp}, faceRight {player.GetFaceRight()}, " +
                $"invisible {player.GetInvisible()}, Speed {ani.GetFloat("Speed")}, {parameters}, enemy {(enemy == null ? "gone" : "hp " + enemy.hp)}, " +
                $"{PlayerLoop.objects.Count} objects");
        }
        PlayerLoop.DrawGizmos();
    }

    // Registers the level with SceneManager and loads it.
    public static void Load()
    {
        // The level is registered before loading because LoadScene looks the name up in scenes and
        // calls the builder it finds.
        SceneManager.scenes[Level] = Build;
        SceneManager.LoadScene(Level);
    }

    // The level: what a scene file would hold, with the values an inspector would set.
    public static void Build()
    {
        // The ground is a box 40 wide and 1 high, centred at y -0.5, so its top lies at y 0, where
        // the player's default 1-high box, centred at 0.5, stands.
        GameObject ground = new GameObject("Ground") { layer = GroundLayer };
        ground.transform.position = new Vector3(0, -0.5f);
        ground.AddComponent<BoxCollider2D>().size = new Vector2(40, 1);

        GameObject sword = new GameObject("Sword");
        // Destroy removes the sword from the scene's objects, so Find and the frames skip it,
        // while player.sword still lets Instantiate copy it.
        UnityEngine.Object.Destroy(sword); // a prefab: an asset that Instantiate copies, not an object of the scene

        GameObject playerObject = new GameObject("Player");
        playerObject.transform.position = new Vector3(0, 0.5f);
        playerObject.AddComponent<BoxCollider2D>();
        playerObject.AddComponent<Rigidbody2D>();
        playerObject.AddComponent<Animator>();
        playerObject.AddComponent<SpriteRenderer>();
        // Only the ground is cast against when falling.
        playerObject.AddComponent<Controller2D>().collisionMask = 1 << GroundLayer;
        Player player = playerObject.AddComponent<Player>();
        player.hp = 10;
        player.attackRange = 1;
        player.hitDamage = 2;
        player.enemyLayer = 1 << EnemyLayer;
        player.sword = sword.transform;
        player.swordSpawns = 3;

        GameObject bar = new GameObject("HPBar");
        HPBar hpBar = bar.AddComponent<HPBar>();
        hpBar.hpbar = bar.transform;
        hpBar.slider = bar.AddComponent<Slider>();
        hpBar.initLocal = new Vector3(1, 1, 1);

        // The enemy's box spans x 1.5 to 2.5. Having no Rigidbody2D, the enemy gets no collision
        // messages; only the player does.
        GameObject enemyObject = new GameObject("Enemy") { tag = "Enemy", layer = EnemyLayer };
        enemyObject.transform.position = new Vector3(2, 0.5f);
        enemyObject.AddComponent<BoxCollider2D>();
        Enemy enemy = enemyObject.AddComponent<Enemy>();
        enemy.hp = 3;
        enemy.hpBar = hpBar;

        // Each point gets its own GameObject so that the route holds Transforms, as an inspector
        // list would.
        new GameObject("Route").AddComponent<Route>().controlPoints = new[] { new Vector3(-6, 2), new Vector3(-4, 5), new Vector3(4, 5), new Vector3(6, 2) }
            .Select(point =>
            {
                Transform controlPoint = new GameObject("Control point").transform;
                controlPoint.position = point;
                return controlPoint;
            }).ToArray();
    }
}
