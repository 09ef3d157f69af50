/*
 * Drives the in-game HUD: the chapter and level progress images, the collapsible function button
 * group, the music switch, screenshots, and the success and fail popups. Awake stores the instance
 * in the static I, wires each popup's button to hide that popup, finds the Main Camera's
 * AudioSource and reapplies the saved music state, so the other methods depend on Awake having
 * run. Level changes and resets go through WorkFlow.I and GameManager.I. For a screenshot,
 * itemWrapper is swapped for forShot around the UIShot call and then swapped back.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMainGame : MonoBehaviour
{

    public GameObject itemWrapper;
    public GameObject forShot;
    public GameObject funcGroup;
    public Image funcBtnImage;
    public Image soundBtnImage;
    public Image resetBtnImage;

    /// <summary>
    /// Holds ids of recently shown love texts, oldest first. GetLoveText draws again whenever its
    /// new random id is already in this list.
    /// </summary>
    private List<string> nearestTextIDs = new List<string>();
    /// <summary>
    /// Starts false, so the first changeGroupState call opens the group.
    /// </summary>
    private bool isGroupActive = false;
    private AudioSource audioSource;
    public static UIMainGame I;
    public GameObject successUI;
    public GameObject failUI;
    public GameObject progress;
    private GameObject uiShot;
    

    void Awake()
    {
        // Gives other scripts a static access point; the last UIMainGame to run Awake overwrites
        // it.
        I = this;
        successUI.GetComponentInChildren<Button>().onClick.AddListener(() => {
            successUI.SetActive(false);
        });
        failUI.GetComponentInChildren<Button>().onClick.AddListener(() => {
            failUI.SetActive(false);
        });
        // Music is switched by volume, not by stopping the clip. ToggleMusic reads this volume
        // back as the on/off state.
        audioSource = GameObject.Find("/Main Camera").GetComponent<AudioSource>();
        ShowProgress();
        // Reapplying the saved setting also rewrites the playMusic preference and the sound button
        // sprite.
        if (WorkFlow.I.isMusicKeyOpen())
        {
            PlayMusic();
        }
        else
        {
            StopMusic();
        }
    }
    public void ShowProgress()
    {
        // The path is built from the current chapter, so chapter 2 loads
        // Texture/progress/chapter2. The level sprite is loaded by its bare level value.
        Sprite chapter = Resources.Load<Sprite>("Texture/progress/chapter" + WorkFlow.I.Chapter);
        progress.transform.FindChild("Chapter").GetComponent<Image>().sprite = chapter;
        Sprite level = Resources.Load<Sprite>("Texture/progress/"+WorkFlow.I.Level);
        progress.transform.FindChild("Level").GetComponent<Image>().sprite = level;

    }
    public void changeGroupState()
    {
        isGroupActive = !isGroupActive;
        // The sprite and the group's visibility both follow the flag, so the button image matches
        // whether the group is open.
        string imgSrc = (isGroupActive) ? "Active_Group" : "unActive_Group";
        funcBtnImage.sprite = Resources.Load<Sprite>("Texture/MainGame/" + imgSrc);
        funcGroup.SetActive(isGroupActive);
    }

    public void PlayMusic()
    {
        soundBtnImage.sprite = Resources.Load<Sprite>("Texture/MainGame/ActiveSound");
        PlayerPrefs.SetInt("playMusic",1);
        audioSource.volume = 1;
    }

    public void StopMusic()
    {
        soundBtnImage.sprite = Resources.Load<Sprite>("Texture/MainGame/unActiveSound");
        PlayerPrefs.SetInt("playMusic", 0);
        audioSource.volume = 0;
    }


    public void ToggleMusic()
    {
        // Any volume above zero counts as playing.
        if (audioSource.volume > 0)
        {
            StopMusic();
        }
        else {
            PlayMusic();
        }
    }

    public void Exit()
    {
        WorkFlow.I.UILoading(transform.parent);
        WorkFlow.I.LoadLevel_Start();
    }

    public void Reset()
    {
        CloseSuccessUI();
        GameManager.I.Reset();
    }

    private void loadShotPrefab()
    {
        // The UIShot prefab is instantiated once under GameManager's canvas and reused on later
        // shots.
        if (uiShot == null)
        {
            uiShot = Resources.Load<GameObject>("UIPrefab/UIShot");
            uiShot = Instantiate(uiShot,GameManager.I.Canvas.transform);
        }
    }

    public void ShowShot()
    {
        loadShotPrefab();
        // If the success popup is active, the pass shot is taken, which shows the love text;
        // otherwise the progress shot hides that text.
        if (successUI.activeInHierarchy)
        {
            ShowShotPass();
        }
        else
        {
            ShowShotProgress();
        }
        // Line drawing stays disabled after either kind of shot until EnableDrawLine is called.
        DisableDrawLine();
    }

    private void ShowShotProgress()
    {
        forShot.transform.FindChild("LoveText").gameObject.SetActive(false);
        // BeforeShot must come before Shot and AfterShot after it, or itemWrapper stays hidden and
        // forShot stays visible.
        BeforeShot();
        uiShot.GetComponentInChildren<UIShot>().Shot();
        AfterShot();
    }

    private void ShowShotPass()
    {
        Text text = forShot.transform.FindChild("LoveText").GetComponent<Text>();
        // Copies the success popup's text so the captured image shows the same love words.
        text.text = successUI.GetComponentInChildren<Text>().text;
        text.gameObject.SetActive(true);
        // The popup is hidden and NiuLangZhiNv activated only for the capture; both are reverted
        // once AfterShot has run.
        successUI.SetActive(false);
        GameManager.I.ActiveNiuLangZhiNv();
        BeforeShot();
        uiShot.GetComponentInChildren<UIShot>().Shot();
        AfterShot();
        successUI.SetActive(true);
        GameManager.I.InactiveNiuLangZhiNv();
    }

    private void BeforeShot()
    {
        itemWrapper.gameObject.SetActive(false);
        forShot.SetActive(true);
    }

    private void AfterShot()
    {
        itemWrapper.gameObject.SetActive(true);
        forShot.SetActive(false);
    }

    public void EnableDrawLine()
    {
        GameObject.Find("/Main Camera").GetComponent<DrawLine>().EnableDraw();
    }

    public void DisableDrawLine()
    {
        GameObject.Find("/Main Camera").GetComponent<DrawLine>().DisableDraw();
    }

    public void OpenResultWin(bool result)
    {
        if (result)
        {
            ShowSuccessUI();
        }
        else
        {
            // A failed result opens the fail popup only when GameManager reports the last block;
            // otherwise nothing is shown.
            if (GameManager.I.isLastBlock())
            {
                ShowFailUI();
            }
        }
    }

    public void loadNextLevel()
    {
        if (WorkFlow.I.isEndLevel())
        {
        }
        else
        {
            WorkFlow.I.changeNextLevel();
            GameManager.I.Reset();
            GameManager.I.LoadBgMusic();
            ShowProgress();
        }
    }

    public void CloseSuccessUI()
    {
        successUI.SetActive(false);
    }

    private string GetLoveText()
    {
        int count = ConfigTableController<ConfigTableLoveWords>.Instance.Count;
        // Random.Range with int bounds excludes the upper bound, so ids run from 1 to count; for
        // example, a count of 5 gives ids 1 to 5.
        string id = UnityEngine.Random.Range(1, count + 1).ToString();
        if (nearestTextIDs.Contains(id))
        {
            // A repeated id triggers a recursive retry with a fresh draw.
            return GetLoveText();
        }
        else
        {
            nearestTextIDs.Add(id);
            // Once the list's Capacity exceeds 10, the entry at index 0 is removed so that id can
            // be drawn again.
            if (nearestTextIDs.Capacity > 10)
            {
                nearestTextIDs.RemoveAt(0);
            }
            return ConfigTableController<ConfigTableLoveWords>.Instance.GetText(id);
        }
    }

    public void ShowSuccessUI()
    {
        Text text = successUI.GetComponentInChildren<Text>();
        Transform nextLevel = successUI.transform.FindChild("nextLevel");
        Transform returnDesktop = successUI.transform.FindChild("Return");
        // At the end level only the Return button is shown; otherwise only nextLevel is shown.
        if (WorkFlow.I.isEndLevel())
        {
            nextLevel.gameObject.SetActive(false);
            returnDesktop.gameObject.SetActive(true);
        }
        else
        {
            nextLevel.gameObject.SetActive(true);
            returnDesktop.gameObject.SetActive(false);
        }
        text.text = GetLoveText();
        var c = text.color;
        // The text starts at alpha 0.1, and DOFade then brings it to full opacity over 10 seconds.
        c.a = 0.1f;
        text.color = c;
        successUI.SetActive(true);
        // An empty state name with layer -1 and time 0 restarts the animator's current state each
        // time the popup opens.
        successUI.GetComponentInChildren<Animator>().Play(string.Empty, -1, 0);
        text.DOFade(1, 10);
    }

    private string FillRightZero(string str,int resultLength)
    {
        // Prepends zeros until str reaches resultLength, so "7" with 3 gives "007". A string
        // already that long or longer gives a count of zero or less and is returned unchanged.
        int count = resultLength - str.Length;
        for(int i = 0; i < count; i++)
        {
            str = "0"+str;
        }
        return str;
    }

    public void CloseFailUI()
    {
        failUI.SetActive(false);
    }

    public void ShowFailUI()
    {
        failUI.SetActive(true);
        // Restarts the fail animation from time 0 on every opening, just as ShowSuccessUI does for
        // its popup.
        failUI.GetComponentInChildren<Animator>().Play(string.Empty, -1, 0);
    }
}
