/*
 * Moves and scales a fill graphic between a minimum and maximum pose so it shows a loading
 * fraction from 0 to 1.
 */
using UnityEngine;

public class LoaderPercent : MonoBehaviour
{
	public GameObject ArtFill;
	
	public Vector3 FillPositionMin;
	public Vector3 FillScaleMin;
	public Vector3 FillPositionMax;
	public Vector3 FillScaleMax;
	
	private static readonly bool SHOW_TRACES = true;

	public void SetPercentage(float _percentage)
	{
		// Clamps to [0,1] so the fill never passes its end poses; for example, 1.4 becomes 1 and
		// -0.2 becomes 0.
		_percentage = Mathf.Max(0, Mathf.Min(1, _percentage));
		ArtFill.transform.localPosition = Vector3.Lerp(FillPositionMin, FillPositionMax, _percentage);
		ArtFill.transform.localScale = Vector3.Lerp(FillScaleMin, FillScaleMax, _percentage);
	}

	private static void devTrace(string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
