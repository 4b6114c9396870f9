using System;
using System.Collections;
using UnityEngine;

public class UnitTower : Unit {

	public int prefabID;
	public LayerMask maskTarget = 1 << LayerManager.LayerCreep() | 1 << LayerManager.LayerCreepF();

	public TowerStat baseStat;							// level 1
	public TowerStat[] upgradeStat = new TowerStat[0];	// levels 2, 3...

	public static event Action<string> onDragNDropE;

	private int towerID;
	private int level;					// 0: baseStat, n: upgradeStat[n - 1]
	private bool built;					// standing on a platform (a prefab is not)
	private bool boosted;				// the food boost: the level's strengthen is added
	private float cooldownLeft;
	private float readyLock;			// seconds it may not shoot (LockReady)
	private float[] armor = new float[Enum.GetValues(typeof(LockType)).Length];	// seconds each LockType cannot lock it (LockArmor)

	public override void Awake() {
		base.Awake();
		thisObj.layer = LayerManager.LayerTower();
	}

	// Numbers the tower (from BuildManager's count) as standing on a platform.
	public void InitTower(int towerID) {
		this.towerID = towerID;
		built = true;
	}

	public int GetTowerID() { return towerID; }
	public int GetLevel() { return level + 1; }
	public bool IsLevelCapped() { return level >= upgradeStat.Length; }

	TowerStat Stat() { return level == 0 ? baseStat : upgradeStat[level - 1]; }

	// A prefab's cost is its build price; a built tower's, the price of its next level.
	public int[] GetCost() { return built ? upgradeStat[level].costs : baseStat.costs; }

	// Half of the prices of its levels so far.
	public int[] GetTowerSellValue() {
		int[] value = new int[baseStat.costs.Length];
		for (int lv = 0; lv <= level; lv++) {
			int[] cost = lv == 0 ? baseStat.costs : upgradeStat[lv - 1].costs;
			for (int i = 0; i < value.Length; i++) value[i] += cost[i];
		}
		for (int i = 0; i < value.Length; i++) value[i] /= 2;
		return value;
	}

	public float GetDamage() { return Stat().damage + (boosted ? Stat().strengthen.Damage : 0); }
	public float GetCooldown() { return Stat().cooldown - (boosted ? Stat().strengthen.Cooldown : 0); }
	public float GetRange() { return Stat().range; }
	// Level 1's, whatever the level (Main's wave tuning compares prefabs by them).
	public float GetDamage2() { return baseStat.damage; }
	public float GetCooldown2() { return baseStat.cooldown; }

	// Spends the cost when there is enough of every resource.
	public static bool Pay(int[] cost) {
		if (!GameControl.HaveSufficientResource(cost)) return false;
		int[] spend = new int[cost.Length];
		for (int i = 0; i < cost.Length; i++) spend[i] = -cost[i];
		GameControl.GainResource(spend);
		return true;
	}

	// "" when upgraded, else why not.
	public string Upgrade() {
		if (IsLevelCapped()) return "Top level";
		if (!Pay(GetCost())) return "Insufficient Resource";
		level += 1;
		ShowRange();
		GameControl.OnTowerUpgrade();
		TaskManager.Current.AddTask(this);
		return "";
	}

	// HitRange marks the tower's range for two seconds.
	public void ShowRange() {
		GameObject mark = new GameObject("HitRange");
		mark.transform.position = thisT.position;
		mark.transform.parent = thisT;
		mark.AddComponent<HitRange>().ShotHitRange(GetRange(), 2);
	}

	// A default tower goes up a level for nothing.
	public void UpdateLevelDefaultTurret() {
		if (!IsLevelCapped()) level += 1;
	}

	public void Sell() {
		GameControl.GainResource(GetTowerSellValue());
		dead = true;
		GameControl.OnTowerSell();
		Destroy(thisObj);
	}

	// The food boost at the top level, shown by the effect on the tower; it lasts.
	public void Acceleration(GameObject effect) {
		if (!boosted && effect != null) {
			GameObject obj = (GameObject)Instantiate(effect, thisT.position, thisT.rotation);
			obj.transform.parent = thisT;
		}
		boosted = true;
	}

	public void Demotion() {
		if (level > 0) level -= 1;
	}

	public void LockArmor(LockType type, float duration) {
		if (duration > armor[(int)type]) armor[(int)type] = duration;
	}

	public bool IsArmored(LockType type) { return armor[(int)type] > 0; }

	public void LockReady(LockType type, float duration) {
		if (armor[(int)type] <= 0 && duration > readyLock) readyLock = duration;
	}

	public static void OnDragNDrop(string msg) {
		if (onDragNDropE != null) onDragNDropE(msg);
	}

	public override void Update() {
		if (!built || GameControl.IsPause()) return;
		for (int i = 0; i < armor.Length; i++) armor[i] -= Time.deltaTime;
		readyLock -= Time.deltaTime;
		cooldownLeft -= Time.deltaTime;
		if (readyLock > 0 || cooldownLeft > 0) return;

		Unit target = GetTarget();
		if (target == null) return;
		cooldownLeft = GetCooldown();
		Transform shot = boosted && Stat().strengthen.shootObject != null ? Stat().strengthen.shootObject : Stat().shootObject;
		if (shot == null) {
			Hit(target);
			return;
		}
		Transform obj = (Transform)Instantiate(shot, thisT.position, Quaternion.identity);
		obj.GetComponent<ShootObject>().Shoot(this, target);
	}

	// The unit the player selected, when it can be shot, else the nearest creep that can.
	Unit GetTarget() {
		Unit selected = GameControl.GetSelectedCreep();
		if (CanShoot(selected)) return selected;
		Unit nearest = null;
		float nearestDist = Mathf.Infinity;
		foreach (UnitCreep creep in GameControl.GetAllCreep()) {
			float dist = Vector3.Distance(thisT.position, creep.thisT.position);
			if (dist < nearestDist && CanShoot(creep)) {
				nearest = creep;
				nearestDist = dist;
			}
		}
		return nearest;
	}

	// Alive, on a layer of maskTarget, within range; a building only if it may be hit.
	bool CanShoot(Unit unit) {
		if (unit == null || unit.dead || ((int)maskTarget & 1 << unit.thisObj.layer) == 0) return false;
		UnitArchitecture building = unit as UnitArchitecture;
		if (building != null && !building.isHostHit) return false;
		float dist = Vector3.Distance(thisT.position, unit.thisT.position);
		return dist <= GetRange() && dist >= Stat().minRange;
	}

	/// <summary>
	/// One hit of this tower: its damage (critical or, on a creep, instantly killing by chance) and,
	/// on a creep, its level's effects, and its boost's too when boosted.
	/// </summary>
	public void Hit(Unit target) {
		TowerStat stat = Stat();
		float damage = GetDamage();
		if (Chance(stat.crit.chance)) damage *= stat.crit.dmgMultiplier;
		UnitCreep creep = target as UnitCreep;
		if (creep != null) {
			if (Chance(stat.instantKill.chance) && creep.GetCurrentHP() > damage) damage = creep.GetCurrentHP();
			ApplyEffects(creep, stat.stun, stat.slow, stat.dot, stat.weakEffect);
			if (boosted) ApplyEffects(creep, stat.strengthen.Stun, stat.strengthen.Slow, stat.strengthen.Dot, stat.strengthen.Weak);
		}
		target.ApplyDamage(damage);
	}

	static bool Chance(float chance) { return UnityEngine.Random.Range(0f, 1f) < chance; }

	// Slow and Dot run on the creep, so they end with it; the weak effect (SoyBottleEffect) goes with it too.
	void ApplyEffects(UnitCreep creep, Stun stun, Slow slow, Dot dot, WeakEffect weak) {
		if (stun.duration > 0 && Chance(stun.chance)) {
			creep.ApplyStun(stun.duration);
			creep.ApplyBuff(Stat().buff.effect);
		}
		if (slow.duration > 0 && slow.slowFactor > 0 && slow.slowFactor < 1 && Chance(slow.probability)) {
			Slowed slowed = creep.GetComponent<Slowed>() ?? creep.gameObject.AddComponent<Slowed>();
			slowed.Add(creep, 1 - slow.slowFactor, slow.duration);
		}
		if (dot.duration > 0 && dot.damage > 0) creep.StartCoroutine(DotRoutine(creep, dot));
		if (weak.duration > 0 && Chance(weak.probability)) {
			SoyBottleEffect effect = new GameObject("WeakEffect").AddComponent<SoyBottleEffect>();
			effect.transform.parent = creep.thisT;
			effect.weakEffect = weak;
			effect.creep = creep;
			effect.work();
		}
	}

	// slowFactor is the share of speed taken. Slows do not add up: the strongest holds until the last ends (battle time).
	class Slowed : MonoBehaviour {
		UnitCreep creep;
		float speed, factor = 1, left;

		public void Add(UnitCreep creep, float speedFactor, float duration) {
			if (left <= 0) {
				this.creep = creep;
				speed = creep.moveSpeed;
				factor = 1;
			}
			factor = Math.Min(factor, speedFactor);
			creep.moveSpeed = speed * factor;
			left = Math.Max(left, duration);
		}

		void Update() {
			if (left <= 0 || GameControl.IsPause() || (left -= Time.deltaTime) > 0) return;
			creep.moveSpeed = speed;
		}
	}

	static IEnumerator DotRoutine(UnitCreep creep, Dot dot) {
		float tick = 0;
		for (float left = dot.duration; left > 0; ) {
			yield return null;
			if (GameControl.IsPause()) continue;
			left -= Time.deltaTime;
			tick += Time.deltaTime;
			if (tick >= dot.interval) {
				tick -= dot.interval;
				creep.ApplyDamage(dot.damage);
			}
		}
	}
}
