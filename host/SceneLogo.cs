// The splash scene "jalvoliaLogo": the maker's logo, whose script goes on to "Main".
using UnityEngine;

public static class SceneLogo
{
    public static void Build()
    {
        Parts.Sprite(null, "jalvoliaLogo", "jalvoliaLogo").gameObject.AddComponent<jalvoliaLogo>();
    }
}
