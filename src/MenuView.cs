/*
 * Base menu view: InitView shows the view and its optional Main object, PreCloseView hides only
 * Main, CloseView hides both, and enabling gives controller focus to FirstControlFocus when
 * keyboard input is on.
 */
using UnityEngine;

public class MenuView : MonoBehaviour
{
	public GameObject	Main;
	public GameObject	FirstControlFocus;
	
	public virtual void	InitView()
	{
		gameObject.SetActive(true);
		if (Main != null)
			Main.SetActive(true);
	}
	
	virtual protected void	OnEnable()
	{
		// Set controller focus for first button
		if (FirstControlFocus != null && Master.InputKeyboard)
		{
			UICamera.currentScheme = UICamera.ControlScheme.Controller;
			UICamera.selectedObject = FirstControlFocus;
		}
	}
	
	public virtual void	PreCloseView()
	{
		if (Main != null)
			Main.SetActive(false);
	}
	
	public virtual void	CloseView()
	{
		if (Main != null)
			Main.SetActive(false);
		gameObject.SetActive(false);
	}
}
