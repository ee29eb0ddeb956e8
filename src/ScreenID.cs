/// <summary>
/// Screens that AnalyticsManager traces as they are shown.
/// </summary>
public enum ScreenID
{
	Title,
	Game,
	Summary
}
