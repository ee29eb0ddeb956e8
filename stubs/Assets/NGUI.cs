// Stand-in for the NGUI widgets the game uses (UILabel, UITexture, NGUITools): written from the game's calls.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public float alpha = 1f;
}

public class UITexture : MonoBehaviour
{
	public float fillAmount = 1f;
}

public static class NGUITools
{
	/// <summary>Both ends included.</summary>
	public static int RandomRange(int min, int max)
	{
		return Random.Range(min, max + 1);
	}
}
