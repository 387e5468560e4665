// Does the part of Unity's scene on the stand-in engine: builds one level from the game's scripts,
// then holds each key named on the command line as key:seconds (right, left, up; any other word
// holds no key) and prints what is in play.
using System.Globalization;
using System.Reflection;
using UnityEngine;

// Point makes an empty object at a place, and Box gives it a tag and a box collider of that size
// centred on it. Prefab turns a 1 by 1 box with a body and one script into an inactive template
// for a spawner to copy. Every object is built before the key loop first runs the engine, so the
// scripts of all active objects get Start on the same first Tick.
Transform Point(float x, float y)
{
    Transform point = new GameObject().transform;
    point.position = new Vector3(x, y);
    return point;
}

GameObject Box(string tag, float x, float y, float width, float height)
{
    GameObject box = Point(x, y).gameObject;
    box.tag = tag;
    box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    return box;
}

// It is switched off after its script is added, so the script gets Awake but no Start or updates,
// while copies made from it come out active.
GameObject Prefab<T>(string tag) where T : Component, new()
{
    GameObject prefab = Box(tag, 0, 0, 1, 1);
    prefab.AddComponent<Rigidbody2D>();
    prefab.AddComponent<T>();
    prefab.SetActive(false);
    return prefab;
}

LogicScript logic = new GameObject { tag = "Logic" }.AddComponent<LogicScript>();
logic.gameOverScreen = new GameObject();
logic.winScreen = new GameObject();
logic.gameOverScreen.SetActive(false);
logic.winScreen.SetActive(false);
GameObject music = new GameObject();
music.AddComponent<AudioSource>();
music.AddComponent<AudioPlayerManager>();

Box("Floor", 0, -10, 60, 2);
Box("Wall", -31, -5, 2, 12);
Platform1MovementScript platform1 = Box("Platform", -10, -4, 4, 1).AddComponent<Platform1MovementScript>();
platform1.position1 = Point(-5, -4);
platform1.position2 = Point(-20, -4);
platform1.minSpeed = 2;
platform1.maxSpeed = 4;
Platform2Script platform2 = Box("Platform", 10, -4, 4, 1).AddComponent<Platform2Script>();
platform2.position1 = Point(5, -4);
platform2.position2 = Point(20, -4);
platform2.minSpeed = 2;
platform2.maxSpeed = 4;
GameObject ending = Box("Ending trigger", 26, -4.5f, 2, 2);
ending.GetComponent<BoxCollider2D>().isTrigger = true;
// Parenting keeps the trigger's world place, 1.5 above the final platform's centre, so it rides
// along if that platform moves.
ending.transform.parent = Box("Final Platform", 26, -6, 6, 1).transform;

BladeSpawnerScript blades = Point(0, 60).gameObject.AddComponent<BladeSpawnerScript>();
blades.blade1 = Prefab<BladeMovementScript>("Blade");
blades.blade2 = Prefab<BladeMovementScript>("Blade");
blades.blade3 = Prefab<BladeMovementScript>("Blade");
ListaEnemigos enemies = Point(12, 15).gameObject.AddComponent<ListaEnemigos>();
// The field is not public, so it is set by name through reflection; if it is renamed, GetField
// gives null and SetValue throws.
typeof(ListaEnemigos).GetField("enemigo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(enemies, Prefab<Enemigo>("Enemy"));

GameObject player = Box("Player", -25, -8, 1, 2);
player.AddComponent<Rigidbody2D>().gravityScale = 5;
player.AddComponent<Personaje>();

foreach (string step in args)
{
    string[] keyAndSeconds = step.Split(':');
    KeyCode? key = keyAndSeconds[0] switch { "right" => KeyCode.RightArrow, "left" => KeyCode.LeftArrow, "up" => KeyCode.UpArrow, _ => null };
    // Clearing first releases the previous step's key, so each step holds at most one.
    Input.held.Clear();
    if (key != null)
    {
        Input.held.Add(key.Value);
    }
    // The invariant culture reads "0.5" the same everywhere, and Run does round(seconds / 0.02)
    // Ticks, so "right:1.5" gives 75; a step with no colon has no [1] and throws here.
    Engine.Run(float.Parse(keyAndSeconds[1], CultureInfo.InvariantCulture));
    Vector3 at = player.transform.position;
    System.Console.WriteLine($"{step}: player at ({at.x:0.0}, {at.y:0.0}), {GameObject.FindGameObjectsWithTag("Blade").Length} blades, {GameObject.FindGameObjectsWithTag("Enemy").Length} enemies");
}
System.Console.WriteLine(logic.winScreen.activeSelf ? "You win" : logic.gameOverScreen.activeSelf ? "Game over" : "The game goes on");
