/// <summary>
/// State shared by the story videos (intro, outro).
/// </summary>
public class s_StoryCommon
{
	// Set when the outro has played, before the main menu loads
	public static bool isAfterOutro = false;
}
