/*
 * Each unpaused frame, shows one reminder marker over every tower that is not level-capped and
 * whose GetCost the player can afford, and removes markers whose towers no longer qualify. Markers
 * are kept in a list and matched to towers by tower ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UpgradeReminderManager : MonoBehaviour
{
    GameObject thisObj;
    public UpgradeReminder upgradeReminder;
    List<UpgradeReminder> listUpgradeReminder = new List<UpgradeReminder>();

    void Awake() { thisObj = gameObject; }


    void Start() {
        
    }

    void Update() {
        // Skipped while time is stopped, so markers stay unchanged during a pause.
        if (Time.timeScale == 0)return;
        RefreshDate();
    }

    void RefreshDate()
    {
        if (upgradeReminder == null) return;
        
        List<int> usefulTows = new List<int>(); ;
        List<UnitTower> towers = GameControl.GetAllTower();
        for (int i = 0; i < towers.Count; i++) {
            UnitTower T = towers[i];
            if (T.IsLevelCapped()) continue;
            int[] towCost=T.GetCost();
            if (GameControl.HaveSufficientResource(towCost)) {
                usefulTows.Add(T.GetTowerID());
                // One marker per tower ID: a new one is spawned at the tower's position only when
                // no listed marker has this ID.
                if (listUpgradeReminder.Where(u=>u.towId==T.GetTowerID()).Count()<=0)
                {
                    UpgradeReminder item = Instantiate(upgradeReminder, T.transform.position, Quaternion.identity) as UpgradeReminder;
                    item.towId = T.GetTowerID();
                    listUpgradeReminder.Add(item);
                }    
            }
        }

        if(listUpgradeReminder.Count>0)
        {
            // IDs are gathered first and removed afterwards, because removing from the list while
            // enumerating it would throw.
            List<int> del = new List<int>();
            foreach(UpgradeReminder item in listUpgradeReminder)
            {
                if (usefulTows.Contains(item.towId) == false) del.Add(item.towId);
            }
            foreach (int towid in del)
            {
                UpgradeReminder obj = listUpgradeReminder.Where(T => T.towId == towid).SingleOrDefault();
                listUpgradeReminder.Remove(obj);
                obj.Hide();
            }
        }

    }

}
