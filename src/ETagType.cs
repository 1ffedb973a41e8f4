/// <summary>
/// Labels with fixed integer values: obstacles 0, props 1, ground 2.
/// </summary>
public enum ETagType {
	Obstacles = 0,
	Props = 1,
	Ground = 2
}
