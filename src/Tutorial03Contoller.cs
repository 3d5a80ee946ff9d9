/*
 * Runs the third tutorial mission: after five seconds of autopilot, ShowShot grants ammo for three
 * extra weapons, selects LavaBall and highlights the weapon switch button. The callback passed to
 * that highlight shows the fire hint and starts CheckIsShooted, which waits for any bullet or
 * rocket before restoring movement and asking the player to destroy all targets.
 */
using UnityEngine;
using UnityEngine.Events;

public class Tutorial03Contoller : ITutorialContoller{
	public TutorialHighlight tutorial { get; private set; }

    public GameObject tank;
    public GameObject helicopter;   
    public GameObject house;    
    public GameObject switchBtn;    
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
        // Ammo is set before SetWeapon, ReadAmmo and UpdateUI so the refreshed UI shows the
        // granted amounts: 100 for LavaBall and 200 for each of the other two.
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.LavaBall, 100);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.MagnesiumFlame, 200);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.SpittingAcid, 200);

        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.LavaBall);
        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.UpdateUI();
        
		WorldManager.instance.fightUI.GetJoystick().ResetTarget();
        
		WorldManager.instance.fightUI.SetControlEnabled(true);
		WorldManager.instance.fightUI.SetMessage(null);
        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);
        tutorial.Show(new Vector2(1140, 305), Vector2.one * 1.0f, Localizator.s("tutorial_canswitch"), TutorialHighlight.Direction.FromLeft, switchBtn, delegate {
            Analytics.LogEvent("tutorial_addshot");
            tutorial.Show (new Vector2(1138, 226), Vector2.one * 1.0f, Localizator.s("tutorial_addshot"), TutorialHighlight.Direction.FromLeft);
            // Polling starts only once this callback runs, so a shot fired while the switch hint
            // is up is not counted.
            InvokeRepeating("CheckIsShooted", 0.5f, 0.5f);
        });
    }

    void CheckIsShooted() {
        BulletController b = FindObjectOfType<BulletController>();
        RocketController r = FindObjectOfType<RocketController>();
        // A plain bullet passes this step as well as a rocket, so the player need not fire the
        // newly granted weapon.
        if (b != null || r != null) {
            Analytics.LogEvent("tutorial_AddWeaponShooted");
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true); 
            tutorial.Hide();
            WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_killall"));
            CancelInvoke();
        }
    }
}
