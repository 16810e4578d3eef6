// The start: does the engine's part. It builds the scene in code on the engine stand-in, sets the
// scripts' inspector fields, wires each button to a script's public method and runs typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Shared by the friend search and the post form; each puts its own first option before these,
    /// so the sex at index i here is option i + 1 in both dropdowns.
    /// </summary>
    static readonly string[] sexes = { "ชาย", "หญิง", "ทอม", "ดี้", "เลส", "เกย์", "สาวสอง" };

    public static void Build()
    {
        // Reset comes first so a second Build starts from an empty scene. Until Engine.Load at the
        // end no Awake or OnEnable is sent, so every field below is set before any script runs.
        Engine.Reset();
        // province.json must sit beside the program; a missing file throws here and nothing is
        // built.
        var provinces = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "province.json")));

        GameObject manager = Make("manager", null);
        var config = manager.AddComponent<Config>();
        var gui = manager.AddComponent<GUIManager>();
        var ads = manager.AddComponent<AdsControls>();
        // Four theme slots; every per-slot array below has length 4 to match the slot loop.
        config.themeSelectID = new int[4];
        // The value Config starts with is put under the device's storage folder.
        config.startPath = Application.storage + config.startPath;
        gui.loadingPanel = Make("loading", null, false);

        GameObject menu = Make("menu", null);
        GameObject slots = Make("slots", null, false);
        GameObject catalogue = Make("catalogue", null, false);
        GameObject download = Make("download", null, false);
        GameObject check = Make("check", null, false);
        GameObject board = Make("board", null, false);
        GameObject form = Make("form", null, false);
        // The history starts with the menu, the one screen that is built active.
        gui.menuHistory = new List<GameObject> { menu };

        config.lineVersionText = Label("version", menu, "");
        Click("themes", menu, gui, "MenuChanger", slots);
        Click("friends", menu, gui, "MenuChanger", board);
        Click("check", menu, gui, "MenuChanger", check);
        config.resetButtonText = Label("text", Click("reset", menu, config, "ResetTheme").gameObject, "รีเซ็ตธีม");
        Click("video", menu, ads, "StartViewAdsVideoReward");
        Click("link", menu, gui, "OpenLink", "https://foxtheme.example/app/foxtheme/");

        var downloader = download.AddComponent<DownloadTheme>();
        gui.thumImg = new RawImage[4];
        gui.thumName = new Text[4];
        gui.clearThemeButton = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject slot = Make("slot" + i, slots);
            var pointer = slot.AddComponent<ThemePointerID>();
            pointer.pointer = i;
            // Both calls go on the slot's one button and run in this order, so PointerID runs
            // before MenuChanger on every click.
            Wire(slot, pointer, "PointerID");
            Wire(slot, gui, "MenuChanger", catalogue);
            gui.thumImg[i] = Make<RawImage>("thum", slot);
            gui.thumName[i] = Label("name", slot, "Select Theme");
            // Built inactive; only the slot knows its id, set right after.
            var remove = Make<RemoveTheme>("clear" + i, slot, false);
            remove.id = i;
            gui.clearThemeButton[i] = Wire(remove.gameObject, remove, "RemoveThemeID");
        }
        // The second call lands on the same button, after MenuChanger.
        Wire(Click("download", slots, gui, "MenuChanger", download).gameObject, downloader, "DownloadThemeFile");
        Click("back", slots, gui, "MenuGoBack");
        Click("home", slots, gui, "BackToMainMenu");

        var list = catalogue.AddComponent<CreateThemeList>();
        list.currentPage = 1;
        list.normalPageColor = new Color(1, 1, 1);
        list.highlightPageColor = new Color(1, 0.6f, 0);
        GameObject page = Make("page", Make("pages", catalogue));
        page.AddComponent<Image>();
        list.pageButton = Wire(page, page.AddComponent<PageButton>(), "ChangePage");
        Label("text", page, "");
        GameObject box = Make("box", catalogue);
        list.targetBox = box.transform;
        // Built inactive, so it is hidden from Find and show; the list keeps it in themeButton.
        GameObject theme = Make("theme", box, false);
        list.themeButton = theme.transform;
        Wire(theme, theme.AddComponent<ThemeButtonID>(), "SelectTheme");
        Label("name", theme, "");
        Make<RawImage>("RawImage", theme);
        Click("back", catalogue, gui, "MenuGoBack");

        // One slider per slot, named slider0 to slider3.
        downloader.loadingSlider = Enumerable.Range(0, 4).Select(i => Make<Slider>("slider" + i, download)).ToArray();
        gui.applyThemeButton = Click("apply", download, downloader, "ApplyTheme");
        Label("Text", gui.applyThemeButton.gameObject, "");
        Click("home", download, gui, "BackToMainMenu");

        check.AddComponent<VersionCheck>().versionText = Label("text", check, "");
        Click("back", check, gui, "MenuGoBack");

        var fetch = board.AddComponent<FetchFriends>();
        var search = board.AddComponent<FriendsSearch>();
        fetch.jsonFile = search.jsonFile = provinces;
        fetch.sexData = Choice("sex", board, new[] { "ทุกเพศ" }.Concat(sexes).ToArray());
        fetch.provinceData = search.province = Choice("province", board);
        Click("search", board, fetch, "FindMyFriend");
        GameObject friends = Make("friends", board);
        fetch.box = Make("box", friends, false);
        Label("message", fetch.box, "");
        GameObject picture = Make("profileImg", fetch.box);
        Make<RawImage>("raw", picture);
        Make("no-pic", picture);
        Label("text", Make<Image>("sex", fetch.box).gameObject, "");
        Label("text", Make("province", fetch.box), "");
        Label("text", Make("age", fetch.box), "");
        GameObject line = Make("line-id", fetch.box);
        Wire(line, line.AddComponent<OpenLine>(), "OpenLink");
        Label("text", line, "");
        Make("top", friends);
        fetch.notfoundPanel = Make("notfound", board, false);
        // Eight colours, as many as the search's sex options. i = 0 gives RGBA(0, 0.5, 1, 1) and i
        // = 7 gives RGBA(1, 0.5, 0, 1).
        fetch.sexColor = Enumerable.Range(0, 8).Select(i => new Color(i / 7f, 0.5f, 1 - i / 7f)).ToArray();
        Click("post", board, gui, "MenuChanger", form);
        Click("back", board, gui, "MenuGoBack");

        var poster = form.AddComponent<PostMyProfile>();
        poster.jsonFile = provinces;
        poster.imgAvatar = Make<RawImage>("avatar", form).gameObject;
        poster.clearAvatarButton = Click("clearAvatar", form, poster, "ClearAvatar").gameObject;
        poster.chooseText = Label("choose", form, "เลือกรูป").gameObject;
        Click("pick", form, poster, "PickImage");
        poster.lineText = Make<InputField>("line", form);
        poster.messageText = Make<InputField>("message", form);
        poster.ageText = Choice("age", form, "เลือกอายุ");
        poster.sexText = Choice("sex", form, new[] { "เลือกเพศ" }.Concat(sexes).ToArray());
        poster.provinceText = Choice("province", form);
        poster.alertText = Make<Text>("alert", form, false);
        Click("send", form, poster, "StartPost");
        Click("back", form, gui, "MenuGoBack");

        // Must stay last: this sends Awake and OnEnable to the finished scene.
        Engine.Load();
    }

    /// <summary>
    /// A null parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        made.SetActive(active);
        return made;
    }

    static T Make<T>(string name, GameObject parent, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text)
    {
        var label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Dropdown Choice(string name, GameObject parent, params string[] options)
    {
        var choice = Make<Dropdown>(name, parent);
        choice.options = options.Select(o => new Dropdown.OptionData { text = o }).ToList();
        return choice;
    }

    /// <summary>Adds a call to the object's button, made on first use.</summary>
    static Button Wire(GameObject go, UnityEngine.Object target, string method, object argument = null)
    {
        // An object's button is reused, so a second Wire appends a call that runs after the first.
        Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        button.onClick.AddListener(target, method, argument);
        return button;
    }

    static Button Click(string name, GameObject parent, UnityEngine.Object target, string method, object argument = null) => Wire(Make(name, parent), target, method, argument);

    static IEnumerable<(GameObject go, int depth)> Active(Transform t, int depth)
    {
        // An inactive object hides its whole subtree, even children that are themselves active.
        if (!t.gameObject.activeSelf) return Enumerable.Empty<(GameObject, int)>();
        return new[] { (t.gameObject, depth) }.Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Active(t.GetChild(i), depth + 1)));
    }

    /// <summary>
    /// Depth first, with roots and children in the order they were made.
    /// </summary>
    static IEnumerable<(GameObject go, int depth)> Scene() => Engine.roots.SelectMany(r => Active(r.transform, 0));

    /// <summary>The n-th active object of that name.</summary>
    public static GameObject Find(string name, int n = 1) => Scene().Where(s => s.go.name == name).ElementAt(n - 1).go;

    /// <summary>Runs one command, then frames until no routine is left; false on quit.</summary>
    public static bool Run(string command)
    {
        // At most three parts, so typed text keeps its spaces: "type line a b" gives the text "a
        // b".
        string[] words = command.Split(' ', 3);
        if (words[0] == "quit") return false;
        // A bad command, such as a missing index, is only logged; frames still run after it.
        Engine.Safe(() =>
        {
            switch (words[0])
            {
                case "click": Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 1).GetComponent<Button>().Click(); break;
                // With no text given, the field is cleared.
                case "type": Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : ""; break;
                case "choose": Find(words[1]).GetComponent<Dropdown>().value = int.Parse(words[2]); break;
                // Escape reads as down only in the next frame, and RunUntilIdle below always runs
                // at least that one.
                case "key": Engine.PressEscape(); break;
                // Waits on the wall clock, running frames until then; each frame sleeps about a
                // millisecond.
                case "wait": for (double end = Engine.time + double.Parse(words[1]); Engine.time < end;) Engine.Frame(); break;
                case "show": foreach (var (go, depth) in Scene()) Console.WriteLine(new string(' ', 2 * depth) + go.name + Describe(go)); break;
                default: Debug.LogError("unknown command: " + command); break;
            }
        });
        Engine.RunUntilIdle();
        return true;
    }

    static string Describe(GameObject go)
    {
        string s = "";
        if (go.GetComponent<Text>() is Text text) s += " \"" + text.text + "\"";
        if (go.GetComponent<InputField>() is InputField input) s += " [" + input.text + "]";
        // A value past the last option shows an empty name rather than throwing.
        if (go.GetComponent<Dropdown>() is Dropdown choice) s += " <" + (choice.value < choice.options.Count ? choice.options[choice.value].text : "") + "> of " + choice.options.Count;
        if (go.GetComponent<Slider>() is Slider slider) s += " =" + slider.value;
        if (go.GetComponent<RawImage>() is RawImage raw) s += raw.texture is Texture2D t ? " image " + t.bytes.Length + " bytes" : " no image";
        if (go.GetComponent<Image>() is Image image) s += " " + image.color;
        if (go.GetComponent<Button>() is Button button) s += button.interactable ? " (button)" : " (disabled)";
        return s;
    }
}
