using UnityEngine;

public class Unit : MonoBehaviour {

	public int ID;
	public string unitName;
	public string iconName;

	public HPAttribute HPAttribute;

	public GameObject thisObj;
	public Transform thisT;

	public virtual void Awake() { throw new System.NotImplementedException("Battle"); }
	public virtual void Start() { throw new System.NotImplementedException("Battle"); }
	public virtual void Update() { throw new System.NotImplementedException("Battle"); }

	public void Init() { throw new System.NotImplementedException("Battle"); }
	public float GetCurrentHP() { throw new System.NotImplementedException("Battle"); }

	protected virtual void Dead() { throw new System.NotImplementedException("Battle"); }
}
