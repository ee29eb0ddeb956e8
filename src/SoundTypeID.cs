/// <summary>
/// How a sound group plays: a one-shot effect, looping music, or a music sting that stops the music.
/// </summary>
public enum SoundTypeID
{
	SFX,
	MusicLoop,
	MusicSFX
}
