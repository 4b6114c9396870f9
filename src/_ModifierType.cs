/// <summary>
/// Declares no named values, so every value of it is unnamed.
/// </summary>
public enum _ModifierType {
}
