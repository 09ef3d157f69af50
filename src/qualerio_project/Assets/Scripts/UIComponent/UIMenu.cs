/*
 * In-game menu with an expandable function group and a music switch. Music state is stored in
 * PlayerPrefs as "playMusic" and applied through the volume of the AudioSource on the root "Main
 * Camera".
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMenu :MonoBehaviour
{
    public GameObject funcGroup;
    public Image funcBtnImage;
    public Image soundBtnImage;
    private bool isGroupActive = false;
    private AudioSource audioSource;

    void Awake()
    {
        // The leading slash makes Find match only a root object named "Main Camera".
        audioSource = GameObject.Find("/Main Camera").GetComponent<AudioSource>();
        if (WorkFlow.I.isMusicKeyOpen())
        {
            PlayMusic();
        }
        else
        {
            StopMusic();
        }
    }


    public void QuitGame()
    {
        Application.Quit();
    }

    public void changeGroupState()
    {
        isGroupActive = !isGroupActive;
        string imgSrc = (isGroupActive) ? "Active_Group" : "unActive_Group";
        funcBtnImage.sprite = Resources.Load<Sprite>("Texture/MainGame/" + imgSrc);
        funcGroup.SetActive(isGroupActive);
    }

    public void PlayMusic()
    {
        soundBtnImage.sprite = Resources.Load<Sprite>("Texture/MainGame/ActiveSound");
        PlayerPrefs.SetInt("playMusic", 1);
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
        // Volume is the only on/off state, so any volume above zero counts as playing.
        if (audioSource.volume > 0)
        {
            StopMusic();
        }
        else {
            PlayMusic();
        }
    }
}
