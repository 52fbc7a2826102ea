// The host's part: builds the scene that Unity would load, runs frames on typed input, prints them.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// The parent is set before localPosition because the parent setter keeps the world position;
    /// assigning it first makes x and y offsets from the parent. For example, Helth_Bar sits 4.5
    /// above zombi wherever zombi stands. A null parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null, float scaleX = 1, float scaleY = 1)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        (g.transform.localPosition, g.transform.localScale) = (new Vector3(x, y), new Vector3(scaleX, scaleY, 1));
        return g;
    }

    static void Box(GameObject g, float width, float height, bool trigger)
    {
        var box = g.AddComponent<BoxCollider2D>();
        (box.size, box.isTrigger) = (new Vector2(width, height), trigger);
    }

    public static void Build()
    {
        // Reset gives a fresh frame count and object list, so Build can run again, as every test
        // does; Input's axes and presses are not touched here.
        Engine.Reset();
        var bulit = Make("bulit", 0, 0);
        bulit.tag = "Bulit";
        bulit.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(bulit, 0.2f, 0.2f, true);
        bulit.AddComponent<Bulit>().Speed = 20;

        var zombi = Make("zombi", 0, 0);
        zombi.tag = "zombi";
        zombi.AddComponent<Rigidbody2D>().freezeRotation = true;
        Box(zombi, 1, 3, true);
        var zombiMove = zombi.AddComponent<ZombiMove>();
        (zombiMove.speed, zombiMove.JumpPower, zombiMove.RayCastDistanse, zombiMove.RayCastdowner, zombiMove.WallLayer) = (1, 3, 2, 0.1f, 1 << 8);
        zombiMove.Helth_Bar = Make("Helth_Bar", 0, 4.5f, zombi, 1, 0.3f);
        var hed = Make("hed", 0, 3.5f, zombi);
        Box(hed, 1, 1, true);
        var zombiHed = hed.AddComponent<ZombiHed>();
        (zombiHed.Zombi, zombiHed.look, zombiHed.HedThrowMaxForce, zombiHed.BloodSpray) = (zombiMove, 1, 5, Make("BloodSpray", 0.5f, 0, hed));
        var body = Make("body", 0, 1.5f, zombi);
        Box(body, 1, 3, true);
        body.AddComponent<ZombiBody>().Zombi = zombiMove;
        // The prefabs stay out of the scene.
        Engine.objects.Clear();

        // Clearing the list hides bulit and zombi, children included, from Find, tag lookups and
        // frames. The references kept in move.bulit and spawner.zombi can still be cloned, and
        // each clone adds itself back to the list.
        var player = Make("Police_Simi_Man", 0, 0, null, 0.4f, 0.4f);
        Box(player, 2, 4, false);
        var move = player.AddComponent<PlayerMove>();
        (move.Rigidbody, move.Speed, move.Jump, move.DISX, move.DISY, move.bulit) = (player.AddComponent<Rigidbody2D>(), 5, 5, 2, 2, bulit);
        move.gunROT = Make("gun", 0, 5, player);
        (move.bulitSpawn, move.fbs) = (Make("bulitSpawn", -4, 0, move.gunROT).transform, Make("fbs", -5, 0, move.gunROT));
        (move.pointer, move.Player_HelthBar) = (Make("pointer", 0, 0), Make("Player_HelthBar", 0, 6, null, 2, 0.75f));
        move.Cameraa = Make("Main Camera", 0, 0).AddComponent<Camera>().transform;

        var spawner = Make("spawner", 0, 0).AddComponent<ZombiSpawner>();
        (spawner.zombi, spawner.spawnZombi) = (zombi, new[] { 10, 12, 14, 16 }.Select(x => Make("spawn" + x, x, 0)).ToArray());
        var wall = Make("wall", 5, 0);
        wall.layer = 8;
        Box(wall, 0.5f, 0.4f, false);
    }

    // Runs one input line, "N H J F X Y" (README.md), and prints the scene.
    public static void Step(string line)
    {
        // Anything that fails to parse becomes NaN, so a line runs only with exactly six numbers;
        // otherwise no frame runs and nothing changes.
        var v = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.TryParse(s, out var f) ? f : float.NaN).ToArray();
        if (v.Length != 6 || v.Any(float.IsNaN))
        {
            Console.WriteLine("skipped, not N H J F X Y: " + line);
            return;
        }
        (Input.axes["Horizontal"], Input.mousePosition) = (v[1], new Vector3(v[4], v[5]));
        // The axis and mouse position persist until the next line. The Space and button 0 presses
        // are cleared at the end of Engine.Frame, so they reach only the first of the N frames.
        // Only an exact 1 counts as pressed.
        if (v[2] == 1)
            Input.pressed.Add(KeyCode.Space);
        if (v[3] == 1)
            Input.pressed.Add(0);
        // N need not be whole: 2.5 runs three frames, and 0 or less runs none but still prints.
        for (int i = 0; i < v[0]; i++)
            Engine.Frame();
        Console.WriteLine($"time {Engine.time:F2}");
        // Only objects active in the hierarchy print. For each script, only the public primitive
        // fields declared on its own class are listed, so inherited ones such as enabled are left
        // out.
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
            Console.WriteLine($"  {g.name} at {g.transform.position} angle {g.transform.rotation.eulerAngles.z:F1} scale {g.transform.localScale}" + string.Concat(g.GetComponents<MonoBehaviour>()
                .SelectMany(b => b.GetType().GetFields().Where(f => f.FieldType.IsPrimitive && f.DeclaringType == b.GetType()).Select(f => $" {f.Name}={f.GetValue(b)}"))));
        // Gizmo lines are cleared before each frame's OnDrawGizmos, so these come from the last
        // frame only.
        Engine.lines.ForEach(l => Console.WriteLine($"  gizmo {l.color} line {l.from} to {l.to}"));
    }

    public static void Main()
    {
        Build();
        Console.WriteLine("Type lines of N H J F X Y (README.md).");
        // Runs until standard input ends; the scene is built once, so state carries across lines.
        for (string line; (line = Console.ReadLine()) != null;)
            Step(line);
    }
}
