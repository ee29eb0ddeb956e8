/*
 * Turns game events into event calls on the page's ga function and logs screen views only to the
 * Unity console. TrackEvent maps each EventID to a label category and an event label. It then
 * builds a ga('send', 'event', ...) script string, passes each text part through escapeJs, and
 * runs it in the hosting page with Application.ExternalEval. Both public methods are static, so
 * callers need no instance of the component.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour 
{
	
	//
	// STATIC
	//
	
	// Show debug traces
	private static readonly bool SHOW_TRACES = true;
		
	//
	// PUBLIC METHODS
	//
	
	// Track screen view event
	public static void TrackScreen (ScreenID _screenID)
	{
		// Sends nothing to the page; it only writes a console trace, so it has no effect when
		// SHOW_TRACES is false.
		devTrace ("AnalyticsManager.LogScreen() :: " + _screenID);
	}
	
	// Track event
	public static void TrackEvent (EventID _eventID, int _eventData = 0, string _eventStringData = "")
	{
		// Fixed prefix. The sent category is this text plus " - " plus the label category, e.g.
		// "Revenge Ride - Loading".
		string eventCategory = "Revenge Ride";
		string eventLabelCategory = string.Empty;
		// The enum name is the fallback label for any EventID without a case below. Such events
		// also keep an empty label category, so their sent category is "Revenge Ride - ".
		string eventLabelEvent = _eventID.ToString();
		
		// Switch event enum to category and label
		switch (_eventID)
		{
			// LOADING
			
			// App Loaded
			case EventID.Load_AppComplete:
				eventLabelCategory = "Loading";
				eventLabelEvent = "Initial Load - Complete";
				
				break;
				
			// Video Started
			case EventID.Load_VideoStart:
				eventLabelCategory = "Loading";
				eventLabelEvent = "Video Load - Started";
				
				break;
				
			// Video Loaded
			case EventID.Load_VideoComplete:
				eventLabelCategory = "Loading";
				eventLabelEvent = "Video Load - Complete";
				
				break;	
				
			// Video Aborted
			case EventID.Load_VideoAborted:
				eventLabelCategory = "Loading";
				eventLabelEvent = "Video Load - Skip";
				
				break;	
				
			// Video Failed
			case EventID.Load_VideoFailed:
				eventLabelCategory = "Loading";
				eventLabelEvent = "Video Load - Error";
				
				break;
			
			// NAVIGATION
			
			// Title Start
			case EventID.Nav_TitleStart:
				eventLabelCategory = "Navigation";
				eventLabelEvent = "Title - Start";
				
				break;
				
			// Video Skip Preload
			case EventID.Nav_Video_SkipPreload:
				eventLabelCategory = "Navigation";
				eventLabelEvent = "Title - Video - Skip Preload";
				
				break;	
				
			// Video Skip Play
			case EventID.Nav_Video_SkipPlay:
				eventLabelCategory = "Navigation";
				eventLabelEvent = "Title - Video - Skip Play";
				
				break;
				
			// Video Play Start
			case EventID.Nav_Video_PlayStart:
				eventLabelCategory = "Navigation";
				eventLabelEvent = "Title - Video - Play Begin";
				
				break;
				
			// Video Play Complete
			case EventID.Nav_Video_PlayComplete:
				eventLabelCategory = "Navigation";
				eventLabelEvent = "Title - Video - Play Complete";
				
				break;				
			
			// Game Start
			case EventID.Nav_Game_Start:
				eventLabelCategory = "Navigation";
				eventLabelEvent = "Game - Start Play";
				
				break;
				
			// Game Complete
			case EventID.Nav_Game_Complete:
				eventLabelCategory = "Navigation";
				eventLabelEvent = "Game - End Play";
				
				break;
				
			// Game Abort
			case EventID.Nav_Game_Aborted:
				eventLabelCategory = "Navigation";
				eventLabelEvent = "Game - Abort Play";
				
				break;
				
			// Summary URL Click
			case EventID.Nav_Summary_URL:
				eventLabelCategory = "Navigation";
				eventLabelEvent = "Summary - Click - URL";
				
				break;
				
			// Summary Play Again
			case EventID.Nav_Summary_Replay:
				eventLabelCategory = "Navigation";
				eventLabelEvent = "Summary - Click - Replay";
				
				break;	
				
			// GAME DURATION
			case EventID.Game_Duration:
				eventLabelCategory = "Game Duration";
				// _eventData is printed as the minutes figure, e.g. 3 gives "Game Duration (min) -
				// 3".
				eventLabelEvent = string.Format("Game Duration (min) - {0}", _eventData.ToString());
				
				break;	
				
			// GAME WAVE PROGRESSION
			case EventID.Game_Wave_Complete:
				eventLabelCategory = "Wave Progression";
				// _eventData is the wave number here, e.g. 4 gives "Wave 4 - Complete".
				eventLabelEvent = string.Format ("Wave {0} - Complete", _eventData.ToString());
				
				break;	
				
			case EventID.Game_Wave_Failed:
				eventLabelCategory = "Wave Progression";
				eventLabelEvent = string.Format ("Wave {0} - Failed", _eventData.ToString());
				
				break;					
		}
		
		// Sends category, action, label and value. The label is _eventStringData, or the action
		// text again when that is null or empty, and _eventData goes in unquoted as the number.
		// Example: Load_AppComplete with defaults yields ga('send', 'event', 'Revenge Ride -
		// Loading', 'Initial Load - Complete', 'Initial Load - Complete', 0). Escaping keeps
		// quotes or line breaks in the text from ending a script string early.
		Application.ExternalEval ("ga('send', 'event', '" + escapeJs (eventCategory + " - " + eventLabelCategory) + "', '" + escapeJs (eventLabelEvent) + "', '" + escapeJs ((string.IsNullOrEmpty (_eventStringData)) ? eventLabelEvent : _eventStringData) + "', " + _eventData + ")");
	}
	
	//
	// STATIC METHODS
	//
	
	// Escapes a value for use inside a single-quoted script string
	private static string escapeJs (string _value)
	{
		// Null and empty both give empty text, so callers may pass either.
		if (string.IsNullOrEmpty (_value)) return string.Empty;
		// Backslashes are doubled first. Doing that later would also double the backslashes just
		// added for quotes and line breaks. E.g. it's becomes it\'s.
		return _value.Replace ("\\", "\\\\").Replace ("'", "\\'").Replace ("\r", "\\r").Replace ("\n", "\\n");
	}
	
	private static void devTrace (string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log (_stringToTrace);
		}
	}	
}
