using UnityEngine;

/// <summary>
/// One app of the "more games" list; a click opens its store page.
/// </summary>
public class MoreBox : MonoBehaviour
{
	public UITexture TexIcon;
	public UILabel LblName;
	public UILabel LblDescription;
	string storeUrl;

	public void LoadItem(string iconName, string name, string description, string url)
	{
		TexIcon.mainTexture = Resources.Load("MoreGames/" + iconName) as Texture2D;
		LblName.text = name;
		LblDescription.text = description;
		storeUrl = url;
	}

	void OnClick()
	{
		Application.OpenURL(storeUrl);
	}
}
