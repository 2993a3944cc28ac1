/// <summary>
/// Vertical direction as a sign: Down is -1, Center 0, Up 1.
/// </summary>
public enum UpDown {
	Down = -1, Center = 0, Up = 1
}
