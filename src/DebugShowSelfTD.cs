/*
 * A path marker with two jobs. When a creep on the parent path enters it facing another direction,
 * the creep's body is flipped on z. When it is an inlet with a linked outlet, Start spawns an
 * inlet and an outlet teleporter with their colliders disabled. EnabledTeleport turns those
 * colliders on so that entering creeps are moved to the path section at the outlet's position.
 * StartCDTime begins a cooldown that Update counts while the game is unpaused; when it ends, both
 * teleporters are shown and their Init is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugShowSelfTD : MonoBehaviour
{
    public bool AlwaysOn;
    public AreaDirection direction;

    public bool IsInlet;
    public DebugShowSelfTD OutletSelfTD;
    public bool InletIsOffset;
    public bool OutletIsOffset;
	private bool IsCanTeleport;
	
	private int outletPathId=-1;	//找到End点所对应的pathId
	private int outletPathPosId=-1; //找到End点所对应的posId
	
	/// <summary>
	/// These are assigned only in Start, when IsInlet is set and OutletSelfTD is given.
	/// </summary>
	private TeleporterInfo InletTeleporter;
	private TeleporterInfo OutletTeleporter;
	
	private bool IsCD;
	private float endIntervalTime;
	
	/// <summary>
	/// A local z offset given to the spawned teleporter's Icon child when the matching IsOffset
	/// flag is true.
	/// </summary>
	private float offset=0.08f;
	
    void Start()
    {
        if (IsInlet && OutletSelfTD != null)
        {
			LevelTeleporter levelTel=	Global.DB.GetLevelTeleporterByLevelID(Global.CurrentLevelId);
			int newTelHP=0;
			
			// When the level has no entry or its TeleporterHP is zero, the prefab's own HP values
			// are kept.
			if(levelTel!=null)newTelHP=levelTel.TeleporterHP;
			
			
			
			//实例化
			//入口
			GameObject prefab = Resources.Load("Prefabs/Teleporter/TeleporterInlet", typeof(GameObject)) as GameObject;
			GameObject teleporter = Instantiate(prefab) as GameObject;
            teleporter.transform.position = this.transform.position;
			
			if(InletIsOffset)teleporter.transform.FindChild("Icon").localPosition=new Vector3(0,0,offset);
			
			TeleporterInfo telePorter=teleporter.GetComponent<TeleporterInfo>();
			
			// The chained assignment gives HP, fullHP and fullHPDefault the same level value.
			if(newTelHP>0)telePorter.HPAttribute.fullHPDefault=telePorter.HPAttribute.HP=telePorter.HPAttribute.fullHP=newTelHP;
			
			InletTeleporter=telePorter;
			telePorter.SelfTD=this;
			telePorter.IsInlet=true;
			
			
			//出口			
			prefab = Resources.Load("Prefabs/Teleporter/TeleporterOutlet", typeof(GameObject)) as GameObject;
			teleporter = Instantiate(prefab) as GameObject;
            teleporter.transform.position = OutletSelfTD.transform.position;

			if(OutletIsOffset)teleporter.transform.FindChild("Icon").localPosition=new Vector3(0,0,offset);
			
			telePorter=teleporter.GetComponent<TeleporterInfo>();

			if(newTelHP>0)telePorter.HPAttribute.fullHPDefault=telePorter.HPAttribute.HP=telePorter.HPAttribute.fullHP=newTelHP;

			OutletTeleporter=telePorter;
			telePorter.SelfTD=this;
			
			prefab=null;
			
			//清理
			Resources.UnloadUnusedAssets();
			
			// Both colliders start disabled, so no teleporting happens until EnabledTeleport is
			// called.
			DisableTeleport();
        }
    }

    void Update()
    {
		if(IsCD)
		{
			if (GameControl.IsPause())return;
			
			// Cooldown time accumulates only while the game is unpaused and is measured against
			// the inlet's CDTime.
			endIntervalTime+=Time.deltaTime;
			if(endIntervalTime>=InletTeleporter.CDTime)
			{
				endIntervalTime=0;
				IsCD=false;
				
				//激活
				TeleporterShow();
				InletTeleporter.Init();
				OutletTeleporter.Init();
			}
		}
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, 0.5f);
    }

    void OnDrawGizmos()
    {
        if (AlwaysOn)
        {
            Gizmos.DrawWireSphere(transform.position, 0.5f);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        UnitCreep cs = col.gameObject.GetComponent<UnitCreep>();
        if (cs == null) return;

        // An inlet that is ready to teleport moves the creep and skips the direction handling
        // below.
        if (IsInlet && IsCanTeleport)
        {
			//传送
			StartTeleport(cs);
			return;
        }

        // Only creeps that are on the parent object's path are flipped.
        if (cs.GetPathTD() != this.transform.parent.GetComponent<PathTD>()) return;
        if (cs.areaDirection != direction)
        {
            Transform body = cs.transform.FindChild("BodyBase");
            if (body == null) return;
            float eulX = body.transform.localRotation.eulerAngles.x;
            float eulY = body.transform.localRotation.eulerAngles.y;

            cs.areaDirection = direction;
            // This tests the quaternion's z component, not the Euler angle. For example, a body at
            // Euler (0,90,0) has a quaternion z of 0 and turns to (0,90,180). That rotation has a
            // nonzero z, so the next flip returns it to 0.
            if (body.transform.localRotation.z == 0)
            {
                body.transform.localRotation = Quaternion.Euler(new Vector3(eulX, eulY, 180));
            }
            else
            {
                body.transform.localRotation = Quaternion.Euler(new Vector3(eulX, eulY, 0));
            }
        }
    }
	
	private void StartTeleport(UnitCreep creep)
	{
		SetEndTeleporter();  //先判断EndID是否正确
		
		PathTD parentTD=creep.GetPathTD();
		List<PathTD> list=SpawnManager.AllPath();
		// The creep is switched to the outlet's path only when IsIndexOf shows it is on a
		// different one.
		int parentId=list.IndexOf(parentTD);
		if(parentId!=outletPathId)
		{
			creep.TeleporterSetPathTD(list[outletPathId]);
		}
		// The creep is placed at the outlet section's position, and its sub-path continues from
		// that section's index.
		PathSection pathSec=creep.GetPathTD().GetPath()[outletPathPosId];
		creep.transform.position=pathSec.pos;
		creep.TeleporterSetSubPath(outletPathPosId,pathSec);
	}
	
	private void SetEndTeleporter()
	{
		// The search runs until a match has been stored. The break leaves only the inner loop, so
		// a later path holding the same position overwrites the result.
		if(outletPathId<0)
		{
			List<PathTD> pathTDList=SpawnManager.AllPath();
			for(int pathIndex=0;pathIndex<pathTDList.Count;pathIndex++)
			{
				List<PathSection> sectionList=pathTDList[pathIndex].GetPath();
				
				for(int secIndex=0;secIndex<sectionList.Count;secIndex++)
				{
					if(sectionList[secIndex].pos==OutletSelfTD.transform.position)
					{
						outletPathId=pathIndex;
						outletPathPosId=secIndex;
						break;
					}
				}
			}
		}
	}
	
	
	public void TeleporterHide()
	{
		// The flag and the colliders are turned off before the teleporters are hidden, so a hidden
		// pair cannot teleport.
		IsCanTeleport=false;
		DisableTeleport();
		InletTeleporter.Hide();
		OutletTeleporter.Hide();
	}
	public void TeleporterShow()
	{
		InletTeleporter.Show();
		OutletTeleporter.Show();
	}
	
	public void StartCDTime()
	{
		IsCD=true;
	}
	
	public void EnabledTeleport()
	{
		IsCanTeleport=true;
		InletTeleporter.transform.GetComponent<BoxCollider>().enabled=true;
		OutletTeleporter.transform.GetComponent<BoxCollider>().enabled=true;
	}
	
	private void DisableTeleport()
	{
		InletTeleporter.transform.GetComponent<BoxCollider>().enabled=false;
		OutletTeleporter.transform.GetComponent<BoxCollider>().enabled=false;
	}
	
}
