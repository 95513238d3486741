/*
 * Slides a message banner vertically between three heights: hidden at -200, message at -75, and
 * expanded at 0. ShowMessage sets the text, schedules an auto-hide after six seconds and decides
 * what the detail button does, while Update eases the position toward the current target. The
 * static instance lets other code post messages whenever the box exists.
 */
using UnityEngine;

public class MenuInfoBox : MonoBehaviour
{
	public static MenuInfoBox	instance;
	public UIPanel	panel;
	public GameObject	DetailButton;
	public UILabel	message;
	public UILabel	detailMessage;
	private const float	HIDE = -200.0f;
	private const float	MESSAGE = -75.0f;
	private const float	ALL = 0.0f;
	private bool	moving;
	private float	hideAt;
	private float	currentTarget;
	private string	targetUrl = string.Empty;

	void Awake()
	{
		instance = this;
		
		hideAt = 0f;
		DetailButton.SetActive(false);
		moving = false;
		currentTarget = HIDE;
		transform.localPosition = (Vector3.up * HIDE);
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	void Update()
	{
		if (hideAt > 0f && Time.time > hideAt) Hide();
		if (!moving) return;
		
		// Each frame moves a fraction (4 × deltaTime) of the remaining distance and stops within
		// one unit, since easing by a fraction only approaches the target.
		transform.localPosition = (Vector3.up * Mathf.Lerp(transform.localPosition.y, currentTarget, Time.deltaTime * 4f));
		if (Mathf.Abs(transform.localPosition.y - currentTarget) < 1f)
			moving = false;
	}
	
	public static void showMessageIfInstanceAvailable(string messageString, string detailString)
	{
		if (instance != null) instance.ShowMessage(messageString, detailString);
		else Debug.Log("Message Info not available");
	}
	
	public void ShowMessage(string messageString, string detailString)
	{
		message.text = messageString;
		targetUrl = string.Empty;
		if (string.IsNullOrEmpty(detailString) || detailString.Contains("http://")) {
			if (!string.IsNullOrEmpty(detailString)) {
				// The detail button opens this link until a later message replaces it.
				targetUrl = detailString;
				DetailButton.SetActive(true);
			} else {
				DetailButton.SetActive(false);
			}
		} else {
			DetailButton.SetActive(true);
			detailMessage.text = detailString;
		}
		hideAt = Time.time + 6;
		Show();
	}
	
	public void Hide()
	{
		currentTarget = HIDE;
		moving = true;
	}
	
	private void Show()
	{
		currentTarget = MESSAGE;
		moving = true;
	}
	
	private void Detail()
	{
		hideAt = 0f;
		currentTarget = ALL;
		moving = true;
	}
	
	public void DetailButtonClicked(){
		if (!string.IsNullOrEmpty(targetUrl)) {
			Application.OpenURL(targetUrl);
			return;
		}
		if (currentTarget == MESSAGE)
		{
			Detail();
		}
		else
		{
			Show();
		}
	}
}
