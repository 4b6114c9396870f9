/// <summary>
/// SpawnManager moves Init to Started on its first spawn; Ended stops spawning.
/// </summary>
public enum _GameState {
	Init, Started, Ended
}
