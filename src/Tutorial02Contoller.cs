/*
 * Runs the second tutorial mission: Init starts the autopilot toward point1 with no weapon
 * selected, ShowShot five seconds later returns control, stops the drone and shows the shooting
 * hint, and CheckIsShooted polls every half second until a BulletController exists.
 */
using UnityEngine;
using UnityEngine.Events;

public class Tutorial02Contoller : ITutorialContoller{
	public TutorialHighlight tutorial { get; private set; }

    public GameObject tank;
    public Transform point1;

    private WindowPauseController pauseWindow;

    public override void Init() {
        tutorial = WorldManager.instance.fightUI.GetTutorial();
        Invoke("ShowShot", 5);
        WorldManager.instance.fightUI.SetControlEnabled(false);
        WorldManager.instance.fightUI.SetMessage(Localizator.s("autopilot"));
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point1.position);
        PlayerInfo.ResetAmmo();
        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.None);
        WorldManager.instance.fightUI.UpdateUI();
	}

    void ShowShot() {
		WorldManager.instance.fightUI.GetJoystick().ResetTarget();
		WorldManager.instance.fightUI.SetControlEnabled(true);
		WorldManager.instance.fightUI.SetMessage(null);
        tutorial.Show(new Vector2(1050, 120), Vector2.one, Localizator.s("tutorial_canshot"), TutorialHighlight.Direction.FromLeft);
        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);        
        InvokeRepeating("CheckIsShooted", 0.5f, 0.5f);
    }

    void CheckIsShooted() {
        // Any BulletController in the scene counts, whoever fired it; once one is found, the hint
        // hides, the drone moves again, polling stops and the kill-tank message appears.
        BulletController b = FindObjectOfType<BulletController>();
        if (b != null) {
            tutorial.Hide();
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);  
            CancelInvoke();          
            WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_killtank"));
            Analytics.LogEvent("tutorial_MachineGunShooted");
        }
    }
}
