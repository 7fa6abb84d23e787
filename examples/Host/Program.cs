// The host: it does the engine's part. It builds each scene that the game loads (the objects the
// code looks up by name and the inspector values it reads), runs the frames at a fixed step, and
// passes typed input lines to the game, one input each:
//   click PATH | press PATH | release PATH | type PATH TEXT | drag X1 Y1 X2 Y2 | key escape
//   wait SECONDS | screen | board | sounds | quit
using System;
using System.Linq;
using UnityEngine;

static class Program
{
    const float Step = 1f / 30f;

    static int Main()
    {
        Engine.SceneBuilder = Scenes.Build;
        Application.LoadLevel("dlgBegin");
        Frames(1);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            switch (a[0])
            {
                case "click": Send(a[1], "OnClick", null); break;
                case "press": Send(a[1], "OnPress", true); break;
                case "release": Send(a[1], "OnPress", false); break;
                case "type": Target(a[1])?.GetComponent<UIInput>().value = string.Join(" ", a.Skip(2)); break;
                case "key": Input.KeyUp(KeyCode.Escape); break;
                case "drag": Drag(a.Skip(1).Select(float.Parse).ToArray()); break;
                case "wait": Frames((int)Math.Round(float.Parse(a[1]) / Step)); continue;
                case "screen": Console.Write(Engine.Screen()); continue;
                case "board": Console.Write(Scenes.Board()); continue;
                case "sounds": Console.WriteLine("played: " + string.Join(", ", AudioSource.Played)); AudioSource.Played.Clear(); continue;
                case "quit": Engine.QuitRequested = true; continue;
                default: Console.WriteLine("unknown input: " + a[0]); continue;
            }
            Frames(1);
        }
        Engine.Quit();
        return 0;
    }

    static GameObject Target(string path)
    {
        GameObject go = Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && (Engine.Path(g) == path || Engine.Path(g).EndsWith("/" + path)));
        if (go == null) Console.WriteLine("no active object " + path);
        return go;
    }

    static void Send(string path, string message, object value)
    {
        GameObject go = Target(path);
        if (go != null) go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>Mouse down at the first world point, moved over a few frames, up at the second.</summary>
    static void Drag(float[] p)
    {
        var from = new Vector3(p[0], p[1], 0);
        var to = new Vector3(p[2], p[3], 0);
        for (int i = 0; i <= 4; i++) { Input.Feed(Vector3.Lerp(from, to, i / 4f), true); Frames(1); }
        Input.Feed(to, false);
    }

    /// <summary>Runs n frames; each sleeps a moment so that replies from the network can arrive.</summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.QuitRequested; i++)
        {
            Engine.Tick(Step);
            Input.EndFrame();
            System.Threading.Thread.Sleep(2);
        }
    }
}
