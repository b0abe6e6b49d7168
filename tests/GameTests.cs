/*
 * Plays the level built by Program frame by frame through PlayerLoop and checks movement, jumping,
 * attacks, contact damage, crouching, sword spawns and reloading, as well as the health bar, the
 * two validators and the gizmo output. Each test reads the game's state only through Find,
 * GetComponent and the public getters, after feeding held keys one frame at a time.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene is static, so all tests stay in this one class, which xunit runs one test at a time.
public class GameTests
{
    /// <summary>
    /// The player is looked up on each access, so a reload by R yields the new player rather than a
    /// stale one.
    /// </summary>
    private static Player player => GameObject.Find("Player").GetComponent<Player>();

    /// <summary>
    /// xunit builds a new instance for each test, so every test starts from a freshly loaded level;
    /// the first frame runs every Start, which sets the enemy's bar to its maximum.
    /// </summary>
    public GameTests()
    {
        Program.Load();
        Play(1);
    }

    private static void Play(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.Frame(keys);
        }
    }

    [Fact]
    public void RunsRightThenLeft()
    {
        Play(20, KeyCode.RightArrow);
        float right = player.transform.position.x;
        Assert.True(right > 1);
        Assert.Equal(Player.State.Run, player.GetState());
        Assert.True(player.GetFaceRight());

        Play(20, KeyCode.LeftArrow);
        Assert.True(player.transform.position.x < right);
        Assert.Equal(Player.State.Run, player.GetState());
        Assert.False(player.GetFaceRight());
        Assert.True(player.transform.localScale.x < 0);
    }

    [Fact]
    public void JumpsDoubleJumpsAndLands()
    {
        Animator ani = player.GetComponent<Animator>();
        Play(1, KeyCode.UpArrow);
        Assert.Equal(Player.State.Jump, player.GetState());
        Assert.True(ani.GetBool("Jump"));
        Play(5);
        Play(1, KeyCode.UpArrow);
        Assert.Equal(Player.State.DoubleJump, player.GetState());
        Assert.True(ani.GetBool("Sword Jump"));

        Play(25);
        Assert.False(ani.GetBool("Sword Jump"));
        Assert.True(ani.GetBool("Jump"));

        Play(40);
        Assert.Equal(Player.State.Idle, player.GetState());
        // The ground's top at 0 plus half the 1-high box gives 0.5, compared to 3 decimals.
        Assert.Equal(0.5, player.transform.position.y, 3);
        Assert.False(ani.GetBool("Jump"));
    }

    [Fact]
    public void SwingsHitTheEnemyOnceEachUntilItIsGone()
    {
        Enemy enemy = GameObject.Find("Enemy").GetComponent<Enemy>();
        Play(1, KeyCode.Z);
        Assert.Equal(Player.State.Attack, player.GetState());
        Play(24);
        // 3 hp less the hitDamage of 2 leaves 1. A second swing takes it to -1, and since that is
        // at or below 0 the enemy is destroyed.
        Assert.Equal(1, enemy.hp);
        Assert.Equal(1, GameObject.Find("HPBar").GetComponent<Slider>().value);

        Play(1, KeyCode.Z);
        Play(24);
        Assert.Null(GameObject.Find("Enemy"));
    }

    [Fact]
    public void WalkingIntoTheEnemyCostsThreeHpOnce()
    {
        Play(30, KeyCode.RightArrow);
        Assert.True(player.transform.position.x > 3);
        // The player's 10 hp less 3 gives 7; OnCollisionEnter2D is sent only when the pair starts
        // touching, so staying in contact does not repeat the damage.
        Assert.Equal(7, player.hp);
    }

    [Fact]
    public void HPBarEndsFullAboveTheOldMaximumAndMirrorsForNegativeX()
    {
        HPBar hpBar = GameObject.Find("HPBar").GetComponent<HPBar>();
        hpBar.SetMaxHealth(5);
        // 5 is above the old maximum of 3, and Slider clamps value to maxValue, so reading 5 shows
        // the maximum was raised as well.
        Assert.Equal(5, hpBar.slider.value);
        hpBar.SetLocalScale(new Vector3(-2, 0));
        // With initLocal.x of 1 from Build, a negative x of -2 gives -1.
        Assert.Equal(-1, hpBar.transform.localScale.x);
    }

    [Fact]
    public void DigitValidatorAppendsDigitsAndRejectsTheRest()
    {
        TMP_InputValidator validator = new TMP_DigitValidator();
        string text = "";
        int pos = 0;
        Assert.Equal('4', validator.Validate(ref text, ref pos, '4'));
        Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'a'));
        Assert.Equal('2', validator.Validate(ref text, ref pos, '2'));
        // The rejected 'a' left both the text and the caret unchanged.
        Assert.Equal(("42", 2), (text, pos));
    }

    [Fact]
    public void PhoneNumberValidatorFormatsWhileTyping()
    {
        TMP_InputValidator validator = new TMP_PhoneNumberValidator();
        string text = "";
        int pos = 0;
        foreach (char ch in "5551234567")
        {
            Assert.Equal(ch, validator.Validate(ref text, ref pos, ch));
        }
        // Ten digits grow into 14 characters once the parentheses, space and hyphen are added,
        // with the caret at the end.
        Assert.Equal(("(555) 123-4567", 14), (text, pos));
        Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'x'));
        Assert.Equal("(555) 123-4567", text);
    }

    [Fact]
    public void CrouchingHidesAndHoldsThePlayer()
    {
        float x = player.transform.position.x;
        Play(5, KeyCode.LeftShift, KeyCode.RightArrow);
        Assert.Equal(Player.State.Crouch, player.GetState());
        Assert.True(player.GetInvisible());
        Assert.Equal(0.4f, player.GetComponent<SpriteRenderer>().color.a);
        // Crouching holds the player in place even while the right arrow is held.
        Assert.Equal(x, player.transform.position.x);

        Play(1);
        Assert.Equal(Player.State.Idle, player.GetState());
        Assert.False(player.GetInvisible());
        Assert.Equal(1f, player.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void XSpawnsTheSwordsOncePerLevelLoad()
    {
        int count = PlayerLoop.objects.Count;
        Play(1, KeyCode.X);
        // A frame with no keys between the presses makes GetKeyDown true again for the second X.
        Play(1);
        Play(1, KeyCode.X);
        // The three objects match swordSpawns; the second press adds none.
        Assert.Equal(count + 3, PlayerLoop.objects.Count);
        Assert.All(PlayerLoop.objects.Where(o => o.name == "Sword"), sword => Assert.Equal(player.transform.position, sword.transform.position));
    }

    [Fact]
    public void RReloadsTheLevel()
    {
        Play(20, KeyCode.RightArrow);
        Play(1, KeyCode.R);
        Play(1);
        Assert.Equal(new Vector3(0, 0.5f), player.transform.position);
        // These values are what Build sets.
        Assert.Equal(10, player.hp);
    }

    [Fact]
    public void GizmosDrawTheRouteAndTheAttackCircle()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Gizmos print through Debug.Log to Console.Out, so that stream is captured and then put
        // back.
        Console.SetOut(output);
        PlayerLoop.DrawGizmos();
        Console.SetOut(console);
        string[] lines = output.ToString().Split(Environment.NewLine);

        Assert.EndsWith(") sphere at (-6.00, 2.00, 0.00) radius 0.25", lines.First(line => line.Contains(") sphere at")));
        Assert.Equal(2, lines.Count(line => line.Contains(" line from ")));
        // RGBA(1, 0, 0, 1) is Color.red, and radius 1 is attackRange from Build.
        Assert.Contains("Gizmos: RGBA(1, 0, 0, 1) wire sphere at (1.00, 0.50, 0.00) radius 1", lines);
    }
}
