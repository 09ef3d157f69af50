/*
 * Saves a screenshot to GlobalConfig.ShotFileName and shows this panel; closing the panel hides it
 * and turns line drawing back on.
 */
using UnityEngine;

public class UIShot : MonoBehaviour
{
    public void Shot()
    {
        ScreenCapture.CaptureScreenshot(GlobalConfig.ShotFileName);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        UIMainGame.I.EnableDrawLine();
    }
}
