/// <summary>Settings shared by every scene.</summary>
public class GameSetting
{
	public static bool bSoundOff = false;
}
