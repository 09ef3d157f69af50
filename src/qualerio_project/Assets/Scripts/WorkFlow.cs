/*
 * Holds the game state for the whole process in the static I: the current chapter and level, scene
 * changes, and unlock progress. Progress is stored in PlayerPrefs as one chapter*100+level number.
 * Level keys such as "203" split into chapter and level by /100 and %100.
 * GlobalConfig.ChapterLevels gives each chapter's level count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WorkFlow
{
    public static WorkFlow I = new WorkFlow();

    public bool showBeginUI = true;
    public int Chapter = 1;
    public int Level = 1;

    /// <summary>
    /// 当前关卡，四位数字，如 "0101"
    /// </summary>
    public string LevelCache
    {
        get { return Chapter.ToString("00") + Level.ToString("00"); }
    }

    public void LoadBeginScene(Transform bg)
    {
        for (int i = 0; i < bg.childCount; i++)
        {
            bg.GetChild(i).gameObject.SetActive(i == Chapter - 1);
        }
    }

    public void UILoading(Transform parent)
    {
        Object.Instantiate(Resources.Load<GameObject>(GlobalConfig.PrefabPath + "UILoading"), parent);
    }

    public void LoadLevel_MainGame(string level)
    {
        Chapter = int.Parse(level) / 100;
        Level = int.Parse(level) % 100;
        SceneManager.LoadScene("MainGame");
    }

    public void LoadLevel_Start()
    {
        SceneManager.LoadScene("Start");
    }

    public bool isMusicKeyOpen()
    {
        return PlayerPrefs.GetInt("playMusic", 1) == 1;
    }

    public bool isEndLevel()
    {
        return Chapter == GlobalConfig.ChapterLevels.Length && Level == GlobalConfig.ChapterLevels[Chapter - 1];
    }

    public void changeNextLevel()
    {
        Level++;
        // Past the chapter's last level this wraps to level 1 of the next chapter: with 8 levels
        // in chapter 1, moving on from 108 gives 201.
        if (Level > GlobalConfig.ChapterLevels[Chapter - 1])
        {
            Chapter++;
            Level = 1;
        }
        if (!isUnlocked(Chapter * 100 + Level))
        {
            // The saved unlock only grows, so replaying an earlier level keeps the higher
            // progress.
            PlayerPrefs.SetInt("unlockedLevel", Chapter * 100 + Level);
        }
    }

    public bool isUnlocked(int levelname)
    {
        return levelname <= PlayerPrefs.GetInt("unlockedLevel", 101);
    }
}
