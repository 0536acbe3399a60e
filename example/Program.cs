// The start: loads the scene and plays it from typed commands, one a line, until end of input or Quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Raised by Application.quitting; Main checks it before reading each line, so a quit stops the
    /// loop without waiting for more input.
    /// </summary>
    public static bool Quit;

    public static void Main()
    {
        // Hooked before Scene.Start, so a quit raised while the scene starts counts too.
        Application.quitting += () => Quit = true;
        Scene.Start();
        for (string line; !Quit && (line = Console.ReadLine()) != null;)
            Run(line);
    }

    public static void Run(string line)
    {
        // Doubled spaces give no empty words; a blank line gives no words at all and gets the
        // usage text.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x = 0, y = 0;
        // Each frame advances 1/60 s, so "frames 120" plays two seconds and a count of zero or
        // less plays none. Touches and keys below are only queued, and one is taken per frame, so
        // they act during later frames. Key names ignore case, and a count or number that does not
        // parse falls through to the usage text.
        if (words.Length == 2 && words[0] == "frames" && int.TryParse(words[1], out int frames))
            for (int i = 0; i < frames; i++)
                PlayerLoop.Frame(1 / 60f);
        else if (words.Length == 3 && (words[0] == "down" || words[0] == "up") && float.TryParse(words[1], out x) && float.TryParse(words[2], out y))
            Input.Touch(words[0] == "down", new Vector2(x, y));
        else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], true, out KeyCode key))
            Input.ReleaseKey(key);
        else if (words.Length == 2 && words[0] == "click")
            Click(words[1]);
        else if (words.Length == 2 && words[0] == "hit")
            Hit(words[1]);
        else if (line.Trim() == "show")
            Show();
        else
            Console.WriteLine("usage: frames N | down X Y | up X Y | key K | click NAME | hit NAME | show");
    }

    static void Click(string name)
    {
        // Null when nothing has that name or it has no Button; then, as for a button that is not
        // interactable, a message is printed and onClick is not invoked.
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null || !button.interactable)
            Console.WriteLine(name + " is not a button that can be pressed now");
        else
            button.onClick.Invoke();
    }

    // The contact that physics would report between the player and the thing named.
    static void Hit(string name)
    {
        // The floor contact is built first because the Floor and Carrot cases both send it.
        GameObject player = Scene.Player.gameObject;
        var floor = new Collision2D(GameObject.Find("Floor"));
        if (name == "Floor")
        {
            player.SendMessage("OnCollisionEnter2D", floor);
            return;
        }
        if (name == "Carrot")
        {
            // The revival holds the player static, off the floor, until the carrot throws it.
            player.SendMessage("OnCollisionExit2D", floor);
            Touch(player, GameObject.Find("Carrot").GetComponent<Collider2D>());
            return;
        }
        // The name picks a pool slot: its place in Scene.Hurdles for a hurdle, or 0 for Coin and 1
        // for Power.
        int hurdle = Array.IndexOf(Scene.Hurdles, name);
        int collectible = Array.IndexOf(new[] { "Coin", "Power" }, name);
        // When nothing comes back, a known name is reported as none free in the pool and an
        // unknown one as nothing to hit.
        Component thing = hurdle >= 0 ? Pooler.Instance.GetHurdle(hurdle) : collectible >= 0 ? Pooler.Instance.GetCollectible(collectible) : null;
        if (thing == null)
        {
            Console.WriteLine(hurdle >= 0 || collectible >= 0 ? "No " + name + " free in the pool" : "Nothing called " + name + " to hit");
            return;
        }
        // The thing is switched on, a hurdle through ActivateHurdle, and moved to the player's
        // position before the contact is sent.
        if (thing is Hurdle h)
            h.ActivateHurdle();
        else
            thing.gameObject.SetActive(true);
        thing.transform.position = player.transform.position;
        Touch(player, thing.GetComponentInChildren<Collider2D>());
    }

    static void Touch(GameObject player, Collider2D other)
    {
        // A disabled collider gives no contact, so neither side hears of it.
        if (!other.enabled)
        {
            Console.WriteLine(other.gameObject.name + "'s collider is off: no contact");
            return;
        }
        // The other object hears of the player first, then the player hears of it.
        other.gameObject.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        player.SendMessage("OnTriggerEnter2D", other);
    }

    static void Show()
    {
        // Panels are the canvas's direct children that are active themselves and carry neither
        // Text nor Image.
        Console.WriteLine("panels: " + string.Join(", ", Enumerable.Range(0, Scene.Canvas.childCount).Select(Scene.Canvas.GetChild).Where(p => p.gameObject.activeSelf && p.GetComponent<Text>() == null && p.GetComponent<Image>() == null).Select(p => p.gameObject.name)));
        foreach (Text text in Scene.Canvas.GetComponentsInChildren<Text>())
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text);
        PlayerController player = Scene.Player;
        Character character = player.GetComponentInChildren<Character>();
        Console.WriteLine("sound icon: " + Scene.AudioIcon.sprite.name);
        // The state shown is the first active object in states; First throws if none is active.
        Console.WriteLine($"player: {character.gameObject.name}, state {character.states.First(s => s.activeSelf).name}, armour {(player.armour.IsEnabled ? "on" : "off")}, speed {InputController.Instance.speed:F2}, height {player.transform.position.y:F2}");
        foreach (Hurdle hurdle in Pooler.Instance.GetComponentsInChildren<Hurdle>())
            Console.WriteLine($"{hurdle.gameObject.name}: part at {hurdle.transform.GetChild(0).localPosition}, turned {hurdle.transform.GetChild(0).rotation}, scale {hurdle.transform.GetChild(0).localScale}");
        Console.WriteLine($"projectile at {GameObject.Find("Projectile").transform.position}");
        Console.WriteLine("time scale: " + Time.timeScale);
    }
}
