/*
 * Declares the fight HUD's operations as abstract members of a MonoBehaviour, so a concrete HUD is
 * a scene component that WorldManager, the drone and the tutorials call through this type. It
 * holds no state and no behaviour of its own. Every member is abstract and must be overridden.
 */
using UnityEngine;

/// <summary>
/// The fight HUD as WorldManager, the drone and the tutorials see it.
/// </summary>
public abstract class IFightUI : MonoBehaviour
{
    public abstract void ReadAmmo();
    public abstract void SetDrone(IDrone drone);
    public abstract void PauseGame();
    public abstract void ResumeGame();
    public abstract bool SpendAmmo(Constants.Weapons ofType, int cnt = 1);
    public abstract int[] GetAmmo();
    public abstract void SetControlEnabled(bool isEnabled);
    public abstract CnControls.SimpleJoystick GetJoystick();
    public abstract CnControls.AccelerometerControl GetAccel();
    public abstract GameObject GetFire();
    public abstract void UpdateUI();
    public abstract void SetWeapon(Constants.Weapons w);
    public abstract void SwitchWeapon(bool back = false);
    public abstract Vector2 GetScreenPosition(Vector3 position);
    public abstract void AddLabel(GameObject target, bool isEnemy = true, bool isCard = false, bool autotarget = false);
    public abstract void ShowMissionComplete();
    public abstract void ShowMissionFail();
    public abstract TutorialHighlight GetTutorial();
    public abstract void SetMessage(string msg);
}
