/*
 * Runs an airstrike tutorial step that starts on autopilot toward point1 with empty ammo. After
 * five seconds, ShowShot gives LavaBall and Appeal ammo, returns control and stops the drone. It
 * then highlights switchBtn, and that highlight's callback shows a second hint and starts a
 * half-second poll. The poll ends once a MarkerController exists in the scene, which restarts the
 * drone and shows the kill-all message.
 */
using UnityEngine;

public class Tutorial05Contoller : ITutorialContoller
{
    public TutorialHighlight tutorial { get; private set; }
    public GameObject switchBtn;


    public Transform point1;
    private WindowPauseController pauseWindow;

    public override void Init()
    {
        tutorial = WorldManager.instance.fightUI.GetTutorial();

        // The delay is in seconds and the rest of Init runs at once, so the autopilot phase lasts
        // five seconds.
        Invoke("ShowShot", 5);

        WorldManager.instance.fightUI.SetControlEnabled(false);
        WorldManager.instance.fightUI.SetMessage(Localizator.s("autopilot"));
        WorldManager.instance.fightUI.GetJoystick().SetTarget(point1.position);

        PlayerInfo.ResetAmmo();
        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.None);
        WorldManager.instance.fightUI.UpdateUI();        
    }

    void ShowShot()
    {
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.LavaBall, 100);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.Appeal, 30);
        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.LavaBall);
        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.UpdateUI();

        WorldManager.instance.fightUI.GetJoystick().ResetTarget();
        WorldManager.instance.fightUI.SetControlEnabled(true);
        WorldManager.instance.fightUI.SetMessage(null);

        // The drone stays still while the player picks the weapon and places the marker;
        // CheckIsShooted starts it again.
        WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(false);

        tutorial.Show(new Vector2(1140, 305), Vector2.one * 1, Localizator.s("tutorial_chooseair"), TutorialHighlight.Direction.FromLeft, switchBtn, () =>
        {
            Analytics.LogEvent("tutorial_setmarker");
            tutorial.Show(new Vector2(1138, 226), Vector2.one * 1, Localizator.s("tutorial_setmarker"), TutorialHighlight.Direction.FromLeft);
            InvokeRepeating("CheckIsShooted", 0.5f, 0.5f);
        });
    }

    void CheckIsShooted()
    {
        if(Object.FindObjectOfType<MarkerController>() != null)
        {
            WorldManager.instance.drone.GetComponent<DronePhysics>().SetMoving(true);
            tutorial.Hide();
            // Without arguments this cancels every pending Invoke on this component, so the poll
            // fires its success branch only once.
            CancelInvoke();
            Analytics.LogEvent("tutorial_airstrikemade");
            WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_killall"));
        }
    }
}
