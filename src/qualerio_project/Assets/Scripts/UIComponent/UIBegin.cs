/*
 * Title panel that loads the begin-scene backdrop, then either waits for a tap or goes straight to
 * level select.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBegin : MonoBehaviour
{
    public Button ClickBegin;
    public UISelect uiSelectObj;
    public Transform BGgroup;
    public Transform LogoGroup;

    void Awake () {
        WorkFlow.I.LoadBeginScene(BGgroup);

        if (WorkFlow.I.showBeginUI)
        {
            Debug.LogWarning("showBeginUI");
            ClickBegin.onClick.AddListener(OpenLevelSelect);
            // Clearing the flag means later visits skip the title and logo.
            WorkFlow.I.showBeginUI = false;
        }else{
            Debug.LogWarning("level select");
            LogoGroup.gameObject.SetActive(false);
            OpenLevelSelect();
        }
	}
	
    public void OpenLevelSelect()
    {
        uiSelectObj.SetBegin();
        gameObject.SetActive(false);
    }
}
