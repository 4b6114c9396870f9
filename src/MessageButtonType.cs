/// <summary>
/// Button layout of MessageWindow.Show; default_ shows no close button.
/// </summary>
public enum MessageButtonType
{
    Ok,
    OkCancel,
    GoldInadequate,
    default_
}
