/*
 * Runs the first tutorial mission: Init hands the drone to an autopilot toward point1 and resets
 * ammo, and five seconds later EnableControls gives control back and waits for the first joystick
 * input. That input starts a half-second CheckIsPauseClosed poll, which then switches to a
 * one-second CheckWaypoints poll that counts the remaining TutorialWaypoint objects and completes
 * the mission when none are left.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class Tutorial01Contoller : ITutorialContoller{
	public TutorialHighlight tutorial { get; private set; }

    public GameObject pauseBtn;
    public Transform point1;

    public List<GameObject> tutorialList = new List<GameObject>();

    private WindowPauseController pauseWindow;

    private int initialWCount;

    public override void Init() {
        tutorial = WorldManager.instance.fightUI.GetTutorial();
        // EnableControls fires five seconds later, after the rest of Init has set up the
        // autopilot.
        Invoke("EnableControls", 5);
        WorldManager.instance.fightUI.SetControlEnabled(false);
        WorldManager.instance.fightUI.SetMessage(Localizator.s("autopilot"));
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point1.position);
        PlayerInfo.ResetAmmo();
        WorldManager.instance.fightUI.ReadAmmo();
	}

    void EnableControls() {
        tutorial.Show(new Vector2(203, 195), Vector2.one * 1.5f, Localizator.s("tutorial_flight_control"), TutorialHighlight.Direction.FromRight, null, null);
        Analytics.LogEvent("tutorial_flight_control");
        WorldManager.instance.fightUI.SetControlEnabled(true);
        WorldManager.instance.fightUI.SetMessage(null);
        WorldManager.instance.fightUI.GetJoystick().ResetTarget();
        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);
        // The handler clears itself first, so only the first joystick change advances the
        // tutorial.
        WorldManager.instance.fightUI.GetJoystick().SetOnChanged(delegate {
            WorldManager.instance.fightUI.GetJoystick().SetOnChanged(null);
            tutorial.Hide();
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);
            InvokeRepeating("CheckIsPauseClosed", 4, 0.5f);
        });
        
    }

    void ShowPauseHint() {
        Analytics.LogEvent("tutorial_settings");
		tutorial.Show (new Vector2(1217, 662), Vector2.one, Localizator.s ("tutorial_settings"), TutorialHighlight.Direction.FromLeft, pauseBtn, delegate {
            tutorial.Show (new Vector2(732, 317), Vector2.one * 0.8f, Localizator.s("tutorial_setinverse"), TutorialHighlight.Direction.FromTop);
            Analytics.LogEvent("tutorial_setinverse");
            pauseWindow = FindObjectOfType<WindowPauseController>();
            pauseWindow.HideButtons();
            InvokeRepeating("CheckIsPauseClosed", 0.5f, 0.5f);
		});
        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);
    }

    void CheckIsPauseClosed() {
        // A null pauseWindow counts as closed, so when this poll runs without pauseWindow having
        // been set, its first tick passes straight through.
        if (pauseWindow == null || !pauseWindow.gameObject.activeSelf) {
            if (pauseWindow != null) {
                pauseWindow.ShowButtons();
            }
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);
            tutorial.Hide();
            // Cancels every pending invoke on this component, this repeating poll included, before
            // the waypoint poll starts.
            CancelInvoke();
            TutorialWaypoint[] wl = FindObjectsOfType<TutorialWaypoint>();
            // The total is captured once here, so the first message reads 0/N; with five waypoints
            // it shows 0/5.
            initialWCount = wl.Length;
            WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_flightall") + ": " + (initialWCount - wl.Length) + "/" + initialWCount);
            Analytics.LogEvent("tutorial_IsPauseClosed");
            InvokeRepeating("CheckWaypoints", 1, 1);
        }
    }

    void CheckWaypoints() {
        TutorialWaypoint[] wl = FindObjectsOfType<TutorialWaypoint>();
        // Progress is total minus remaining: with initialWCount 5 and 2 waypoints left this shows
        // 3/5. If there were no waypoints at capture time, the first tick shows 0/0 and completes
        // the mission.
        WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_flightall") + ": " + (initialWCount - wl.Length) + "/" + initialWCount);
        if (wl.Length == 0) {
            WorldManager.instance.MissionComplete(false);
            CancelInvoke();
        }
    }
}
