using System;
using System.Linq;
using Briletia.Extensions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene, then plays it from standard input, a line at a time:
/// "KEY[+KEY...] [frames]" holds those keys for that many frames (1 by default),
/// "- frames" holds none, "screen" prints the screen.
/// </summary>
public static class Program
{
    public static void Main()
    {
        SceneBuilder.Build();

        string Line;
        while (!Host.QuitRequested && (Line = Console.ReadLine()) != null)
        {
            string[] Parts = Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (Parts.Length == 0)
                continue;
            if (Parts[0] == "screen")
            {
                PrintScreen();
                continue;
            }

            KeyCode[] Keys = new KeyCode[0];
            if (Parts[0] != "-" && !TryParseKeys(Parts[0], out Keys))
            {
                Console.WriteLine("Unknown key in '" + Line + "'");
                continue;
            }
            int Frames = Parts.Length > 1 ? int.Parse(Parts[1]) : 1;
            for (int i = 0; i < Frames && !Host.QuitRequested; i++)
                Host.Frame(Keys);
        }

        PrintScreen();
    }

    static bool TryParseKeys(string Names, out KeyCode[] Keys)
    {
        Keys = new KeyCode[0];
        foreach (string Name in Names.Split('+'))
        {
            if (!Enum.TryParse(Name, true, out KeyCode Key))
                return false;
            Keys = Keys.Append(Key).ToArray();
        }
        return true;
    }

    static void PrintScreen()
    {
        Console.WriteLine("--- Screen at " + Time.time.ToString("0.00") + " s ---");
        foreach (Text Text in UnityEngine.Object.FindObjectsOfType<Text>())
            Console.WriteLine("Text " + Text.name + ": \"" + Text.text + "\" " + Text.color);
        foreach (Image Image in UnityEngine.Object.FindObjectsOfType<Image>())
            Console.WriteLine("Image " + Image.name + ": " + (Image.sprite ? Image.sprite.name : "no sprite")
                + ", z rotation " + Image.transform.localRotation.eulerAngles.z.ToString("0.0"));
        if (Camera.main)
            Console.WriteLine("Camera at " + Camera.main.transform.position);

        Player Player = UnityEngine.Object.FindObjectOfType<Player>();
        if (Player)
            Console.WriteLine("Player at " + Player.transform.position + ", " + Player.State);

        foreach (Puzzle Puzzle in UnityEngine.Object.FindObjectsOfType<Puzzle>().Where(p => p.IsInteractable))
        {
            SpriteRenderer Marker = Game.Handle.PuzzleMarkerParent.GetChildren()
                .Select(t => t.GetComponent<SpriteRenderer>()).FirstOrDefault(m => m.sprite == Puzzle.Icon);
            Console.WriteLine("Puzzle " + Puzzle.name + " at " + Puzzle.transform.position + (Puzzle.IsOpen ? " (open)" : "")
                + ", marker at " + (Marker ? Marker.transform.position + " scale " + Marker.transform.localScale.x.ToString("0.00") : "none")
                + ", tint " + Puzzle.GetComponent<MeshRenderer>().materials.Select(m => m.GetFloat("_TintEffect").ToString("0.00")).FirstOrDefault());
            if (Puzzle.IsOpen)
                PrintControls(Puzzle.transform, "  ");
        }
    }

    static void PrintControls(Transform Parent, string Indent)
    {
        foreach (Transform Child in Parent.GetChildren().Where(c => c.gameObject.activeSelf))
        {
            SpriteRenderer Sprite = Child.GetComponent<SpriteRenderer>();
            TextMesh TextMesh = Child.GetComponent<TextMesh>();
            Console.WriteLine(Indent + Child.name + " x " + Child.localPosition.x.ToString("0.00") + " scale " + Child.localScale.x.ToString("0.00")
                + (Sprite ? " " + Sprite.color : "") + (TextMesh ? " \"" + TextMesh.text + "\"" : ""));
            PrintControls(Child, Indent + "  ");
        }
    }
}
