using UnityEngine;

/// <summary>
/// Panel shown before a level loads, with the selected play box's title and description.
/// </summary>
public class StartPanelManager : MonoBehaviour
{
	public UILabel LblTitle;
	public UILabel LblDescription;

	public void init(bool show)
	{
		GetComponent<UIPanel>().alpha = show ? 1f : 0f;
		LblTitle.text = Master.SelectedPlayBox.FullTitleAndNumber;
		LblDescription.text = Master.SelectedPlayBox.BoxDescription;
	}
}
