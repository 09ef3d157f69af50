/*
 * Plays the game through Player.Command and checks Engine.Render's text of the screen, matching
 * lines of object paths followed by a bracketed name or a quoted text. All engine and game state
 * is static, so tests run one at a time. Each starts from a reset and a fresh launch on the Start
 * screen. Some tests skip the menus by calling WorkFlow directly, or call game methods such as
 * OpenResultWin to reach a state quickly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game as the Player joins it: a fresh launch, then a player's commands.
public class GameTests
{
    /// <summary>
    /// A leading slash makes GameObject.Find match a full path from a root.
    /// </summary>
    private const string Select = "/Canvas/UISelect/";
    private const string Game = "/Canvas/UIMainGame/";
    private const string Group = Game + "ItemWrapper/FuncGroup/";

    /// <summary>
    /// Saved prefs, the WorkFlow singleton, the play flag and a 1920×1080 screen are reset before
    /// launching. Without this, progress, music settings or a quit from one test would carry into
    /// the next.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        WorkFlow.I = new WorkFlow();
        Application.isPlaying = true;
        Screen.width = 1920;
        Screen.height = 1080;
        Player.Launch();
    }

    /// <summary>
    /// Each command also plays the frames Command adds, and the screen is rendered once after the
    /// last.
    /// </summary>
    private static string Play(params string[] commands)
    {
        foreach (string command in commands)
            Player.Command(command);
        return Engine.Render();
    }

    /// <summary>
    /// With showBeginUI off, the level is loaded straight from WorkFlow, then a second of frames
    /// lets the load finish. "502" is the last level, which the win test uses.
    /// </summary>
    private static string PlayLevel(string level)
    {
        WorkFlow.I.showBeginUI = false;
        WorkFlow.I.LoadLevel_MainGame(level);
        return Play("wait 1");
    }

    /// <summary>
    /// Looked up on each use because every scene load builds a new camera.
    /// </summary>
    private static AudioSource Music => GameObject.Find("/Main Camera").GetComponent<AudioSource>();

    [Fact]
    public void StartScreen_LogoWaitsForClick_LaterVisitsOpenLevelSelect()
    {
        string screen = Engine.Render();
        Assert.Contains("/Canvas/UIBegin/LogoGroup", screen);
        Assert.DoesNotContain(Select, screen);
        Assert.Contains(Select + "Level1", Play("click /Canvas/UIBegin/ClickBegin"));

        // A chapter set before going back to Start picks that chapter's background and opens the
        // level select directly, without the logo.
        WorkFlow.I.Chapter = 3;
        WorkFlow.I.LoadLevel_Start();
        screen = Play("wait 1");
        Assert.Contains(Select + "Level1", screen);
        Assert.DoesNotContain("LogoGroup", screen);
        Assert.Contains("/Canvas/BGgroup/Chapter3", screen);
        Assert.DoesNotContain("/Canvas/BGgroup/Chapter1", screen);
    }

    [Fact]
    public void LevelSelect_ShowsUnlockedNumbers_LocksTheRest_HidesPastTheChapter()
    {
        // changeNextLevel after chapter 4's level 4 moves progress into chapter 5. That chapter's
        // two levels leave Level3 and Level4 out of the render, so Last follows Level2.
        WorkFlow.I.Chapter = 4;
        WorkFlow.I.Level = 4;
        WorkFlow.I.changeNextLevel();
        string screen = Play("click /Canvas/UIBegin/ClickBegin");
        Assert.Contains(Select + "Level1 [010004]\n" + Select + "Level1/num [Level1]\n" + Select + "Level2 [Unlock]\n" + Select + "Last", screen);
    }

    [Fact]
    public void LockedLevel_ShowsItsNumberWhilePressed_AndLoadsNothing()
    {
        Play("click /Canvas/UIBegin/ClickBegin");
        // Level2 is locked on fresh progress. Pressing swaps its lock image for the number until
        // release, and clicking it brings no loading screen.
        Assert.Contains(Select + "Level2 [010005]\n" + Select + "Level2/num [Level2]", Play("press " + Select + "Level2"));
        Assert.Contains(Select + "Level2 [Unlock]\n" + Select + "Level3", Play("release " + Select + "Level2"));
        string screen = Play("click " + Select + "Level2", "wait 1");
        Assert.DoesNotContain("UILoading", screen);
        Assert.Contains(Select + "Level2", screen);
    }

    [Fact]
    public void ChapterArrows_FlipTheButtons_AndAnOldUnlockedButtonLoadsNothingOnceLocked()
    {
        Play("click /Canvas/UIBegin/ClickBegin");
        // Fresh progress unlocks only chapter 1's first level, so in chapter 2 every button is
        // locked. Three more Next clicks reach chapter 5, where Level3 is hidden, and Last goes
        // back to chapter 4.
        Assert.Contains(Select + "Level1 [Unlock]", Play("click " + Select + "Next"));
        Assert.Contains(Select + "Level2", Play("click " + Select + "Level1", "wait 1"));
        Assert.DoesNotContain("Level3", Play("click " + Select + "Next", "click " + Select + "Next", "click " + Select + "Next"));
        Assert.Contains(Select + "Level4 [Unlock]", Play("click " + Select + "Last"));
    }

    [Fact]
    public void PickingALevel_ShowsLoading_ThenOpensThatLevel()
    {
        WorkFlow.I.changeNextLevel();
        Play("click /Canvas/UIBegin/ClickBegin");
        // Invoking onClick directly, without Command's second of frames, catches the loading
        // screen before the level finishes loading.
        GameObject.Find(Select + "Level2").GetComponent<Button>().onClick.Invoke();
        Assert.Contains("/Canvas/UILoading(Clone) \"加载中……\"", Engine.Render());
        string screen = Play("wait 1");
        Assert.Contains(Game + "Progress/Level [2]", screen);
        Assert.Equal("0102", WorkFlow.I.LevelCache);
    }

    [Fact]
    public void StartMenu_OpensAndCloses_RemembersMusicOff_AndQuits()
    {
        Assert.Contains("/Canvas/UIMenu/FuncGroup/Sound [ActiveSound]", Play("click /Canvas/UIMenu/FuncBtn"));
        Assert.Contains("/Canvas/UIMenu/FuncGroup/Sound [unActiveSound]", Play("click /Canvas/UIMenu/FuncGroup/Sound"));
        Assert.DoesNotContain("FuncGroup", Play("click /Canvas/UIMenu/FuncBtn"));
        Play("click /Canvas/UIBegin/ClickBegin", "click " + Select + "Level1", "wait 1");
        Assert.Equal(0, Music.volume);

        // Music off is saved, so after a relaunch the new camera is silent too; only the
        // constructor clears PlayerPrefs.
        Player.Launch();
        Assert.Equal(0, Music.volume);
        // Quit clears Application.isPlaying, which is also what ends Player.Main's command loop.
        Play("click /Canvas/UIMenu/FuncBtn", "click /Canvas/UIMenu/FuncGroup/Quit");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void LevelStart_ShowsProgressMusicAndItsTutorialOnce()
    {
        string screen = Play("click /Canvas/UIBegin/ClickBegin", "click " + Select + "Level1", "wait 1");
        Assert.Contains(Game + "Progress/Chapter [chapter1]\n" + Game + "Progress/Level [1]", screen);
        Assert.Equal("chapter1", Music.clip.name);
        string tutorial = "/Canvas/UITutorial(Clone)/0101/";
        Assert.Contains(tutorial + "Content1 \"" + ConfigTableController<ConfigTableTutorial>.Instance.GetConfigByID("L01011").content, screen);
        Assert.Contains(tutorial + "Content2 \"" + ConfigTableController<ConfigTableTutorial>.Instance.GetConfigByID("L01012").content, screen);
        Assert.DoesNotContain(tutorial, Play("click /Canvas/UITutorial(Clone)/0101"));
        // Reset restarts the level without reopening the tutorial, so it shows once.
        Assert.DoesNotContain(tutorial, Play("click " + Game + "ItemWrapper/FuncBtn", "click " + Group + "Reset"));

        Assert.Contains("/0202/Content1 \"" + ConfigTableController<ConfigTableTutorial>.Instance.GetText("L02021"), PlayLevel("202"));
        // Only levels with a panel in the UITutorial prefab open one; 203 has none.
        Assert.DoesNotContain("/Canvas/UITutorial(Clone)/0", PlayLevel("203"));
    }

    [Fact]
    public void InGameFunctionGroup_OpensAndTogglesMusic()
    {
        PlayLevel("102");
        Assert.Contains(Game + "ItemWrapper/FuncBtn [Active_Group]", Play("click " + Game + "ItemWrapper/FuncBtn"));
        Assert.Contains(Group + "Sound [unActiveSound]", Play("click " + Group + "Sound"));
        Assert.Equal(0, Music.volume);
        Assert.Contains(Group + "Sound [ActiveSound]", Play("click " + Group + "Sound"));
        Assert.Equal(1, Music.volume);
        string screen = Play("click " + Game + "ItemWrapper/FuncBtn");
        Assert.Contains("FuncBtn [unActive_Group]", screen);
        Assert.DoesNotContain("FuncGroup", screen);
    }

    [Fact]
    public void Win_ShowsALoveWordAndNextLevel_OrReturnAtTheLastLevel()
    {
        PlayLevel("404");
        string screen = Play("result win");
        string loveWords = Resources.Load<TextAsset>("Config/ConfigTableLoveWords").text;
        string text = UIMainGame.I.successUI.GetComponent<Text>().text;
        // The success text must be a whole line of the love-words table, found between a tab and a
        // newline.
        Assert.Contains("\t" + text + "\n", loveWords);
        Assert.Contains(Game + "SuccessUI \"" + text + "\"\n" + Game + "SuccessUI/nextLevel\n", screen);

        // At the last level only Return is offered, with no nextLevel.
        PlayLevel("502");
        Assert.Contains(Game + "SuccessUI/Return", Play("result win"));
        Assert.DoesNotContain("nextLevel", Engine.Render());
    }

    [Fact]
    public void Loss_ShowsTheFailureOnlyOnceTheLastBlockIsDropped()
    {
        PlayLevel("102");
        // After two blocks a lose result shows nothing; FailUI appears only after the third block,
        // and clicking it hides it.
        Assert.DoesNotContain("FailUI", Play("block", "block", "result lose"));
        Assert.Contains(Game + "FailUI", Play("block", "result lose"));
        Assert.DoesNotContain("FailUI", Play("click " + Game + "FailUI"));
    }

    [Fact]
    public void NextLevel_CrossesTheChapter_ClearsBlocks_AndUnlocksIt()
    {
        PlayLevel("104");
        // Level 104 ends chapter 1, so nextLevel crosses into chapter 2's first level. The click
        // also removes the dropped block, hides SuccessUI and switches the music clip.
        string screen = Play("block", "result win", "click " + Game + "SuccessUI/nextLevel");
        Assert.Contains(Game + "Progress/Chapter [chapter2]\n" + Game + "Progress/Level [1]", screen);
        Assert.DoesNotContain("/Blocks/Block", screen);
        Assert.DoesNotContain("SuccessUI", screen);
        Assert.Equal("chapter2", Music.clip.name);
        Assert.Equal("0201", WorkFlow.I.LevelCache);

        // Back at Start, chapter 2's first level is now unlocked and shows its number image.
        WorkFlow.I.LoadLevel_Start();
        Assert.Contains(Select + "Level1 [010004]", Play("wait 1"));
    }

    [Fact]
    public void Reset_RemovesTheDroppedBlocks()
    {
        PlayLevel("102");
        Assert.Contains("/Blocks/Block", Play("block", "block"));
        Assert.DoesNotContain("/Blocks/Block", Play("click " + Game + "ItemWrapper/FuncBtn", "click " + Group + "Reset"));
    }

    [Fact]
    public void Screenshot_HoldsTheLoveTextAndLoversAfterAWin_AndStopsDrawingUntilClosed()
    {
        PlayLevel("102");
        string shotFile = Path.Combine(Application.persistentDataPath, GlobalConfig.ShotFileName);
        // With the shot panel open, drawing is off, so block drops nothing. The shot file, a text
        // render in persistentDataPath, has no love text before a win.
        string screen = Play("click " + Game + "ItemWrapper/FuncBtn", "click " + Group + "Shot", "block");
        Assert.DoesNotContain("LoveText", File.ReadAllText(shotFile));
        Assert.Contains("/Canvas/UIShot(Clone)/Close", screen);
        Assert.DoesNotContain("/Blocks/Block", screen);
        Assert.Contains("/Blocks/Block", Play("click /Canvas/UIShot(Clone)/Close", "block"));

        // The function group opened earlier is still open, so Shot is clickable without FuncBtn.
        // After the win the shot holds the love text and lovers but no buttons or panel, and the
        // lovers are hidden again on the live screen.
        Play("result win", "click " + Group + "Shot");
        string shot = File.ReadAllText(shotFile);
        Assert.Contains(Game + "ForShot/LoveText \"" + UIMainGame.I.successUI.GetComponent<Text>().text + "\"", shot);
        Assert.Contains("/NiuLangZhiNv", shot);
        Assert.DoesNotContain("ItemWrapper", shot);
        Assert.DoesNotContain("UIShot", shot);
        Assert.DoesNotContain("/NiuLangZhiNv", Engine.Render());
    }

    [Fact]
    public void Exit_GoesBackToTheOpenLevelSelect()
    {
        Play("click /Canvas/UIBegin/ClickBegin", "click " + Select + "Level1", "wait 1");
        string screen = Play("click " + Game + "ItemWrapper/FuncBtn", "click " + Group + "Exit");
        Assert.Contains(Select + "Level1 [010004]", screen);
        Assert.DoesNotContain("LogoGroup", screen);
    }

    [Fact]
    public void ScreenAdapt_LetterboxesTheCameraTo16By9()
    {
        // Letterboxing to 16:9 at a height of 1080. At 2400 wide the view keeps 1080 × 16/9 = 1920
        // columns: width 0.8, with 0.1 on each side. At 1440 it keeps 1440 × 9/16 = 810 rows:
        // height 0.75, with 0.125 above and below.
        Screen.width = 2400;
        Player.Launch();
        Assert.Contains("/Main Camera rect(0.1, 0, 0.8, 1)", Engine.Render());
        Screen.width = 1440;
        Player.Launch();
        Assert.Contains("/Main Camera rect(0, 0.125, 1, 0.75)", Engine.Render());
    }

    [Fact]
    public void RigibodyState_ShowsWhetherItsBodySleeps()
    {
        PlayLevel("102");
        // The render ends False for a freshly dropped block and True once its body sleeps and a
        // few frames pass.
        Assert.EndsWith("False\n", Play("block"));
        GameManager.I.blocks.GetChild(0).GetComponent<Rigidbody2D>().Sleep();
        Assert.EndsWith("True\n", Play("wait 0.1"));
    }

    [Fact]
    public void ReflectionTest_WritesJson_LogsObstacleInts_AndStepsItsEnumerator()
    {
        StringWriter log = new StringWriter();
        // Console output is captured so the wait, ReflectionOutput and MoveNext can be compared as
        // one log. The ObstacleData fields appear in declaration order, 7, 8, 9.
        Console.SetOut(log);
        ReflectionTest test = new GameObject("ReflectionTest", typeof(ReflectionTest)).GetComponent<ReflectionTest>();
        // The wait lets the component start and write its JSON file.
        Play("wait 0.1");
        Assert.Equal("{\"name\":\"1\",\"stringDict\":{\"key\":\"value\"}}", File.ReadAllText(Path.Combine(Application.persistentDataPath, "jsonTest2.txt")));
        test.ReflectionOutput(new ObstacleData { type = 7, x = 8, y = 9 });
        test.MoveNext();
        Assert.Equal("ObstacleData\n7\n8\n9\n1\nSystem.Action`1[System.Int32]\n1\n", log.ToString());
    }

    [Fact]
    public void Continuation_WaitsForWhatItNests_AndExitStopsItWithWhatItWaitsOn()
    {
        List<string> steps = new List<string>();
        IEnumerator Inner()
        {
            steps.Add("inner");
            yield return null;
            steps.Add("inner done");
        }
        IEnumerator Outer()
        {
            // Yielding a nested continuation resumes Outer only after Inner has run to its end, so
            // "outer" follows "inner done".
            yield return Continuation.WaitForNextContinuation(Inner());
            steps.Add("outer");
        }
        Continuation.Start(Outer());
        Continuation wait = Continuation.WaitForSeconds(5, GameTimerManager.Instance.Mgr);
        IEnumerator Waiting()
        {
            yield return wait;
            steps.Add("late");
        }
        Continuation waiting = Continuation.Start(Waiting());
        Play("wait 0.2");
        // Exiting at 0.2 seconds, long before the 5-second wait ends, keeps "late" out of steps.
        Continuation.ExitContinuation(waiting);
        Play("wait 5");
        Assert.Equal(new[] { "inner", "inner done", "outer" }, steps);
        Assert.True(wait.IsDone);
    }

    [Fact]
    public void LoveWords_KeepTheRecentOnesOut()
    {
        PlayLevel("102");
        List<string> texts = new List<string>();
        for (int i = 0; i < 30; i++)
        {
            UIMainGame.I.ShowSuccessUI();
            texts.Add(UIMainGame.I.successUI.GetComponent<Text>().text);
        }
        // From the ninth text on, each must differ from the eight before it: for i = 8, texts[8]
        // is checked against texts[0] to texts[7].
        for (int i = 8; i < texts.Count; i++)
            Assert.DoesNotContain(texts[i], texts.Skip(i - 8).Take(8));
    }
}
