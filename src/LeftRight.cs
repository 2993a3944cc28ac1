/// <summary>
/// Horizontal direction as a sign: Left is -1, Center 0, Right 1.
/// </summary>
public enum LeftRight {
	Left = -1, Center = 0, Right = 1
}
