// The start: one small level of the game's components, played through the engine stand-in's frame loop.
// It does the engine's part only: it builds the level (Level.cs), steps 30 frames a second for 20 seconds,
// moves the mouse, and prints once a second what the scripts did.
using System.Linq;
using UnityEngine;
using static Level;

static class Program
{
    static void Main()
    {
        Engine.Reset();
        PlayerController player = Hero(KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Space);
        GameObject hero = player.gameObject;
        Camera camera = Overhead(hero.transform);

        // A message zone on the way.
        var window = Make<MenuWindow>("message window");
        window.Elements = new[] { new MenuElement { rect = new Rect(760, 900, 400, 40) } };
        var messages = window.gameObject.AddComponent<SimpleMessage_Manager>();
        messages.showingTime = 3;
        messages.phrases = new[] { "A guard blocks the road ahead." };
        var zone = Make<SimpleMessage_Trigger>("message zone", new Vector3(0, 0, 6));
        zone.messageManager = messages;
        Box(zone.gameObject, true, 3);

        SimpleAI guard = Guard(hero, new Vector3(0, 0, 30));
        AI_Controller skeleton = Skeleton(hero, new Vector3(6, 0, 14));
        Texture lifeBar = hero.GetComponent<PlayerParameters>().lifeBarTexture;

        for (int frame = 1; frame <= 600; frame++)
        {
            float time = frame / 30f;
            // The player: walks up the road holding the mouse ahead, then fights the guard while it stands: a step
            // back, then a walk into it, which sweeps the sword into it.
            bool fighting = time >= 5 && guard.gameObject.activeSelf, steppingBack = time % 1 >= 0.6f;
            PointAt(camera.transform, !fighting ? hero.transform.position + Vector3.forward * 5 : steppingBack ? hero.transform.position + Vector3.back * 3 : guard.transform.position);
            Hold(KeyCode.Mouse1, fighting || time < 5);
            Engine.Step(1 / 30f);
            if (frame % 30 == 0)
            {
                float heroLife = GUI.drawn.Find(d => d.image == lifeBar).rect.width / 2;
                string labels = string.Join(" | ", GUI.drawn.Where(d => !string.IsNullOrWhiteSpace(d.text)).Select(d => d.text.Trim()));
                System.Console.WriteLine($"{time,4:F0}s  hero {hero.transform.position} {player.playerDirector.currentAction.actionType,-6} life {heroLife,3}" +
                    $"  guard life {guard.life,3} {(guard.gameObject.activeSelf ? "active" : "inactive")}  skeleton life {skeleton.life}  [{labels}]");
            }
        }
    }

    static void Hold(KeyCode key, bool held)
    {
        if (held) Input.Press(key);
        else Input.Release(key);
    }
}
