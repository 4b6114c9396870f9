/// <summary>
/// Device resolution faked in the editor by UIRootExtend (height_width); NULL uses 960x640.
/// </summary>
public enum Phone
{
    NULL,
    R1136_640,
    R854_480,
    R1920_1080,
    R800_480,
    R960_540,
    R1184_720,
    R1280_720,
    R1280_800,
    R1024_768,
    R1334_750
}
