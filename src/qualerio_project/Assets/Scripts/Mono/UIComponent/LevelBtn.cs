/*
 * Drives one level-select button that turns about its Y axis to swap faces. Init picks hiding,
 * showing, flipping out, or flipping out and back in with new content, and Set chooses the face
 * and click handler. Pressing a locked button flips it to its number, and releasing flips it back.
 * handelAnimationEnd holds the step to run when a flip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LevelBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public Image bg;
    public Image num;
    public Button btn;

    [HideInInspector]
    public int btnNum;
    public UnityAction handelAnimationEnd = null;
    public int lastIndex = -1;

    public void Init(int Index,int levelname) {
        // Keeps the last two digits for the number PlayToNum shows, e.g. 203 gives 3.
        btnNum = levelname%100;
        // With lastIndex at -1, an Index of -1 hides the button and any other index shows it.
        // Otherwise an Index of -1 flips out and disables, and any other index flips out, resets
        // and flips back in.
        if (lastIndex == -1 && Index == -1)
        {
            gameObject.SetActive(false);
            return;
        }
        if (lastIndex == -1)
        {
            gameObject.SetActive(true);
            Set(Index,levelname);
            PlayToView();
        }
        else if(Index == -1)
        {
            PlayToDisable();
        }
        else
        {
            PlayToNextCharpt(Index,levelname);
        }
    }
    
    private void Set(int Index,int levelname)
    {
        // Clearing first keeps repeated Set calls from stacking click handlers. Index 0 shows the
        // locked face and adds no handler.
        btn.onClick.RemoveAllListeners();
        if (Index == 0)
        {
            bg.sprite = Resources.Load<Sprite>("Texture/LevelSelectNew/Unlock");
            num.gameObject.SetActive(false);
        }
        else
        {
            bg.sprite = Resources.Load<Sprite>("Texture/LevelSelectNew/010004");
            num.sprite = Resources.Load<Sprite>("Texture/LevelSelectNew/Level"+Index);
            num.gameObject.SetActive(true);
            // A click shows loading under the grandparent transform, then loads the level named
            // levelname after half a second.
            btn.onClick.AddListener(()=> {
                WorkFlow.I.UILoading(transform.parent.parent);
                StartCoroutine(waitForLoadLevel(levelname.ToString()));
            });
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        //Do Something When Player Mouse Down.
        Debug.Log(gameObject.name+" Was Down.");
        PlayToNum();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        //Do Something When Player Mouse Up.
        Debug.Log(gameObject.name + " Was Up.");
        PlayToLock();
    }

    IEnumerator waitForLoadLevel(string level)
    {

        yield return new WaitForSeconds(0.5f);
        WorkFlow.I.LoadLevel_MainGame(level);
    }

    /// <summary>
    /// 点击播放
    /// </summary>
    public void PlayToView()
    {
        StartCoroutine(BtnAnimation(true));
    }
    
    /// <summary>
    /// 禁用播放
    /// </summary>
    public void PlayToDisable()
    {
        handelAnimationEnd = () =>
        {
            gameObject.SetActive(false);
        };
        StartCoroutine(BtnAnimation(false));
    }

    public void PlayToNextCharpt(int Index, int levelname)
    {
        handelAnimationEnd = () => {
            Set(Index,levelname);
            StartCoroutine(BtnAnimation(true));
        };
        StartCoroutine(BtnAnimation(false));
    }

    public void PlayToNum()
    {
        if (bg.sprite.name == "Unlock")
        {
            bg.sprite = Resources.Load<Sprite>("Texture/LevelSelectNew/010005");
            num.sprite = Resources.Load<Sprite>("Texture/LevelSelectNew/Level" + btnNum);
            num.gameObject.SetActive(true);
            StartCoroutine(BtnAnimation(true));
        }
    }

    public void PlayToLock()
    {
        if (bg.sprite.name == "010005")
        {
            num.gameObject.SetActive(false);
            bg.sprite = Resources.Load<Sprite>("Texture/LevelSelectNew/Unlock");
            StartCoroutine(BtnAnimation(true));
        }
    }

    /// <summary>
    /// 动画，true为显示图片，false为显示背景
    /// </summary>
    /// <param name="endIsView"></param>
    /// <returns></returns>
    public IEnumerator BtnAnimation(bool endIsView)
    {
        // Reading back a y of -90 gives 270, so a reveal sweeps 270 to 360, the same as -90 to 0.
        // A hide sweeps 0 to 90, where the button is edge-on.
        transform.localEulerAngles = new Vector3(0, endIsView ? -90 : 0, 0);
        float sourceAngle = transform.localEulerAngles.y;
        float detalAngle = 0;
        while (detalAngle < 90)
        {
            yield return new WaitForEndOfFrame();
            // At 90 degrees a second, a flip lasts about one second. The last step can pass 90, so
            // the angle is snapped after the loop.
            detalAngle += Time.deltaTime * 90;
            transform.localEulerAngles = new Vector3(0, sourceAngle + detalAngle, 0);
        }

        Vector3 v3 = transform.localEulerAngles;
        v3.Set(0, endIsView ? 0 : 90, 0);
        transform.localEulerAngles = v3;

        // The callback is cleared only after it runs, so the reveal that PlayToNextCharpt's
        // callback starts ends with nothing to repeat.
        if (handelAnimationEnd != null)
        {
            handelAnimationEnd.Invoke();
            handelAnimationEnd = null;
        }
    }
}
