/// <summary>
/// Ranks a room as Main (0), Second (1) or Thirdly (2).
/// </summary>
public enum RoomType
{
	Main = 0,
	Second,
	Thirdly
}
