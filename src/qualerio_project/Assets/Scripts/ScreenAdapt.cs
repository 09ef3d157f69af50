/*
 * Fits the camera viewport to a 16:9 area with a 0.02 tolerance. Wider screens get bars at the
 * sides and narrower ones get bars at the top and bottom. The viewport is recalculated at start
 * and on each pause or resume.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ScreenAdapt:MonoBehaviour
{
    private float screenHeight;
    private float screenWidth;
    private float standardProportion = 16.0f / 9.0f;          // 标准宽高比
    private float standardBias = 0.02f;

    void Start()
    {
        UpdateCamera();
    }
    private void OnApplicationPause(bool pause)
    {
        Debug.LogWarning("OnApplicationPause:"+pause);
        UpdateCamera();
    }

    void LateUpdate()
    {
    }

    private void UpdateCamera()
    {
        screenHeight = Screen.height;
        screenWidth = Screen.width;

        Rect rect = new Rect();

        

        if (screenWidth / screenHeight > standardProportion + standardBias) // 设备宽高比 比标准宽高比大
        {
            // For 2340x1080, width is 1920/2340, about 0.82, and x is about 0.09, which centres
            // the view.
            rect.width = (screenHeight * standardProportion) / screenWidth;
            rect.height = 1;
            rect.x = ((1 - rect.width) / 2.0f);
            rect.y = 0;


        }
        else if (screenWidth / screenHeight < standardProportion - standardBias) // 设备宽高比 比标准宽高比小
        {
            rect.width = 1;
            // For 1024x768, height is 576/768, which is 0.75, and y is 0.125.
            rect.height = (screenWidth / standardProportion) / screenHeight;
            rect.x = 0;
            rect.y = ((1 - rect.height) / 2.0f);


        }
        else // 设备宽高比 和标准宽高比近似相等
        {
            rect.width = 1;
            rect.height = 1;
            rect.x = 0;
            rect.y = 0;


        }

        GetComponent<Camera>().rect = rect;
    }
}
