using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Builds a level's bridges and buildings from its LevelArchitecture rows.
/// </summary>
public class BridgeManager : MonoBehaviour
{
    /// <summary>
    /// Each row's Prefabs/Architecture/{ArchitectureName} stands on BuildPlatform{BuildPlatformID},
    /// moved by Coordinate ("x,y,z") and turned 90 degrees for Direction 1; a positive HP replaces
    /// the prefab's. Rows with no such platform are skipped, as Main does for default towers.
    /// </summary>
    public void Init(List<LevelArchitecture> architectures)
    {
        for (int i = 0; i < architectures.Count; i++)
        {
            LevelArchitecture la = architectures[i];
            Transform platform = BuildManager.buildManager.platforms.FirstOrDefault(pf => pf.name == "BuildPlatform" + la.BuildPlatformID);
            if (platform == null) continue;

            string[] xyz = la.Coordinate.Split(',');
            Vector3 offset = new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
            GameObject prefab = Resources.Load("Prefabs/Architecture/" + la.ArchitectureName, typeof(GameObject)) as GameObject;
            GameObject obj = Instantiate(prefab, platform.position + offset, Quaternion.Euler(0, la.Direction == 1 ? 90 : 0, 0)) as GameObject;
            obj.transform.parent = transform;

            UnitArchitecture unit = obj.GetComponent<UnitArchitecture>();
            unit.architectureID = i;
            unit.direction = la.Direction;
            if (la.HP > 0) unit.HPAttribute.fullHPDefault = unit.HPAttribute.HP = unit.HPAttribute.fullHP = la.HP;
            unit.HPAttribute.UpdateOverlay();
        }
    }
}
