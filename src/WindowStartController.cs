/*
 * Start window that sets its two button captions on Init and shows or hides the linked 3D scene
 * together with its own UI.
 */
using UnityEngine;
using UnityEngine.UI;
using Dordevel;

public class WindowStartController : IWindow
{
	[SerializeField]
	GameObject _3DScene;

	public override void Init()
	{
		gameObject.getChildGameObject("button_start_text").GetComponent<Text>().text = "button_start".s().ToUpper();
		gameObject.getChildGameObject("button_more_text").GetComponent<Text>().text = "button_more".s().ToUpper();
	}

	public override void Show()
	{
		gameObject.SetActive(true);
		_3DScene.SetActive(true);
	}

	public override void Hide()
	{
		gameObject.SetActive(false);
		_3DScene.SetActive(false);
	}

	public override void OnClose()
	{

	}
}
