/// <summary>
/// Class with only a public empty constructor and no other members.
/// </summary>
internal class EmptyMarker {
	public EmptyMarker() {
	}
}
