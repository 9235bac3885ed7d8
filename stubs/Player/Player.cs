// Stand-in for the Unity player and for the game's scene and Resources prefabs, which Unity's editor
// would hold: builds them in code with blank art and sound, runs the frames (1/30 s of game time
// each), reads typed commands from standard input and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// Game time moves this much per frame however long the frame takes, unlike Unity's player,
    /// which follows the real clock; wait 1 thus runs 30 frames.
    /// </summary>
    public const float frameTime = 1f / 30;
    const string usage = "commands: click NAME, key NAME, drag DX, slide NAME VALUE, msg JSON, wait SECONDS, show";
    static readonly string[] sounds = { "bg", "g1bg", "g2bg", "g3bg", "btn", "appear", "right", "wrong", "rotate", "g1m1", "g1move", "g1m2", "g1btn", "g1m3", "g3woodstart", "g3woodhandle", "g3woodunhandle" };

    readonly Sprite blank = new Sprite { name = "blank" }, focus = new Sprite { name = "focus" };
    GameObject canvas;

    /// <summary>
    /// Builds the scene and runs its first frame, in which Begin starts the game.
    /// </summary>
    public Player(string scoreUrl = null)
    {
        Host.Reset();
        canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.SetActive(false);
        canvas.AddComponent<Begin>();
        BuildManagers(scoreUrl);
        BuildMenus();
        BuildGameScreens();
        BuildSimulator();
        BuildPrefabs();
        canvas.SetActive(true);
        Host.Frame(frameTime);
    }

    public static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--score-url");
        var player = new Player(i >= 0 && i + 1 < args.Length ? args[i + 1] : null);
        Console.WriteLine(player.Screen());
        string line;
        // Application.Quit here only sets a flag, so the program ends at this check before the
        // next read, not at once as a Unity player would.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;
            try
            {
                Console.WriteLine(player.Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Runs one command and gives the screen after it.
    /// </summary>
    public string Run(string line)
    {
        // Typed commands stand in for touch and keyboard input: the first word picks the action
        // and the rest is its argument, and numbers are parsed with the invariant culture so 0.5
        // reads the same everywhere.
        var words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "click":
                // Unity's Button ignores presses while not interactable; here no such check exists
                // and the listeners run at once, then a frame follows so their effects show.
                Find<Button>(arg).onClick.Invoke();
                Host.Frame(frameTime);
                break;
            case "key":
                Host.Frame(frameTime, Enum.Parse<KeyCode>(arg));
                break;
            case "drag":
                Drag(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "slide":
                var parts = arg.Split(' ');
                Find<Slider>(parts[0]).value = float.Parse(parts[1], CultureInfo.InvariantCulture);
                Host.Frame(frameTime);
                break;
            case "msg":
                BlueToothManager.instance.HandleMsg(arg);
                Host.Frame(frameTime);
                break;
            case "wait":
                // Seconds are rounded to whole frames: 0.5 gives 15 frames and 0.01 gives none.
                for (int n = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / frameTime); n > 0; n--)
                    Host.Frame(frameTime);
                break;
            case "show":
                break;
            default:
                return usage;
        }
        return Screen();
    }

    /// <summary>
    /// The active one of that name, in the current window first.
    /// </summary>
    T Find<T>(string name) where T : Component
    {
        foreach (var scope in new[] { UIBase.current ? UIBase.current.gameObject : null, canvas })
        {
            var found = scope?.GetComponentsInChildren<T>().FirstOrDefault(c => c.name == name);
            if (found != null) return found;
        }
        throw new ArgumentException("no active " + typeof(T).Name + " named " + name);
    }

    /// <summary>
    /// A drag across the screen in steps of at most 20 pixels, a frame each, as the event system
    /// hands it to the drag handler that is open.
    /// </summary>
    void Drag(float dx)
    {
        // The first drag handler under the canvas, in hierarchy order, gets the whole drag, unlike
        // Unity's event system, which picks the object under the pointer; it must also handle
        // begin and end drag for the casts below.
        var handler = canvas.GetComponentsInChildren<MonoBehaviour>().First(m => m is IDragHandler);
        var data = new PointerEventData(EventSystem.current);
        // The distance is cut into equal steps of at most 20 pixels: dx -50 gives 3 steps of about
        // -16.67, each followed by one frame, where Unity's delta would follow the real pointer
        // motion.
        int steps = (int)Math.Ceiling(Math.Abs(dx) / 20);
        data.delta = new Vector2(dx / steps, 0);
        ((IBeginDragHandler)handler).OnBeginDrag(data);
        for (int i = 0; i < steps; i++)
        {
            ((IDragHandler)handler).OnDrag(data);
            Host.Frame(frameTime);
        }
        ((IEndDragHandler)handler).OnEndDrag(data);
    }

    /// <summary>
    /// A line for each visible screen and other part of the canvas: buttons in brackets (* for focus), texts in
    /// quotes, other visible leaves and images by name; then the toys of a running level, the music
    /// and the effects played since the last print.
    /// </summary>
    public string Screen()
    {
        var lines = new List<string>();
        foreach (var t in canvas.GetComponentsInChildren<Transform>().Where(t => t.parent == canvas.transform || t.GetComponent<UIBase>()))
        {
            if (!Visible(t)) continue;
            var items = new List<string>();
            Items(t, items);
            var ui = t.GetComponent<UIBase>();
            if (ui || items.Count > 0)
                lines.Add(t.name + (ui ? " (" + ui.type + (ui == UIBase.current ? ", current" : "") + ")" : "") + ": " + string.Join(" ", items));
        }
        var game = UIBase.GetUI<UIGame>();
        if (game.gameObject.activeSelf)
            foreach (var level in game.games.SelectMany(g => g.GetComponentsInChildren<GameLevel>()))
                if (level.toy.activeInHierarchy)
                    lines.Add(level.toy.name + ": forward " + level.toy.transform.forward + " up " + level.toy.transform.up);
        var sources = AudioManager.instance.gameObject.GetComponents<AudioSource>();
        lines.Add("music: " + (sources[0].isPlaying ? sources[0].clip.name : "-") + " | effects: " + string.Join(" ", sources[1].played.Select(c => c.name)));
        sources[1].played.Clear();
        return string.Join(Environment.NewLine, lines);
    }

    void Items(Transform t, List<string> into)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            var c = t.GetChild(i);
            if (!Visible(c) || c.GetComponent<UIBase>() || c.name.EndsWith("(Clone)")) continue;
            int at = into.Count;
            Items(c, into);
            var button = c.GetComponent<Button>();
            var text = c.GetComponent<Text>();
            var image = c.GetComponent<Image>();
            if (button)
                into.Insert(at, button.image.sprite == focus ? "[*" + c.name + "]" : "[" + c.name + "]");
            else if (text)
                into.Insert(at, "\"" + text.text + "\"");
            else if (image && image.sprite)
                into.Insert(at, c.name + "(" + image.sprite.name + ")");
            else if (into.Count == at)
                into.Add(c.name);
        }
    }

    static bool Visible(Transform t)
    {
        var group = t.GetComponent<CanvasGroup>();
        return t.gameObject.activeSelf && t.localScale.x != 0 && (!group || group.alpha > 0);
    }

    void BuildManagers(string scoreUrl)
    {
        var managers = Node("Managers", canvas.transform);
        managers.AddComponent<AudioManager>().clips = sounds.Select(n => new AudioClip { name = n }).ToArray();
        managers.AddComponent<ButtonControllers>();
        var http = managers.AddComponent<HTTPMng>();
        if (scoreUrl != null) http.host = scoreUrl;
        managers.AddComponent<JTimeControl>();
        managers.AddComponent<EventSystem>();
    }

    void BuildMenus()
    {
        var splash = AddScreen<UISplash>(UIType.Page, "Skip");
        foreach (var (name, group) in new[] { ("Logo", 0), ("Title", 1), ("Blocks", 1) })
        {
            var item = Node(name, splash.transform).AddComponent<SplashTimeControl>();
            item.group = group;
            item.duration = 1.5f;
        }
        AddScreen<UIMain>(UIType.Page, "BtnMovie", "BtnHelp", "BtnTime", "BtnPlay").music = "bg";
        AddScreen<UIMainQuit>(UIType.Window, "CloseBtn");
        var help = AddScreen<UIHowtoPlay>(UIType.Window, "btn_left", "btn_right", "btn_close");
        help.gs = Nodes(help.transform, "Page1", "Page2", "Page3");

        var time = AddScreen<UITimeControl>(UIType.Window, "BAll", "B15", "B30", "B60", "CloseBtn");
        (time.ball, time.b15, time.b30, time.b60) = (time.btns[0], time.btns[1], time.btns[2], time.btns[3]);
        var toggles = Node("Toggles", time.transform, false);
        var toggleGroup = toggles.AddComponent<ToggleGroup>();
        var ts = new Toggle[4];
        for (int i = 0; i < 4; i++)
        {
            Node("S", time.btns[i].transform);
            ts[i] = Node("T" + i, toggles.transform).AddComponent<Toggle>();
            ts[i].group = toggleGroup;
        }
        (time.tall, time.t15, time.t30, time.t60) = (ts[0], ts[1], ts[2], ts[3]);
        time.tall.isOn = true;
        AddScreen<UITimeOut>(UIType.Window, "CloseBtn");

        var connect = AddScreen<BlueToothUIConnect>(UIType.Window, "ResearchBtn");
        connect.researchBtn = connect.btns[0];
        var battery = Node("Battery", canvas.transform, false);
        connect.batteryMng = battery.AddComponent<BlueToothBatteryManager>();
        connect.batteryMng.tips1 = Popup("Tips1", battery.transform);
        connect.batteryMng.tips2 = Node("Tips2", battery.transform);

        var open = AddScreen<BlueToothUIOpen>(UIType.Window, "CancelBtn", "BuyBtn");
        open.g1 = Node("G1", open.transform);
        open.g2 = Node("G2", open.transform);
        open.store = Node("Store", open.transform);
        open.choose = Node("Choose", open.transform);
        for (int i = 13; i < 19; i++)
        {
            Node("B" + i, open.store.transform).AddComponent<Image>().sprite = new Sprite { name = i.ToString() };
            var slot = Node("C" + (i - 12), open.choose.transform);
            slot.AddComponent<Image>().sprite = blank;
            Node("W", slot.transform);
        }
        open.wrongPanel = Popup("WrongPanel", open.transform);

        var select = AddScreen<UISelectLevel>(UIType.Page);
        select.music = "bg";
        for (int i = 0; i < 7; i++)
        {
            var item = Btn("LvPrefab", select.transform).gameObject;
            ((RectTransform)item.transform).anchoredPosition = new Vector2((i - 3) * 300, 0);
            Node("Lock", item.transform);
            var unlock = Node("UnLock", item.transform);
            Label("LevelLabel", unlock.transform);
            Nodes(unlock.transform, "Star0", "Star1", "Star2", "Type1", "Type2", "Type3");
            select.items.Add(item);
        }
        select.close = Btn("CloseBtn", select.transform);
    }

    void BuildGameScreens()
    {
        var game = AddScreen<UIGame>(UIType.Page, "BackBtn");
        game.time = Node("Time", game.transform).AddComponent<Image>();
        game.stars = Nodes(game.transform, "Star0", "Star1", "Star2");
        game.lvLabel = Label("Level", game.transform);
        game.games = new GameSAnimCtrlBase[] { BuildGame1(), BuildGame2(), BuildGame3() };

        // The guide is part of the game screen: it stays over level 1 and hides with it.
        var guide = AddScreen<UIGameGuide>(UIType.Window);
        guide.transform.SetParent(game.transform, false);
        guide.audio = guide.gameObject.AddComponent<AudioSource>();
        guide.panel1 = Node("Panel1", guide.transform);
        guide.all = Node("All", guide.panel1.transform);
        guide.p90 = Node("P90", guide.panel1.transform);
        guide.ia90 = Frames(guide.p90);
        guide.p180 = Node("P180", guide.panel1.transform);
        guide.ia180 = Frames(guide.p180);
        guide.panel2 = Node("Panel2", guide.transform);
        guide.b1 = Node("B1", guide.panel2.transform);
        guide.b2 = Node("B2", guide.panel2.transform).AddComponent<RTLineAnimation>();
        guide.b3 = Node("B3", guide.panel2.transform).AddComponent<RTLineAnimation>();

        var loading = AddScreen<UILoading>(UIType.Window);
        loading.aa = loading.gameObject.AddComponent<AlphaAnimation>();
        loading.aa.duration = 0.5f;
        AddScreen<UIGameQuit>(UIType.Window, "NextBtn", "CloseBtn");

        var pass = AddScreen<UIGamePass>(UIType.Window, "ReturnBtn", "ReplayBtn", "ContinueBtn");
        pass.stars = Nodes(pass.transform, "Star0", "Star1", "Star2");
        pass.levelLabel = Label("Level", pass.transform);
        pass.giftPrefabs = Nodes(pass.transform, "Gift1", "Gift2");
        foreach (var gift in pass.giftPrefabs)
        {
            gift.SetActive(false);
            gift.AddComponent<RTLineAnimation>().to = new Vector3(0, -900, 0);
        }
        AddScreen<UIGameQuitTimeOut>(UIType.Window, "CloseBtn");
        AddScreen<UICross>(UIType.Page, "CloseBtn");
    }

    GameSAnimCtrlBase BuildGame1()
    {
        var game = Node("Game1", null, false).AddComponent<GameSAnimCtrl1>();
        var t = game.transform;
        (game.handMagic1, game.handMagic2, game.handBtn, game.handBox, game.btn) = (Anim("HandMagic1", t), Anim("HandMagic2", t), Anim("HandBtn", t), Anim("HandBox", t), Anim("Btn", t));
        game.handBigBox = Node("HandBigBox", t);
        game.handSmallBox = Node("HandSmallBox", t);
        game.wood1 = Node("Wood1", t);
        game.wood2 = Node("Wood2", t);
        Node("Box", game.wood1.transform);
        Node("Box", game.wood2.transform);
        game.wood2.AddComponent<LineAnimation>().to = new Vector3(0, -1, 0);
        return game;
    }

    GameSAnimCtrlBase BuildGame2()
    {
        var game = Node("Game2", null, false).AddComponent<GameSAnimCtrl2>();
        game.box = Node("Box", game.transform);
        var open = game.box.AddComponent<FantasyLineAnimation>();
        open.from = new Vector3(0, -5, 0);
        game.box.AddComponent<FantasyLineAnimation>().to = new Vector3(0, -5, 0);
        game.box.AddComponent<RotateAnimation>().to = new Vector3(0, 360, 0);
        return game;
    }

    GameSAnimCtrlBase BuildGame3()
    {
        var game = Node("Game3", null, false).AddComponent<GameSAnimCtrl3>();
        var t = game.transform;
        (game.handMagic1, game.handMagic2, game.handMachine) = (Anim("HandMagic1", t), Anim("HandMagic2", t), Anim("HandMachine", t));
        game.box = Node("Box", t);
        game.box.AddComponent<ScaleAnimation>();
        return game;
    }

    /// <summary>
    /// Level1 to Level50 (levels 11 to 20 in two parts; every fifth level looks the same turned
    /// about Y), and the right and wrong effects.
    /// </summary>
    void BuildPrefabs()
    {
        var holder = Node("Resources", null, false);
        for (int lv = 1; lv <= JModel.totalLevel; lv++)
        {
            var level = Node("Level" + lv, holder.transform);
            for (int part = 1; part <= (lv > 10 && lv <= 20 ? 2 : 1); part++)
            {
                var l = level.AddComponent<GameLevel>();
                l.toy = Node(part == 1 ? "Toy" : "Toy2", level.transform);
                l.sameOperations = lv % 5 == 0 ? new[] { GameLevel.Axis.Y } : new GameLevel.Axis[0];
            }
            // Prefabs live in this stub's Resources.assets by name, not in asset files, so
            // Resources.Load finds only the names set here, such as Level1, right and wrong.
            Resources.assets[level.name] = level;
        }
        Resources.assets["right"] = Node("right", holder.transform);
        Resources.assets["wrong"] = Node("wrong", holder.transform);
    }

    void BuildSimulator()
    {
        var root = Node("Simulator", canvas.transform);
        var swi = Btn("Switch", root.transform);
        var sim = Node("All", root.transform).AddComponent<BlueToothSimulator>();
        sim.swi = swi;
        sim.all = sim.gameObject;
        sim.sel = Node("Sel", sim.transform);
        sim.nosel = Node("NoSel", sim.transform);
        sim.btns = Enumerable.Range(13, 6).Select(i => Btn("B" + i, sim.nosel.transform)).ToArray();
        sim.main = Btn("Main", sim.transform);
        sim.slider = Node("Slider", sim.transform).AddComponent<Slider>();
        sim.output = Label("Output", sim.transform);
    }

    T AddScreen<T>(UIType type, params string[] buttons) where T : UIBase
    {
        var ui = Node(typeof(T).Name, canvas.transform, false).AddComponent<T>();
        ui.type = type;
        ui.btns = buttons.Select(n => Btn(n, ui.transform)).ToArray();
        return ui;
    }

    Button Btn(string name, Transform parent)
    {
        var g = Node(name, parent);
        g.AddComponent<Image>().sprite = blank;
        var button = g.AddComponent<Button>();
        button.spriteState = new SpriteState { disabledSprite = focus };
        return button;
    }

    static GameObject Popup(string name, Transform parent)
    {
        var g = Node(name, parent, false);
        g.AddComponent<ScaleAnimation>();
        var fade = g.AddComponent<AlphaAnimation>();
        fade.from = 0;
        fade.to = 1;
        return g;
    }

    static ImageAnimation Frames(GameObject g)
    {
        g.AddComponent<Image>();
        var frames = g.AddComponent<ImageAnimation>();
        frames.sprites = new[] { new Sprite { name = g.name + "a" }, new Sprite { name = g.name + "b" } };
        return frames;
    }

    static Animation Anim(string name, Transform parent) => Node(name, parent).AddComponent<Animation>();
    static Text Label(string name, Transform parent) => Node(name, parent).AddComponent<Text>();
    static GameObject[] Nodes(Transform parent, params string[] names) => names.Select(n => Node(n, parent)).ToArray();

    static GameObject Node(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }
}
