/*
 * Holds a reference to a UISummaryManager and a trace helper gated by SHOW_TRACES, with no other
 * behavior.
 */
using UnityEngine;

public class SummaryDebugScripts : MonoBehaviour  
{
	//
	// STATIC
	//
	
	// Show debug traces
	private static readonly bool SHOW_TRACES = true;
	
	public UISummaryManager mSummaryManager;
	
	//
	// STATIC METHODS
	//
	
	private static void devTrace (string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log (_stringToTrace);
		}
	}	
}
