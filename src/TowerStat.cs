using UnityEngine;
using System;

using LitJson;

[System.Serializable]
public class TowerStat{
	//tower stat
	public int					cost=10;
		/// <summary>
		/// Starts with one entry; the length sets how many resource values a cost holds.
		/// </summary>
		public int[]				costs=new int[1];					//cost

	public float				damage=5;							//dps
	public float				cooldown=1;							//time between each shot

	public int					clipSize=5;							//maximum ammos the tower can load
	public float				reloadDuration=1;					//time taken to reload 1 full clip

	public float				range=10;							//outer attack range

	public float				minRange=0;							//inner attack range (this block out the attack if target is within, used for heavy hitter)

	public float				aoeRadius=0;

	//status effect

	public Stun					stun;
	public Critical				crit;
	public Slow					slow;
	public Dot					dot;
	public WeakEffect			weakEffect;
	public Strengthen			strengthen;
	public BuffStat				buff;
	public InstantKill			instantKill;

	public bool 				damageShieldOnly=false;				//this is for special function

	public float				shieldBreaker;						//amount of redunction to shield's effectiveness
	public float				shieldPiercing;						//probability for the damage to piecrce directly to health, bypassing shield altogether

	public float				buildDuration=1;					//tower construction time
	/// <summary>
	/// One entry by default, matching the default length of costs.
	/// </summary>
	public int[]				incomes=new int[1];					//how much the tower generate incomes on each frame

	public Transform			shootObject;
	public Transform			barrelObject;
	public Transform			turretObject;
	public Transform			baseObject;
	public GameObject			baseSkinnedMeshObj;
	public GameObject			turretSkinnedMeshObj;
	public GameObject			turretFireAnimationObj;
	[HideInInspector]public Animation			turretFireAnimationBody;
	public AnimationClip		turretFireAnimation;
	public GameObject			baseFireAnimationObj;
	[HideInInspector]public Animation			baseFireAnimationBody;
	public AnimationClip		baseFireAnimation;
	public float				fireAnimationSpeed=1;

    public string desp;
	
	public float				defenseDuration=1;				//相应速率
	
	/// <summary>
	/// Every status effect is created here, so Clone can call their Clone methods without a null
	/// check on a newly built stat.
	/// </summary>
	public TowerStat(){
		cost=10;								//cost
		incomes=new int[1];					//how much the tower generate incomes on each frame
		
		damage=5;							//dps
		cooldown=1;							//time between each shot

		clipSize=5;							//maximum ammos the tower can load
		reloadDuration=1;					//time taken to reload 1 full clip

		buildDuration=1;					//tower construction time

		range=10;							//attack range
		stun=new Stun();
		crit=new Critical();
		slow=new Slow();
		dot=new Dot();

		buff=new BuffStat();

		instantKill=new InstantKill();
		strengthen=new Strengthen();
        weakEffect=new WeakEffect();

		turretFireAnimationBody=null;
		turretFireAnimation=null;
		baseFireAnimationBody=null;
		baseFireAnimation=null;
	}
	
	/// <summary>
	/// Returns an independent copy: the cost and income arrays and every status-effect object are
	/// duplicated, so changing the copy leaves this stat unchanged. Transform, GameObject and
	/// animation references are shared, not duplicated.
	/// </summary>
	public TowerStat Clone(){
		TowerStat stat=new TowerStat();
		
		stat.cost=cost;
		// Sized from the source array, so a tower with several resource costs keeps one entry per
		// resource.
		stat.costs=new int[costs.Length];
		for(int i = 0; i<costs.Length; i++)
			stat.costs[i]=costs[i];

		stat.damage=damage;
		stat.cooldown=cooldown;
		stat.clipSize=clipSize;
		stat.reloadDuration=reloadDuration;
		stat.range=range;
		
		stat.minRange=minRange;
		stat.aoeRadius=aoeRadius;

		// Each effect's own Clone is used so the copy never shares an effect instance with this
		// stat.
		stat.stun=stun.Clone();
		stat.crit=crit.Clone();
		stat.slow=slow.Clone();
		stat.dot=dot.Clone();
		stat.buff=buff.Clone();
		stat.instantKill=instantKill.Clone();
        stat.strengthen = strengthen.Clone();
        stat.weakEffect = weakEffect.Clone();

		stat.damageShieldOnly=damageShieldOnly;
		stat.shieldBreaker=shieldBreaker;
		stat.shieldPiercing=shieldPiercing;

		stat.incomes=new int[incomes.Length];
		for(int i = 0; i<incomes.Length; i++)
			stat.incomes[i]=incomes[i];

		stat.buildDuration=buildDuration;
		stat.defenseDuration=defenseDuration;

		// Scene references are assigned directly; both stats then point at the same objects.
		stat.shootObject=shootObject;
		stat.barrelObject=barrelObject;
		stat.turretObject=turretObject;
		stat.baseObject=baseObject;
		stat.baseSkinnedMeshObj=baseSkinnedMeshObj;
		stat.turretSkinnedMeshObj=turretSkinnedMeshObj;
		stat.turretFireAnimationObj=turretFireAnimationObj;
		stat.turretFireAnimationBody=turretFireAnimationBody;
		stat.turretFireAnimation=turretFireAnimation;
		stat.baseFireAnimationObj=baseFireAnimationObj;
		stat.baseFireAnimationBody=baseFireAnimationBody;
		stat.baseFireAnimation=baseFireAnimation;
		stat.fireAnimationSpeed=fireAnimationSpeed;
        stat.desp = desp;
		return stat;
	}
}

[Serializable]
public class Slow{
	public float				duration;
	public float				slowFactor;
	
	public float				probability;						//probability for slow to effect (percentage)
	
	public bool					isSlow=true;						//减慢 加速
	
	/// <summary>
	/// End time of the current slow, reached only through the accessors below.
	/// </summary>
	private float				timeEnd;
	public float				GetTimeEnd(){ return timeEnd; }
	public void				SetTimeEnd(float val){ timeEnd=val; }
	
	public Slow(){
	}
	
	
	public Slow Clone(){
		Slow obj=new Slow();
		obj.slowFactor=slowFactor;
		obj.duration=duration;
		obj.probability=probability;
		obj.isSlow=isSlow;
		obj.timeEnd=timeEnd;
		return obj;
	}
}

[Serializable]
public class WeakEffect{
    public float damage;
    public float duration;
    public float probability;
    public WeakEffect() { }

    public WeakEffect Clone() {
        return new WeakEffect() { damage = damage, duration = duration, probability = probability };
    }

}

[Serializable]
public class Strengthen{
	public float				Damage;
	public float				Cooldown;
	public Stun					Stun;
	public Slow					Slow;
	public Dot					Dot;
	public WeakEffect			Weak;
	public Transform			shootObject;
	public Transform			turretObj;
	
	public Strengthen(){
		Stun=new Stun();
		Weak=new WeakEffect();
		Slow=new Slow();
		Dot=new Dot();
		
	}
	
	/// <summary>
	/// Nested effects are cloned so the copy never shares them; shootObject and turretObj are
	/// shared references.
	/// </summary>
	public Strengthen Clone(){
		return new Strengthen(){
			Damage=Damage,
			Cooldown=Cooldown,
			Dot=Dot.Clone(),
			Stun=Stun.Clone(),
			Slow=Slow.Clone(),
			Weak=Weak.Clone(),
			shootObject=shootObject,
			turretObj=turretObj
		};
	}
}
