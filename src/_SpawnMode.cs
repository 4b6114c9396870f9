/// <summary>
/// WaveCleared starts the next wave on a clear; Continuous starts it after waveInterval.
/// </summary>
public enum _SpawnMode {
	SkippableWaveCleared, SkippableContinuous
}
