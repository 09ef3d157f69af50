// The host's part that Unity would play: it stands in for the scenes and prefabs the Unity editor would hold,
// built in code with only the objects, fields and button wiring the scripts look up, runs the frame loop,
// and takes a player's input as typed commands.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Two arguments set the screen size in pixels, width then height, before launch; any other
    /// count keeps the default. A non-numeric argument throws here, outside the loop's try. Inside
    /// the loop, a failing command only prints the line and the exception message, so the session
    /// goes on. A failing command could be a path Find cannot match or a wait that will not parse.
    /// The loop ends when input ends or when Application.isPlaying turns false.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Length == 2)
        {
            Screen.width = int.Parse(args[0]);
            Screen.height = int.Parse(args[1]);
        }
        Launch();
        for (string line; Application.isPlaying && (line = Console.ReadLine()) != null;)
        {
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(line + ": " + e.Message);
            }
        }
    }

    /// <summary>
    /// Builders are stored by indexer, so calling Launch again, as the tests do, replaces them
    /// instead of throwing on a duplicate key. Prefabs are keyed by resource path, e.g.
    /// "UIPrefab/UITutorial". LoadScene only records the scene as pending, so the Start scene
    /// exists only after the frames Run(1) plays.
    /// </summary>
    public static void Launch()
    {
        Engine.Scenes["Start"] = StartScene;
        Engine.Scenes["MainGame"] = MainGameScene;
        Engine.Prefabs[GlobalConfig.PrefabPath + "UITutorial"] = UITutorialPrefab;
        Engine.Prefabs[GlobalConfig.PrefabPath + "UIShot"] = UIShotPrefab;
        Engine.Prefabs[GlobalConfig.PrefabPath + "UILoading"] = () => Label("UILoading", null, "加载中……");
        Engine.Clear();
        SceneManager.LoadScene("Start");
        Run(1);
    }

    // Carries out one command, then runs about a second of frames.
    public static void Command(string line)
    {
        // Splitting at the first space only keeps any spaces inside the argument, so "click /Main
        // Camera" gives the path "/Main Camera"; a bare word gets an empty argument.
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                // Find sees only objects active in the hierarchy, so a button inside a hidden
                // group yields null and the command fails with that message.
                GameObject.Find(arg).GetComponent<Button>().onClick.Invoke();
                break;
            case "press":
                // The handler is found by interface, so the first component on the object that
                // implements it receives the empty event.
                GameObject.Find(arg).GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData());
                break;
            case "release":
                GameObject.Find(arg).GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData());
                break;
            case "wait":
                // A wait plays just the frames asked for and returns, skipping the extra second
                // that commands ending in break get; screen and quit also return at once.
                Run(float.Parse(arg));
                return;
            case "screen":
                Console.Write(Engine.Render());
                return;
            case "block":
                DropBlock();
                break;
            case "result":
                UIMainGame.I.OpenResultWin(arg == "win");
                break;
            case "quit":
                Application.Quit();
                return;
            default:
                Console.WriteLine("commands: click PATH, press PATH, release PATH, wait SECONDS, screen, block, result win|lose, quit");
                return;
        }
        // This second lets coroutines, a pending scene load and Update react before the next
        // command is read.
        Run(1);
    }

    private static void Run(float seconds)
    {
        // The number of frames follows Time.deltaTime, summed after each frame until it reaches
        // seconds. A zero or negative duration plays no frame, and quitting stops the loop early.
        for (float t = 0; t < seconds && Application.isPlaying; t += Time.deltaTime)
            Engine.Frame();
    }

    // The player draws, and the engine's physics drops a block, while drawing is on.
    private static void DropBlock()
    {
        // Nothing drops while the camera's DrawLine is disabled, as the tests see with the
        // screenshot panel open, or once isLastBlock is true.
        if (GameObject.Find("/Main Camera").GetComponent<DrawLine>().enabled == false || GameManager.I.isLastBlock())
        {
            Console.WriteLine("no block to drop");
            return;
        }
        // Blocks are children of GameManager's blocks, the parent whose children disappear on
        // Reset and on the next level in the tests.
        GameObject block = Add("Block", GameManager.I.blocks, typeof(Rigidbody2D), typeof(rigibodyState));
        // r2d points at the block's own body, the one whose sleep state the tests read back.
        block.GetComponent<rigibodyState>().r2d = block.GetComponent<Rigidbody2D>();
    }

    private static GameObject Add(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // A new object starts as a root; setting parent moves it from the roots into the parent's
        // children, and a null parent leaves it a root.
        go.transform.parent = parent;
        return go;
    }

    private static GameObject Label(string name, Transform parent, string text)
    {
        GameObject go = Add(name, parent, typeof(Text));
        go.GetComponent<Text>().text = text;
        return go;
    }

    private static GameObject Button(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Add(name, parent, typeof(Image), typeof(Button));
        if (onClick != null)
            go.GetComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    private static void StartScene()
    {
        new GameObject("Main Camera", typeof(Camera), typeof(AudioSource), typeof(ScreenAdapt));
        Transform canvas = new GameObject("Canvas").transform;
        Transform bg = Add("BGgroup", canvas).transform;
        // One background per chapter, Chapter1 up to the length of ChapterLevels, five here.
        for (int i = 1; i <= GlobalConfig.ChapterLevels.Length; i++)
            Add("Chapter" + i, bg, typeof(Image));

        UIBegin begin = Add("UIBegin", canvas, typeof(UIBegin)).GetComponent<UIBegin>();
        begin.BGgroup = bg;
        begin.LogoGroup = Label("LogoGroup", begin.transform, "牛郎织女").transform;
        begin.ClickBegin = Button("ClickBegin", begin.transform, null).GetComponent<Button>();

        UISelect select = Add("UISelect", canvas, typeof(UISelect)).GetComponent<UISelect>();
        begin.uiSelectObj = select;
        // Four slots, the most levels any chapter has; in the two-level chapter the tests see the
        // last two hidden.
        select.levelBtns = new LevelBtn[4];
        for (int i = 0; i < select.levelBtns.Length; i++)
        {
            LevelBtn btn = Button("Level" + (i + 1), select.transform, null).AddComponent<LevelBtn>();
            btn.bg = btn.GetComponent<Image>();
            btn.btn = btn.GetComponent<Button>();
            btn.num = Add("num", btn.transform, typeof(Image)).GetComponent<Image>();
            select.levelBtns[i] = btn;
        }
        Button("Last", select.transform, select.LastChapter);
        Button("Next", select.transform, select.NextChapter);
        // The selector and both function groups start hidden, so they stay out of Find and the
        // render until a click opens them.
        select.gameObject.SetActive(false);

        UIMenu menu = Add("UIMenu", canvas, typeof(UIMenu)).GetComponent<UIMenu>();
        menu.funcBtnImage = Button("FuncBtn", menu.transform, menu.changeGroupState).GetComponent<Image>();
        menu.funcGroup = Add("FuncGroup", menu.transform);
        menu.soundBtnImage = Button("Sound", menu.funcGroup.transform, menu.ToggleMusic).GetComponent<Image>();
        Button("Quit", menu.funcGroup.transform, menu.QuitGame);
        menu.funcGroup.SetActive(false);
    }

    private static void MainGameScene()
    {
        // Only the game scene's camera carries DrawLine, the switch DropBlock checks.
        new GameObject("Main Camera", typeof(Camera), typeof(AudioSource), typeof(ScreenAdapt), typeof(DrawLine));
        GameManager manager = new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>();
        manager.niuLangZhiNv = new GameObject("NiuLangZhiNv", typeof(Image));
        // The lovers image starts hidden; the tests see it only in a screenshot taken after a win.
        manager.niuLangZhiNv.SetActive(false);
        manager.blocks = new GameObject("Blocks").transform;
        manager.Canvas = new GameObject("Canvas");

        UIMainGame ui = Add("UIMainGame", manager.Canvas.transform, typeof(UIMainGame)).GetComponent<UIMainGame>();
        ui.itemWrapper = Add("ItemWrapper", ui.transform);
        ui.funcBtnImage = Button("FuncBtn", ui.itemWrapper.transform, ui.changeGroupState).GetComponent<Image>();
        ui.funcGroup = Add("FuncGroup", ui.itemWrapper.transform);
        ui.soundBtnImage = Button("Sound", ui.funcGroup.transform, ui.ToggleMusic).GetComponent<Image>();
        ui.resetBtnImage = Button("Reset", ui.funcGroup.transform, ui.Reset).GetComponent<Image>();
        Button("Exit", ui.funcGroup.transform, ui.Exit);
        Button("Shot", ui.funcGroup.transform, ui.ShowShot);
        ui.funcGroup.SetActive(false);

        ui.progress = Add("Progress", ui.transform);
        Add("Chapter", ui.progress.transform, typeof(Image));
        Add("Level", ui.progress.transform, typeof(Image));
        ui.forShot = Add("ForShot", ui.transform);
        Label("LoveText", ui.forShot.transform, "");
        ui.forShot.SetActive(false);

        // SuccessUI carries its own Text, where the tests read the love word it shows.
        ui.successUI = Add("SuccessUI", ui.transform, typeof(Button), typeof(Text), typeof(Animator));
        Button("nextLevel", ui.successUI.transform, () =>
        {
            ui.CloseSuccessUI();
            ui.loadNextLevel();
        });
        Button("Return", ui.successUI.transform, ui.Exit);
        ui.successUI.SetActive(false);
        // The fail panel is itself a button; clicking it hides it in the tests.
        ui.failUI = Add("FailUI", ui.transform, typeof(Button));
        Label("Tip", ui.failUI.transform, "积木用完了，再试一次").AddComponent<Animator>();
        ui.failUI.SetActive(false);
    }

    private static GameObject UITutorialPrefab()
    {
        UITutorial tutorial = new GameObject("UITutorial", typeof(UITutorial)).GetComponent<UITutorial>();
        // One panel per code, each a button that closes the whole tutorial. The codes take the
        // form of WorkFlow.LevelCache, e.g. 0202 shows when level 202 loads in the tests.
        foreach (string id in new[] { "0101", "0202", "0301", "0401", "0501" })
        {
            Transform panel = Button(id, tutorial.transform, tutorial.Close).transform;
            Label("Content1", panel, "");
            if (id == "0101")
                Label("Content2", panel, "");
        }
        return tutorial.gameObject;
    }

    private static GameObject UIShotPrefab()
    {
        UIShot shot = new GameObject("UIShot", typeof(UIShot)).GetComponent<UIShot>();
        Label("Saved", shot.transform, "截图已保存");
        Button("Close", shot.transform, shot.Close);
        // Returned inactive, so each copy Instantiate builds starts hidden.
        shot.gameObject.SetActive(false);
        return shot.gameObject;
    }
}
