/*
 * Sets the UI root's manual height at startup so that a layout designed at 640 wide by 960 tall
 * fits the screen's aspect ratio. A standalone Windows build instead forces a fixed windowed
 * resolution and camera size, then stops. In the editor, the PhoneType chosen in the inspector
 * supplies a simulated width and height, and a map camera size scaled by that aspect is written to
 * Global. On devices, the real screen size is used.
 */
using UnityEngine;

public class UIRootExtend : MonoBehaviour {

    private float ScreenWidth;
    private float ScreenHeight;
    private UIRoot _UIRoot;

    /// <summary>
    /// Only read in the editor; Phone.NULL and any value not listed in the switch fall to the
    /// default 640x960 case.
    /// </summary>
    public Phone PhoneType = Phone.NULL;


    void Awake()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            Screen.SetResolution(344, 610, false);
            UICamera.mainCamera.orthographicSize = 1.87f;
            // Returning here leaves the UIRoot manual height untouched in the Windows player.
            return;
        }

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            float width = 640;
            float height = 1136;
            switch (PhoneType)
            {
                case Phone.R1136_640:
                    ScreenWidth = 640;
                    ScreenHeight = 1136;
                    break;
                case Phone.R854_480:
                    ScreenWidth = 480;
                    ScreenHeight = 854;
                    break;
                case Phone.R1920_1080:
                    ScreenWidth = 1080;
                    ScreenHeight = 1920;
                    break;
                case Phone.R800_480:
                    ScreenHeight = 800;
                    ScreenWidth = 480;
                    break;
                case Phone.R960_540:
                    ScreenHeight = 960;
                    ScreenWidth = 540;
                    break;
                case Phone.R1184_720:
                    ScreenHeight = 1184;
                    ScreenWidth = 720;
                    break;
                case Phone.R1280_720:
                    ScreenHeight = 1280;
                    ScreenWidth = 720;
                    break;
                case Phone.R1280_800:
                    ScreenHeight = 1280;
                    ScreenWidth = 800;
                    break;
                case Phone.R1024_768:
                    ScreenHeight = 1024;
                    ScreenWidth = 768;
                    break;
                case Phone.R1334_750:
                    ScreenHeight = 1334;
                    ScreenWidth = 750;
                    break;
                default:
                    ScreenHeight = 960;
                    ScreenWidth = 640;
                    break;
            }


            //PC运行时设定宽高不变
            float TargetForecast = 5.65f;
            float target = ScreenHeight / ScreenWidth;
            float standardTarget = height / width;
            // Scales the base camera size by how much the simulated aspect differs from 1136/640.
            // For example, 1136x640 gives 1.775/1.775*5.65 = 5.65, while 960x640 gives
            // 1.5/1.775*5.65 ≈ 4.77.
            float forecast = target / standardTarget * TargetForecast;

            Global.ScreenWidth = ScreenWidth;
            Global.ScreenHeight = ScreenHeight;
            Global.MapScreenCameraSize = forecast;
        }
        else
        {
            ScreenWidth = Screen.width;
            ScreenHeight = Screen.height;
        }

        float standardWidth = 640;
        float standardHeight = 960;

        /*UI缩放适配*/
        _UIRoot = this.GetComponent<UIRoot>();
        // Taller screens keep the 640 design width and grow the height, so 1136x640 gives
        // round(640/640*1136) = 1136. Wider screens, such as 1024x768 with a ratio of 1.33, keep
        // 960.
        if (ScreenHeight / ScreenWidth > standardHeight / standardWidth)//设备屏幕偏长
        {
            _UIRoot.manualHeight = Mathf.RoundToInt(standardWidth / ScreenWidth * ScreenHeight);
        }
        else
        {
            _UIRoot.manualHeight = Mathf.RoundToInt(standardHeight);
        }
    }

}
