/*
 * Shows a tutorial highlight by placing a background frame over a point or UI object and a hint
 * text on one side of it. It can also lock every other Button so that only one allowed button
 * responds. Locking stores every Button with its enabled state, disables all but the allowed one,
 * and gives the allowed one a listener. That listener restores the stored states and then runs the
 * callback. EnableAllButtons restores the stored states and removes the listener. Show calls it
 * before locking again, and Hide and OnDestroy call it on the way out.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutorialHighlight : MonoBehaviour
{
	public Image bg;
	public Text hint;

	Button[] allButtons;
	bool[] allButtonsState;
	UnityAction callback;
	UnityAction allowedButtonListener;

	void UpdateButtonsList()
	{
		// FindObjectsOfTypeAll also returns inactive objects and buttons on loaded assets, so
		// those are stored and toggled as well.
		allButtons = Resources.FindObjectsOfTypeAll<Button>();
		allButtonsState = new bool[allButtons.Length];
		for(int i = 0 ; i < allButtons.Length; i++)
		{
			allButtonsState[i] = allButtons[i].enabled;
		}
	}

	void DisableAllButtonsExcept(GameObject button)
	{
		UpdateButtonsList();
		if(allButtons != null)
		{
			bool availableButtonDone = false;
			int index = 0;
			foreach(Button bttn in allButtons)
			{
				// Only the first Button on the allowed object stays enabled and gets the listener.
				// Any further Buttons on it are disabled like the rest.
				if(availableButtonDone == false && bttn.gameObject.Equals(button))
				{
					// The state is stored at the same index as allButtons, so EnableAllButtons can
					// restore each button by position.
					allButtonsState[index] = bttn.enabled;
					allowedButtonListener = ()=>{EnableAllButtons(); if(this.callback != null) 
					{
						this.callback();
					}};
					// The listener reads this.callback when clicked, so it runs the callback from
					// the latest Show.
					bttn.onClick.AddListener(allowedButtonListener);
					availableButtonDone = true;
				} else {
					allButtonsState[index] = bttn.enabled;
					bttn.enabled = false;
				}
				index++;
			}
		}
	}

	public void EnableAllButtons()
	{
		if(allButtons != null)
		{
			for(int i = 0 ; i < allButtons.Length; i++)
			{
				// Buttons destroyed since the snapshot compare equal to null and are skipped.
				if(allButtons[i] != null)
				{
					allButtons[i].enabled = allButtonsState[i];
					// Remove the allowed button's listener
					if(this.allowedButtonListener != null)
					{
						// Removal is attempted on every button, which has no effect on those that
						// never received the listener.
						allButtons[i].onClick.RemoveListener(this.allowedButtonListener);
					}
				}
			}
		}
	}

	private void OnDestroy() {
		EnableAllButtons();
	}

	public enum Direction
	{
		FromLeft = 0,
		FromRight,
		FromTop,
		FromBottom,
	}

	public void Show(GameObject targetObject , Vector2 scale , string text , Direction direction , GameObject allowedButton = null , UnityAction callback = null)
	{
		// The other overload does the locking and the first layout, then bg is moved onto the
		// target, and the hint is laid out again from bg's new position.
		Show(Vector2.zero , scale , text , direction , allowedButton , callback);
		RectTransform rt = targetObject.GetComponent<RectTransform>();
		Vector2 pos = rt.position;
		// Shifts from the pivot to the rect's centre. With pivot (0,0), a size of 100x40 and scale
		// 1, pos moves by (+50, +20).
		pos.x += (0.5f - rt.pivot.x) * rt.sizeDelta.x * rt.lossyScale.x;
		pos.y += (0.5f - rt.pivot.y) * rt.sizeDelta.y * rt.lossyScale.y;
		bg.transform.position = pos;

		switch (direction)
		{
			case Direction.FromTop :
				hint.GetComponent<RectTransform>().pivot = new Vector2(0.5f , 0);
				// The hint sits 125 units from bg, scaled, so a scale.y of 2 puts it 250 units
				// above.
				hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition + new Vector2(0 , 125 * scale.y);
				hint.alignment = TextAnchor.LowerCenter;
				break;

			case Direction.FromBottom :
				hint.GetComponent<RectTransform>().pivot = new Vector2(0.5f , 1);
				hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition - new Vector2(0 , 125 * scale.y);
				hint.alignment = TextAnchor.UpperCenter;
				break;

			case Direction.FromRight :
				hint.GetComponent<RectTransform>().pivot = new Vector2(0 , 0.5f);
				hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition + new Vector2(125 * scale.x , 0);
				hint.alignment = TextAnchor.MiddleLeft;
				break;
				
			case Direction.FromLeft :
				hint.GetComponent<RectTransform>().pivot = new Vector2(1 , 0.5f);
				hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition - new Vector2(125 * scale.x , 0);
				hint.alignment = TextAnchor.MiddleRight;
				break;
		}
	}

	public void Show(Vector2 pos , Vector2 scale , string text , Direction direction , GameObject allowedButton = null , UnityAction callback = null)
	{
		gameObject.SetActive(true);
		// Any earlier lock is released before a new one is set up.
		EnableAllButtons();
		this.callback = callback;
		if(allowedButton != null)
		{
			DisableAllButtonsExcept(allowedButton);
		}
		hint.text = text;

		bg.GetComponent<RectTransform>().localScale = scale;
		// pos is taken from the parent's lower-left corner. In an 800x600 parent, pos (400,300)
		// gives anchoredPosition (0,0), the centre when bg is anchored at the parent's centre.
		bg.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos.x - transform.parent.GetComponent<RectTransform>().sizeDelta.x/2f , pos.y - transform.parent.GetComponent<RectTransform>().sizeDelta.y/2f);

		switch (direction)
		{
			case Direction.FromTop :
				hint.GetComponent<RectTransform>().pivot = new Vector2(0.5f , 0);
				hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition + new Vector2(0 , 125 * scale.y);
				hint.alignment = TextAnchor.LowerCenter;
				break;

			case Direction.FromBottom :
				hint.GetComponent<RectTransform>().pivot = new Vector2(0.5f , 1);
				hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition - new Vector2(0 , 125 * scale.y);
				hint.alignment = TextAnchor.UpperCenter;
				break;

			case Direction.FromRight :
				hint.GetComponent<RectTransform>().pivot = new Vector2(0 , 0.5f);
				hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition + new Vector2(125 * scale.x , 0);
				hint.alignment = TextAnchor.MiddleLeft;
				break;

			case Direction.FromLeft :
				hint.GetComponent<RectTransform>().pivot = new Vector2(1 , 0.5f);
				hint.GetComponent<RectTransform>().anchoredPosition = bg.GetComponent<RectTransform>().anchoredPosition - new Vector2(125 * scale.x , 0);
				hint.alignment = TextAnchor.MiddleRight;
				break;
		}
	}

	public void Hide()
	{
		EnableAllButtons();
		gameObject.SetActive(false);
	}
}
