using System.Collections.Generic;
using UnityEngine;

public class BuildManager : MonoBehaviour {

	public static BuildManager buildManager;

	public List<UnitTower> towers;						// the tower prefabs, in the order of the tower buttons
	public List<TowerAvailability> towerAvaiList;		// per prefabID, whether the level offers it (set by Main)
	[HideInInspector] public Transform[] platforms;		// the map's platforms, in the order of buildPlatforms
	[HideInInspector] public List<PlatformTD> buildPlatforms;
	[HideInInspector] public RouteNode node;
	public bool IsOnePlant;

	public float gridSize = 1;
	public GameObject forbidPrompt;						// the red mark on the road where a tap cannot build

	private static BuildableInfo buildInfo;
	private static int towerCount;
	private static UnitTower dragTower;					// DragNDrop: the prefab to build where the next touch ends
	private static bool dragPressed;
	private float promptLeft;

	// Main loads the map before it activates this manager, so the map's platforms and road grid are found here.
	void Awake() {
		buildManager = this;
		towers = towers.FindAll(t => towerAvaiList.Exists(a => a.ID == t.prefabID && a.enabledInLvl));
		buildInfo = null;
		towerCount = 0;
		dragTower = null;
		dragPressed = false;
		buildPlatforms = new List<PlatformTD>(FindObjectsOfType<PlatformTD>());
		platforms = buildPlatforms.ConvertAll(pf => pf.transform).ToArray();
		node = FindObjectOfType<RouteNode>();
	}

	void Start() {
		if (node != null) node.GenerateNode();
	}

	void Update() {
		if (promptLeft > 0) {
			promptLeft -= Time.deltaTime;
			if (promptLeft <= 0) forbidPrompt.SetActive(false);
		}
		if (dragTower == null) return;
		if (Input.GetMouseButtonDown(0)) dragPressed = true;
		if (!dragPressed || !Input.GetMouseButtonUp(0)) return;
		UnitTower tower = dragTower;
		dragTower = null;
		UnitTower.OnDragNDrop(CheckBuildPoint(Input.mousePosition) == _TileStatus.Available ? BuildTowerPointNBuild(tower) : "Invalid build point");
	}

	public static UnitTower[] GetTowerList() { return buildManager.towers.ToArray(); }
	public static int GetTowerCount() { return towerCount; }
	public static void SetTowerCount() { towerCount += 1; }
	public static float GetGridSize() { return buildManager.gridSize; }

	/// <summary>
	/// The centre of the grid cell holding pos on the platform. The platform spans -0.5..0.5 of its
	/// local x and z, as RouteNode takes it; its cells are gridSize wide and centred on it (one cell at least).
	/// </summary>
	public static Vector3 GetTilePos(Transform platformT, Vector3 pos) {
		Vector3 o = platformT.position;
		Vector3 sideX = platformT.TransformPoint(new Vector3(1, 0, 0)) - o;
		Vector3 sideZ = platformT.TransformPoint(new Vector3(0, 0, 1)) - o;
		return o + sideX * CellCentre(pos - o, sideX) + sideZ * CellCentre(pos - o, sideZ);
	}

	// Along one side of the platform, the centre of the cell holding d, as a share of the side.
	static float CellCentre(Vector3 d, Vector3 side) {
		float size = Vector3.Distance(side, Vector3.zero), g = buildManager.gridSize;
		float x = (d.x * side.x + d.y * side.y + d.z * side.z) / size;
		int count = Mathf.Max(1, (int)(size / g));
		float start = -count * g / 2;
		return (start + (Mathf.Clamp((int)Mathf.Floor((x - start) / g), 0, count - 1) + 0.5f) * g) / size;
	}

	/// <summary>
	/// The platform under the screen point becomes the build point: Available, or Unavailable when a
	/// tower or seed stands on its cell; NoPlatform (and no build point) elsewhere.
	/// </summary>
	public static _TileStatus CheckBuildPoint(Vector3 pointer) {
		buildInfo = null;
		RaycastHit hit;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(pointer), out hit, Mathf.Infinity, 1 << LayerManager.LayerPlatform())) return _TileStatus.NoPlatform;
		PlatformTD platform = hit.collider.gameObject.GetComponent<PlatformTD>();
		if (platform == null) return _TileStatus.NoPlatform;

		Vector3 pos = GetTilePos(platform.thisT, hit.point);
		int mask = 1 << LayerManager.LayerTower() | 1 << LayerManager.LayerSeed();
		if (Physics.OverlapSphere(pos, buildManager.gridSize / 2, mask).Length > 0) return _TileStatus.Unavailable;

		SetBuildInfo(new BuildableInfo() { buildable = true, platform = platform, position = pos, towerAvaiList = platform.towerAvaiList });
		return _TileStatus.Available;
	}

	public static void ClearBuildPoint() { buildInfo = null; }
	public static BuildableInfo GetBuildInfo() { return buildInfo; }
	public static void SetBuildInfo(BuildableInfo info) { buildInfo = info; }

	public static void ClearIndicator() {
		buildManager.forbidPrompt.SetActive(false);
		buildManager.promptLeft = 0;
	}

	// No tower preview is shown here (the buttons' hover does nothing), so there are no sample towers.
	public static void InitiateSampleTowers() { }
	public static void ClearSampleTower() { }

	/// <summary>
	/// The tower is built where the next touch ends; the outcome is raised through UnitTower.onDragNDropE.
	/// Returns "" when the drag starts.
	/// </summary>
	public static string BuildTowerDragNDrop(UnitTower tower) {
		if (!GameControl.HaveSufficientResource(tower.GetCost())) return "Insufficient Resource";
		dragTower = tower;
		dragPressed = false;
		return "";
	}

	/// <summary>
	/// Builds a copy of the tower prefab on the build point for its cost; "" when built.
	/// </summary>
	public static string BuildTowerPointNBuild(UnitTower tower) {
		if (buildInfo == null || buildInfo.platform.Land) return "Invalid build point";
		if (!UnitTower.Pay(tower.GetCost())) return "Insufficient Resource";

		UnitTower built = ((GameObject)Instantiate(tower.gameObject)).GetComponent<UnitTower>();
		SetTowerCount();
		built.InitTower(GetTowerCount());
		buildInfo.platform.Build(buildInfo.position, built);
		built.ShowRange();
		ClearBuildPoint();

		// A lost battle costs a life only once the player has built a tower in it.
		FindObjectOfType<LifeSystem>().wasBuildTower = true;
		TaskManager.Current.AddTask(built);
		return "";
	}

	// A tap where nothing can be built: the red mark shows for a second, on the road node given by ShowForbidPrompt.
	public void ShowPrompt() {
		forbidPrompt.SetActive(true);
		promptLeft = 1;
	}

	public void ShowForbidPrompt(Vector3 pos) { forbidPrompt.transform.position = pos; }

	// Shows the level's seed lands (the seed tutorial's step).
	public void Tutorial_ShowSeedLand() {
		foreach (PlatformTD pf in buildPlatforms) {
			if (pf.Land && pf.SeedLand != null) pf.SeedLand.SetActive(true);
		}
	}
}
