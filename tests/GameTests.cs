/*
 * Runs the game's scripts through the engine's loop under xUnit. Each test builds a few boxes with
 * the Box helper, holds keys through Input.held and advances time with Tick (0.02 s) or Run. It
 * then checks positions, velocities, objects found by tag and which screen is active. The
 * constructor resets the engine and makes a fresh LogicScript whose two screens start inactive, so
 * activeSelf turning true shows which one the game switched on.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in engine is shared static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private readonly LogicScript logic;

    public GameTests()
    {
        // Clear empties the shared object list, contacts and held keys and resets time, so nothing
        // from an earlier test takes part; this shared state is why parallel runs are off.
        Engine.Clear();
        logic = new GameObject { tag = "Logic" }.AddComponent<LogicScript>();
        logic.gameOverScreen = Prefab("");
        logic.winScreen = Prefab("");
    }

    private static GameObject Box(string tag, float x, float y, float width = 1, float height = 1, bool body = false)
    {
        GameObject box = new GameObject { tag = tag };
        box.transform.position = new Vector3(x, y);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        if (body)
        {
            box.AddComponent<Rigidbody2D>().gravityScale = 5;
        }
        return box;
    }

    private static GameObject Prefab(string tag)
    {
        GameObject prefab = new GameObject { tag = tag };
        prefab.SetActive(false);
        return prefab;
    }

    private static Personaje Player(float x, float y) => Box("Player", x, y, 1, 2, true).AddComponent<Personaje>();

    [Theory]
    [InlineData("Floor")]
    [InlineData("Platform")]
    public void ArrowsWalkAndUpJumpsOnlyFromTheGround(string ground)
    {
        // The floor's top is at y 0, and the 2 high player starts at 0.9, so the first Tick's fall
        // makes the boxes overlap and the engine rests the player at y 1 with zero velocity.
        Box(ground, 0, -1, 100, 2);
        Personaje player = Player(0, 0.9f);
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Engine.Tick();
        Assert.True(player.isTouchingGround);
        Input.held.Add(KeyCode.RightArrow);
        Engine.Tick();
        // 0.4 is one 0.02 s Tick at 20 units a second.
        Assert.Equal(0.4f, player.transform.position.x, 3);
        Input.held.Clear();
        Input.held.Add(KeyCode.LeftArrow);
        Engine.Tick();
        Assert.Equal(0f, player.transform.position.x, 3);
        Input.held.Add(KeyCode.UpArrow);
        Engine.Tick();
        Assert.Equal(-20, body.velocity.x);
        float rising = body.velocity.y;
        Engine.Tick();
        Assert.True(body.velocity.y < rising);
        Input.held.Clear();
        Engine.Run(1.5f);
        Assert.True(player.isTouchingGround);
    }

    [Theory]
    [InlineData("Blade")]
    [InlineData("Wall")]
    [InlineData(null)]
    public void BladeWallOrFallShowsGameOver(string killer)
    {
        Personaje player = Player(0, killer == null ? -18 : 0);
        if (killer != null)
        {
            // A 1 by 1 box at the player's centre overlaps from the first Tick, and as neither is
            // a trigger the player's scripts get OnCollisionEnter2D with it.
            Box(killer, 0, 0);
        }
        else
        {
            Input.held.Add(KeyCode.LeftArrow);
        }
        Engine.Run(0.3f);
        Assert.True(logic.gameOverScreen.activeSelf);
        Assert.False(player.isAlive);
        Assert.Equal(killer == null, player.transform.position.x > -1000000f);
    }

    [Fact]
    public void EndingTriggerWinsOnceAndBladesNoLongerKill()
    {
        Personaje player = Player(0, 0);
        // The new overlap with a trigger sends OnTriggerEnter2D, with the trigger's collider, to
        // the player's scripts instead of a collision.
        Box("Ending trigger", 0, 0).GetComponent<BoxCollider2D>().isTrigger = true;
        Engine.Tick();
        Assert.True(logic.winScreen.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ending trigger"));
        Box("Blade", player.transform.position.x, player.transform.position.y);
        Engine.Tick();
        Assert.False(logic.gameOverScreen.activeSelf);
    }

    [Fact]
    public void BladeSpawnerDropsOneAtOnceThenOneEveryFourToSixSeconds()
    {
        BladeSpawnerScript spawner = new GameObject().AddComponent<BladeSpawnerScript>();
        spawner.transform.position = new Vector3(3, 50);
        spawner.blade1 = Prefab("1");
        spawner.blade2 = Prefab("2");
        spawner.blade3 = Prefab("3");
        GameObject[] Blades() => new[] { "1", "2", "3" }.SelectMany(GameObject.FindGameObjectsWithTag).ToArray();
        Engine.Tick();
        Assert.Single(Blades());
        // The clock stands at 0.02 s after the first Tick, 3.92 s after 195 more and 6.22 s after
        // 115 more, so a gap of 4 to 6 s after the first blade puts the second between the two
        // checks.
        Engine.Run(3.9f);
        Assert.Single(Blades());
        Engine.Run(2.3f);
        Assert.Equal(2, Blades().Length);
        Assert.All(Blades(), blade => Assert.InRange(blade.transform.position.x, -7, 13));
        spawner.activated = false;
        Engine.Run(7);
        Assert.Equal(2, Blades().Length);
    }

    [Fact]
    public void BladeFallsSpinningUntilTheFloorDestroysItOrAPlatformStopsIt()
    {
        Box("Floor", 0, 0);
        Box("Platform", 10, 0);
        Box("Final Platform", 20, 0);
        // Run(0.04) is two Ticks, so a turn of 40 means 20 a Tick.
        BladeMovementScript[] blades = new[] { 0, 10, 20 }.Select(x => Box("Blade", x, 5, 1, 1, true).AddComponent<BladeMovementScript>()).ToArray();
        Engine.Run(0.04f);
        Assert.All(blades, blade => Assert.True(blade.transform.position.y < 5 && blade.transform.rotation.eulerAngles.z == 40));
        Engine.Run(3);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Blade").Length);
        foreach (BladeMovementScript blade in blades.Skip(1))
        {
            Vector3 at = blade.transform.position;
            Quaternion turned = blade.transform.rotation;
            Engine.Tick();
            Assert.Equal(at.y, blade.transform.position.y);
            Assert.Equal(turned.eulerAngles.z, blade.transform.rotation.eulerAngles.z);
            Assert.Equal(1, blade.GetComponent<Rigidbody2D>().gravityScale);
        }
    }

    [Fact]
    public void EnemySpawnerDropsOneEnemigoASecondNearIt()
    {
        ListaEnemigos spawner = new GameObject().AddComponent<ListaEnemigos>();
        spawner.transform.position = new Vector3(3, 50);
        typeof(ListaEnemigos).GetField("enemigo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(spawner, Prefab("Enemy"));
        // Run(3.1) is 155 Ticks, 3.1 s, time for one enemy a second; each must land within 4.5 of
        // the spawner's x of 3.
        Engine.Run(3.1f);
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        Assert.Equal(3, enemies.Length);
        Assert.All(enemies, enemy => Assert.InRange(enemy.transform.position.x, -2, 7));
    }

    [Fact]
    public void EnemigoOnAPlatformGoesASecondLaterAndIsPushedLeftWhenSpinning()
    {
        // The platform's top is at 0.5, so each 1 high enemy at y 1 overlaps it once gravity moves
        // it, is rested back at y 1 and gets OnCollisionEnter2D.
        Box("Platform", 0, 0, 20, 1);
        Enemigo[] enemies = new[] { -6, -2, 2, 6 }.Select(x => Box("Enemy", x, 1, 1, 1, true).AddComponent<Enemigo>()).ToArray();
        Engine.Tick();
        Assert.All(enemies, enemy => Assert.Equal(enemy.transform.rotation.eulerAngles.z != 0 ? -2f : 0f, enemy.GetComponent<Rigidbody2D>().velocity.x));
        // The clock stands at 0.92 s here and 1.12 s after the next Run, bracketing the one
        // second.
        Engine.Run(0.9f);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Engine.Run(0.2f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PlatformGoesToPosition1AndTurnsBackAtItsFixedX(bool first)
    {
        GameObject platform = Box("Platform", 0, 0, 4, 1);
        Transform child = Box("", 0, 1).transform;
        child.parent = platform.transform;
        // dynamic lets one body drive both script types through their same-named members; a
        // missing one fails only at run time.
        dynamic script = first ? platform.AddComponent<Platform1MovementScript>() : platform.AddComponent<Platform2Script>();
        float side = first ? 1 : -1;
        script.position1 = Box("", 5 * side, 0).transform;
        script.position2 = Box("", -20 * side, 0).transform;
        script.minSpeed = script.maxSpeed = 10f;
        // Ten Ticks at speed 10 cover 2 units toward position1; the child, parented above, keeps
        // its offset and follows.
        Engine.Run(0.2f);
        Assert.Equal(2 * side, platform.transform.position.x, 3);
        Assert.Equal(platform.transform.position.x, child.position.x, 3);
        Engine.Run(0.3f);
        Assert.True(script._switch);
        Engine.Run(2.3f);
        Assert.False(script._switch);
        Assert.InRange(platform.transform.position.x * side, -17.5f, -15);
    }

    [Fact]
    public void OnlyTheFirstAudioPlayerManagerPlays()
    {
        AudioSource[] sources = new AudioSource[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject music = new GameObject { tag = "Music" };
            sources[i] = music.AddComponent<AudioSource>();
            music.AddComponent<AudioPlayerManager>();
        }
        Engine.Tick();
        Assert.True(sources[0].isPlaying);
        Assert.False(sources[1].isPlaying);
        // Destroyed or inactive objects leave FindGameObjectsWithTag at once in this engine, so
        // one result shows the second music object is gone after a single Tick.
        Assert.Single(GameObject.FindGameObjectsWithTag("Music"));
    }
}
