using UnityEngine;

/// <summary>
/// a main script, it initializes a screen resolution
/// </summary>
public class s_Main : MonoBehaviour
{
	void Awake()
	{
		int	width = Screen.width;
		int	height= Screen.height;

		// Scale factor to a 1280 wide design; below 1 only on screens wider than 1280, e.g.
		// 1920x1080 becomes 1280x720.
		float	k = 1280f / width;
		// Narrower screens keep their native resolution and are never scaled up.
		if (k < 1)
		{
			int	new_width	= (int)(width * k);
			int	new_height	= (int)(height * k);
			Screen.SetResolution(new_width, new_height, true);
		}

		// Run after the resolution change so the side rect uses the new size.
		s_Common.UpdateSideRectValue();
	}
}
