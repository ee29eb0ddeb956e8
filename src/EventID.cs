/// <summary>
/// Analytics events that AnalyticsManager maps to a category and label for the host page.
/// </summary>
public enum EventID
{
	// LOADING
	Load_AppComplete,
	Load_VideoStart,
	Load_VideoComplete,
	Load_VideoAborted,
	Load_VideoFailed,
	
	// NAVIGATION
	Nav_TitleStart,
	Nav_Video_SkipPreload,
	Nav_Video_SkipPlay,
	Nav_Video_PlayStart,
	Nav_Video_PlayComplete,
	Nav_Game_Start,
	Nav_Game_Complete,
	Nav_Game_Aborted,
	Nav_Summary_URL,
	Nav_Summary_Replay,
	
	// GAME
	Game_Duration,
	Game_Wave_Complete,
	Game_Wave_Failed
}
