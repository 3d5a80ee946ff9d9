/*
 * Plays each tutorial mission from a script of simulated input and checks the text that
 * Host.Run("screen") returns. Load calls Host.Setup, sets Constants.currentScene and then loads
 * the mission's scene, in that order. The theory reads its script step by step. The two facts
 * check skipping a tutorial and the button highlight.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("engine")]
public class TutorialTests
{
	/// <summary>
	/// Takes a one-based mission number: Load(3) sets currentScene to 2 and loads
	/// Constants.missionScenes[2].
	/// </summary>
	static void Load(int number)
	{
		Host.Setup();
		Constants.currentScene = number - 1;
		SceneManager.LoadScene(Constants.missionScenes[number - 1]);
	}

	/// <summary>
	/// Runs a script of commands; "?text" asserts the screen shows text, "!text" that it does not.
	/// </summary>
	[Theory]
	[InlineData(1, "wait 1;?message: Autopilot;wait 4.2;?tutorial_hint: Move the stick;stick 0 0.05;stick 0 0;wait 5;?message: Fly through the rings: 0/3;!mission_complete_title;wait 10;?mission_complete_title")]
	[InlineData(2, "wait 5.2;?tutorial_hint: Hold fire;down button_fire;wait 0.6;up button_fire;?message: Destroy the tank;wait 1;?mission_complete_title")]
	[InlineData(3, "wait 5.2;?tutorial_hint: Tap to switch;click button_switch;?tutorial_hint: Tap to fire;down button_special;wait 0.6;up button_special;!message:;click button_switch;down button_special;wait 0.6;up button_special;?message: Destroy all targets")]
	[InlineData(4, "wait 7.2;?tutorial_hint: Tap to switch the camera;click button_camera;?tutorial_hint: Tap again;click button_camera;?tutorial_hint: Tap to drop;down button_special;wait 0.6;up button_special;?message: Destroy the house;wait 4;?mission_complete_title")]
	[InlineData(5, "wait 5.2;?tutorial_hint: Choose the air strike;click button_switch;?tutorial_hint: Tap to place;down button_special;wait 0.6;up button_special;?message: Destroy all targets;wait 3;?mission_complete_title")]
	[InlineData(6, "wait 0.5;?popup_text: Use all you have;?| 0.000 km;!message:;click popup_button_first;wait 0.5;!| 0.000 km;?message: Destroy all targets to finish")]
	public void TutorialRunsItsStepsInOrder(int number, string script)
	{
		Load(number);
		// Steps are split on ';' and run in order. An empty step, as from a trailing semicolon,
		// would throw at step[0].
		foreach (string step in script.Split(';'))
		{
			// A '?' or '!' step is a substring check on the whole screen text. So "!message:"
			// passes only while no message of any kind is shown.
			if (step[0] == '?')
				Assert.Contains(step.Substring(1), Host.Run("screen"));
			else if (step[0] == '!')
				Assert.DoesNotContain(step.Substring(1), Host.Run("screen"));
			else
				Host.Run(step);
		}
	}

	[Fact]
	public void SkippingCompletesTheTutorialAndOpensTheNext()
	{
		// Mission 3 has index 2, so skipping should mark index 2 completed, open index 3 and move
		// currentScene to 3.
		Load(3);
		Host.Run("wait 1");
		Host.Run("click button_skip_tutorial");
		Assert.Equal(MissionList.State.Completed, MissionList.GetState(2));
		Assert.Equal(MissionList.State.Open, MissionList.GetState(3));
		Assert.Equal(3, Constants.currentScene);
		Assert.Contains("mission_complete_title", Host.Run("screen"));
	}

	[Fact]
	public void HighlightLeavesOnlyTheAllowedButtonUntilItIsClicked()
	{
		// The waits add up to 5.2 seconds, when mission 3 shows its first hint in the theory data.
		Load(3);
		Host.Run("wait 1");
		Button pause = GameObject.Find("button_pause").GetComponent<Button>();
		// Pause is locked by hand before the hint, so the later checks show that the highlight
		// restores each button's earlier state.
		pause.enabled = false;
		Host.Run("wait 4.2");
		Assert.Equal(new[] { "button_switch" }, Object.FindObjectsOfType<Button>().Where(b => b.enabled).Select(b => b.gameObject.name));
		// A click on a button that is not enabled returns text starting "nothing clickable".
		Assert.StartsWith("nothing clickable", Host.Run("click button_skip_tutorial"));
		Host.Run("click button_switch");
		Assert.True(GameObject.Find("button_skip_tutorial").GetComponent<Button>().enabled);
		// A button locked before the hint stays locked after it.
		Assert.False(pause.enabled);
	}
}
