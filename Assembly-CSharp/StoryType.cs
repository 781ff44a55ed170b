/// <summary>
/// Story stages in order: Begin (0), Interlude (1) and End (2).
/// </summary>
public enum StoryType {
	Begin = 0,
	Interlude,
	End
}
