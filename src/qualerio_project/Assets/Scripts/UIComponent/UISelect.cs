/*
 * Pages through chapters and shows one chapter's level buttons at a time, starting from WorkFlow's
 * current chapter. Paging stays between 1 and the chapter count in GlobalConfig.ChapterLevels.
 */
using UnityEngine;

public class UISelect : MonoBehaviour
{
    public LevelBtn[] levelBtns;
    private int chapter;

    public void SetBegin()
    {
        gameObject.SetActive(true);
        ShowChapter(WorkFlow.I.Chapter);
    }

    public void NextChapter()
    {
        if (chapter < GlobalConfig.ChapterLevels.Length)
        {
            ShowChapter(chapter + 1);
        }
    }

    public void LastChapter()
    {
        if (chapter > 1)
        {
            ShowChapter(chapter - 1);
        }
    }

    /// <summary>
    /// 按钮序号：已解锁为关卡号，未解锁为0，超出本章为-1
    /// </summary>
    private void ShowChapter(int chapter)
    {
        this.chapter = chapter;
        for (int n = 1; n <= levelBtns.Length; n++)
        {
            int levelname = chapter * 100 + n;
            // Example: 10 buttons, chapter 2 with 8 levels, and 203 unlocked. Buttons 1 to 3 get
            // their number, buttons 4 to 8 get 0, and buttons 9 and 10 get -1.
            int index = n > GlobalConfig.ChapterLevels[chapter - 1] ? -1 : WorkFlow.I.isUnlocked(levelname) ? n : 0;
            levelBtns[n - 1].Init(index, levelname);
            levelBtns[n - 1].lastIndex = index;
        }
    }
}
