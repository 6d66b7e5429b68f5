/*
 * Stands in for the engine host: it builds the scene, then runs one loop that carries out typed
 * command lines between frames. A background thread reads standard input into a concurrent queue,
 * and the main loop carries out every waiting line before it advances another frame. Frame runs
 * the engine once and ages the simulated touches and mouse flags, so a touch begins or moves for
 * exactly one frame. It then sleeps to keep near 60 frames a second. Commands such as click,
 * touch, type and send reach the scene through Find, which looks objects up by name.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

// The start: does the host's part. It builds the scene, runs the engine's frame loop at about 60
// frames a second, and takes typed commands on standard input (see README).
public class Host
{
    /// <summary>
    /// When false, Frame skips its sleep and frames run as fast as they can.
    /// </summary>
    public bool Paced;
    readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// Target time of the next frame in stopwatch milliseconds; it starts at zero and grows by
    /// 1000/60 each paced frame.
    /// </summary>
    double next;
    readonly List<Touch> fingers = new List<Touch>();
    int fingerIds;
    /// <summary>
    /// Written by the reader thread and read by the main loop, so it is volatile and the main loop
    /// sees the change.
    /// </summary>
    static volatile bool inputEnded;

    static void Main()
    {
        Scene.Build();
        var host = new Host { Paced = true };
        var lines = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
            // Set only after the last line is queued, so once this is true nothing new can enter
            // the queue.
            inputEnded = true;
        }) { IsBackground = true }.Start();
        while (true)
        {
            // The flag is read before the dequeue. A true flag with an empty queue then proves no
            // line is left; reading it after a failed dequeue could lose a line queued in between.
            bool ended = inputEnded;
            if (lines.TryDequeue(out string line)) host.Do(line);
            else if (ended) return;
            else host.Frame();
        }
    }

    public static GameObject Find(string name)
    {
        // Among objects with the same name, an active one wins; it returns null when none matches.
        return Engine.Objects(false).Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
    }

    public void Frame()
    {
        Input.touches = fingers.ToArray();
        Engine.Frame();
        // Mouse down and up are edge flags, so they are cleared after the one frame that saw them.
        Input.mouseDown = new bool[3];
        Input.mouseUp = new bool[3];
        // Fingers lifted by Hold are seen as Ended for one frame, then dropped, and the rest turn
        // Stationary.
        fingers.RemoveAll(t => t.phase == TouchPhase.Ended);
        for (int i = 0; i < fingers.Count; i++) fingers[i] = Finger(fingers[i].fingerId, fingers[i].position.x, TouchPhase.Stationary);
        if (!Paced) return;
        // If the host falls behind, the target is held at most 100 ms in the past. After a 500 ms
        // stall, about six frames then run without sleeping, not thirty.
        next = Math.Max(next + 1000.0 / 60, clock.Elapsed.TotalMilliseconds - 100);
        int sleep = (int)(next - clock.Elapsed.TotalMilliseconds);
        if (sleep > 0) Thread.Sleep(sleep);
    }

    public void Wait(float seconds)
    {
        // The seconds become a whole number of 60 Hz frames: 0.5 runs 30 frames and 0.01 runs 1.
        for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
    }

    static Touch Finger(int id, float x, TouchPhase phase)
    {
        return new Touch { fingerId = id, position = new Vector2(x, Screen.height / 2f), phase = phase };
    }

    // The fingers held from now on: one on each half that is named.
    void Hold(bool left, bool right)
    {
        var wanted = new List<float>();
        if (left) wanted.Add(Screen.width / 4f);
        if (right) wanted.Add(Screen.width * 3 / 4f);
        for (int i = 0; i < fingers.Count; i++)
        {
            // A held finger stays only if its x matches a wanted half; otherwise it is ended.
            // Exact float comparison works because both sides come from the same expressions. Any
            // word other than left, right or both lifts every finger.
            if (!wanted.Remove(fingers[i].position.x)) fingers[i] = Finger(fingers[i].fingerId, fingers[i].position.x, TouchPhase.Ended);
        }
        foreach (float x in wanted) fingers.Add(Finger(++fingerIds, x, TouchPhase.Began));
    }

    public void Do(string line)
    {
        // At most three words: the third keeps the rest of the line, spaces included, for type and
        // send.
        string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                case "click": Click(w[1]); break;
                case "touch": Hold(w[1] == "left" || w[1] == "both", w[1] == "right" || w[1] == "both"); break;
                case "move":
                    // Moves the first finger not yet lifted. With no finger held the index is -1,
                    // and the error is reported below.
                    int one = fingers.FindIndex(t => t.phase != TouchPhase.Ended);
                    fingers[one] = Finger(fingers[one].fingerId, w[1] == "left" ? Screen.width / 4f : Screen.width * 3 / 4f, TouchPhase.Moved);
                    break;
                case "mouse": (w[2] == "down" ? Input.mouseDown : Input.mouseUp)[int.Parse(w[1])] = true; break;
                case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "type": Find(w[1]).GetComponent<UILabel>().text = w.Length > 2 ? w[2] : ""; break;
                case "send":
                    string[] call = w[2].Split(new[] { ' ' }, 2);
                    Find(w[1]).SendMessage(call[0], call.Length > 1 ? call[1] : null);
                    break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e)
        {
            // A missing word, an unknown object or a bad number comes here; the command is skipped
            // and the loop goes on.
            Console.WriteLine("cannot do: " + line + " (" + e.Message + ")");
        }
    }

    // An NGUI click: the OnClick message, refused when the object is inactive or its collider is off.
    public bool Click(string name)
    {
        GameObject go = Find(name);
        BoxCollider box = go == null ? null : go.GetComponent<BoxCollider>();
        // An object without a BoxCollider is still clicked; only a disabled collider refuses.
        if (go == null || !go.activeInHierarchy || box != null && !box.enabled)
        {
            Console.WriteLine("click refused: " + name);
            return false;
        }
        go.SendMessage("OnClick");
        return true;
    }

    static void Show()
    {
        foreach (GameObject go in Engine.Objects(true))
        {
            var line = new StringBuilder();
            // Indents two spaces per ancestor, so the printout shows the hierarchy.
            for (Transform t = go.transform.parent; t != null; t = t.parent) line.Append("  ");
            line.Append(go.name).Append(' ').Append(go.transform.localPosition);
            foreach (Component c in go.components)
            {
                if (c is UILabel label) line.Append(" text=\"").Append(label.text).Append('"').Append(label.gradientTop.Equals(Color.red) ? " red" : "");
                if (c is UISprite sprite) line.Append(" sprite=").Append(sprite.spriteName).Append(" fill=").Append(sprite.fillAmount.ToString("0.00"));
                if (c is UITexture texture) line.Append(" uv=").Append(texture.uvRect);
                if (c is UIButton button) line.Append(" button=").Append(button.normalSprite);
                if (c is AudioSource source) line.Append(source.isPlaying ? " plays=" + source.clip.name + " volume=" + source.volume : " silent");
                if (c is Camera camera) line.Append(" rect=").Append(camera.rect).Append(" size=").Append(camera.orthographicSize.ToString("0.###"));
            }
            Console.WriteLine(line);
        }
    }
}
