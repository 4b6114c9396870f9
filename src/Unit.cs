using UnityEngine;

public class Unit : MonoBehaviour {

	public int ID;
	public string unitName;
	public string iconName;

	public HPAttribute HPAttribute = new HPAttribute();

	[HideInInspector] public GameObject thisObj;
	[HideInInspector] public Transform thisT;

	// Set once the unit has died (or, for a creep, left the path); it no longer counts as live.
	[HideInInspector] public bool dead;

	public virtual void Awake() {
		thisObj = gameObject;
		thisT = transform;
		Init();
	}

	public virtual void Start() { }
	public virtual void Update() { }

	// Back to full HP and alive, as when the unit is (re)placed.
	public void Init() {
		HPAttribute.HP = HPAttribute.fullHP;
		HPAttribute.UpdateOverlay();
		dead = false;
	}

	public float GetCurrentHP() { return HPAttribute.HP; }

	public virtual void ApplyDamage(float dmg) {
		if (dead) return;
		HPAttribute.HP -= dmg;
		HPAttribute.UpdateOverlay();
		if (HPAttribute.HP <= 0) {
			HPAttribute.HP = 0;
			dead = true;
			Dead();
		}
	}

	protected virtual void Dead() {
		Destroy(thisObj);
	}
}
