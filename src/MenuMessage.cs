/*
 * Types a message out character by character at CharsPerSecond, playing its audio while characters
 * are still appearing and the game isn't paused, then clears and hides itself once the duration
 * runs out. DisplayMessage resets the timers, and Update advances them with real time, so counting
 * continues when Time.timeScale is zero.
 */
using UnityEngine;

public class MenuMessage : MonoBehaviour
{
	public UILabel		Label;
	public UISprite		Background;
	public float		CharsPerSecond = 40.0f;

	private string messageText;
	private float timeElapsed;
	private float delay;
	private float duration;
	private float lastTime;
	
	// Update is called once per frame
	void Update ()
	{
		float currentTime = Time.realtimeSinceStartup - lastTime;
		lastTime = Time.realtimeSinceStartup;
		
		timeElapsed += currentTime;
		
		if (timeElapsed >= delay)
		{
			if (timeElapsed < duration)
			{
				int charCount = this.messageText.Length;
				// Example: 1.5 s after the delay at 40 chars per second shows the first 60
				// characters; once the whole text is shown the sound stops but the label stays
				// until the duration ends.
				if (Mathf.FloorToInt((timeElapsed - delay) * CharsPerSecond) < charCount)
				{
					charCount = Mathf.FloorToInt((timeElapsed - delay) * CharsPerSecond);
					if((!Master.Paused)){
						if (!GetComponent<AudioSource>().isPlaying)
						{
							GetComponent<AudioSource>().Play();
						}
					} else if(GetComponent<AudioSource>().isPlaying)
					{
						GetComponent<AudioSource>().Stop();
					}
				}
				else
				{
					if (GetComponent<AudioSource>().isPlaying)
					{
						GetComponent<AudioSource>().Stop();
					}
				}
				if (charCount > 0) {
					Label.text = messageText.Substring(0, charCount);
				}
			}
			else
			{
				Label.text = "";
				//Hide
				gameObject.SetActive(false);
			}
		}
	}

	public void DisplayMessage(string messageText, float duration)
	{
		gameObject.SetActive(true);
		lastTime = Time.realtimeSinceStartup;
		timeElapsed = 0.0f;
		delay = 0.0f;
		this.messageText = messageText;
		// A non-positive duration becomes 2000 seconds; the delayed overload adds the delay so the
		// duration counts from when typing begins.
		this.duration = duration > 0 ? duration : 2000.0f;
		Label.text = string.Empty;
	}
	
	public void DisplayMessage(string messageText, float duration, float delay)
	{
		gameObject.SetActive(true);
		lastTime = Time.realtimeSinceStartup;
		timeElapsed = 0.0f;
		this.delay = delay;
		this.messageText = messageText;
		this.duration = duration > 0 ? duration + delay : 2000.0f;
		Label.text = string.Empty;
	}
}
