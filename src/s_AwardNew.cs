using UnityEngine;
using TMPro;

public class s_AwardNew : MonoBehaviour 
{
	public SpriteRenderer icon;
	public TextMeshPro text;
	public TextMeshPro valueText;
	
	public TAwardIconSprite[] pIcons;
	
	/// <summary>
	/// The popup object survives scene loads until FinishEvent destroys it.
	/// </summary>
	void Start () 
	{
		// оставляем объект пока идет показ
		DontDestroyOnLoad(gameObject);
	}
	  
	public void FinishEvent()
	{
		// прячем окно награды
		s_Common.isNewAwardNow=0;
		// проверяем на наличие новой награды
		s_Awards.CheckForNewAwards(gameObject);
		
		// удаляем объект награды
		Destroy(gameObject);
	}
}
