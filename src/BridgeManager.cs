using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Builds a level's bridges and buildings from its LevelArchitecture rows.
/// </summary>
public class BridgeManager : MonoBehaviour
{
    public void Init(List<LevelArchitecture> architectures)
    {
        throw new NotImplementedException("Towers");
    }
}
