/*
 * Runs the fourth tutorial mission: Init grants 100 fire bombs and selects them before the
 * autopilot flight, and after seven seconds ShowShot returns control and stops the drone. Two
 * camera hints on camBtn are chained through Show callbacks, then the bomb hint appears and
 * CheckIsShooted polls every half second for a BombController, after which the drone moves again
 * and the house-destroying message is shown.
 */
using UnityEngine;
using UnityEngine.Events;

public class Tutorial04Contoller : ITutorialContoller{
	public TutorialHighlight tutorial { get; private set; }

    public GameObject camBtn;
    public Transform point1;

    private WindowPauseController pauseWindow;

    public override void Init() {
        tutorial = WorldManager.instance.fightUI.GetTutorial();
        Invoke("ShowShot", 7);
        WorldManager.instance.fightUI.SetControlEnabled(false);
        WorldManager.instance.fightUI.SetMessage(Localizator.s("autopilot"));
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point1.position);
        PlayerInfo.ResetAmmo();
        // Granted after ResetAmmo so the reset does not wipe it, and ReadAmmo follows so the UI
        // picks up the 100.
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.FireBombs, 100);
        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.FireBombs);
        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.UpdateUI();
	}

    void ShowShot() {
        WorldManager.instance.fightUI.GetJoystick().ResetTarget();
        
        WorldManager.instance.fightUI.SetControlEnabled(true);
        WorldManager.instance.fightUI.SetMessage(null);
        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);
        tutorial.Show(new Vector2(1127, 665), Vector2.one * 1.0f, Localizator.s("tutorial_camera1"), TutorialHighlight.Direction.FromLeft, camBtn, delegate {
            Analytics.LogEvent("tutorial_camera2");
            // Same position and button as the first hint with only the text changed; this nested
            // callback leads on to the bomb step.
            tutorial.Show (new Vector2(1127, 665), Vector2.one * 1.0f, Localizator.s("tutorial_camera2"), TutorialHighlight.Direction.FromLeft, camBtn, delegate {
                Analytics.LogEvent("tutorial_bombshot");
                tutorial.Show (new Vector2(1138, 226), Vector2.one * 1.0f, Localizator.s("tutorial_bombshot"), TutorialHighlight.Direction.FromLeft);
                InvokeRepeating("CheckIsShooted", 0.5f, 0.5f);
            });
        });
    }

    void CheckIsShooted() {
        BombController b = FindObjectOfType<BombController>();
        if (b != null) {            
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);
            tutorial.Hide();
            CancelInvoke();
            WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_killhouse"));
            Analytics.LogEvent("tutorial_bombdropped");
        }
    }
}
