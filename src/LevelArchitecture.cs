using UnityEngine;

/// <summary>
/// Main passes all rows of a level to BridgeManager.Init. Coordinate is stored as text and parsed
/// where it is used.
/// </summary>
public class LevelArchitecture
{
	/// <summary>
	/// 关卡ID
	/// </summary>
	public int LevelId;

	/// <summary>
	/// 预制体名称
	/// </summary>
	public string ArchitectureName;

	/// <summary>
	/// 坐标
	/// </summary>
	public string Coordinate;

	/// <summary>
	/// 平台ID
	/// </summary>
	public int BuildPlatformID;

	/// <summary>
	/// 平台方向
	/// </summary>
	public int Direction;

	/// <summary>
	/// 血量
	/// </summary>
	public int HP;
}
