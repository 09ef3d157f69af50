/*
 * Controls the main game scene. Awake publishes the instance in the static I. Start clears every
 * placed block under blocks, passes the level key to TutorialMgr and plays the current chapter's
 * music from Resources. Chapter and level are read from WorkFlow.I.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager I;
    public GameObject Canvas;
    public GameObject niuLangZhiNv;
    public Transform blocks;
    public int blockCount = 3;  // 每关给的积木数

    void Awake()
    {
        I = this;
    }

    void Start()
    {
        Reset();
        LoadBgMusic();
    }

    public void Reset()
    {
        for (int i = blocks.childCount - 1; i >= 0; i--)
        {
            Destroy(blocks.GetChild(i).gameObject);
        }
        // The key is chapter*100+level with no padding: chapter 2, level 3 gives "203", not the
        // "0203" form of WorkFlow.LevelCache.
        TutorialMgr.Instance.OnLoadLevel((WorkFlow.I.Chapter * 100 + WorkFlow.I.Level).ToString());
    }

    public bool isLastBlock()
    {
        return blocks.childCount >= blockCount;
    }

    public void LoadBgMusic()
    {
        AudioSource audioSource = GameObject.Find("/Main Camera").GetComponent<AudioSource>();
        audioSource.clip = Resources.Load<AudioClip>("Music/chapter" + WorkFlow.I.Chapter);
        audioSource.Play();
    }

    public void ActiveNiuLangZhiNv()
    {
        niuLangZhiNv.SetActive(true);
    }

    public void InactiveNiuLangZhiNv()
    {
        niuLangZhiNv.SetActive(false);
    }
}
