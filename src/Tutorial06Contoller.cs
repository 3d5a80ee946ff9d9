/*
 * Sets up a free-fight tutorial step: ammo is reset, seven weapons get fixed amounts,
 * MagnesiumFlame is selected and the game pauses behind a popup. Either the popup's close button
 * or its first button calls SetText, which resumes the game and shows the message to kill everyone
 * to finish.
 */
using UnityEngine;

public class Tutorial06Contoller : ITutorialContoller
{
    public TutorialHighlight tutorial { get; private set; }

    public override void Init()
    {
        // Resetting first leaves any weapon not listed below with no ammo.
        PlayerInfo.ResetAmmo();
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.LavaBall, 100);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.SmartAttack, 100);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.SpittingAcid, 200);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.MagnesiumFlame, 999);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.FireBombs, 75);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.Scream, 20);
        PlayerInfo.SetWeaponAmmo(Constants.Weapons.Appeal, 20);

        // The UI reads ammo only after every amount is set, so the selected weapon shows its
        // count.
        WorldManager.instance.fightUI.ReadAmmo();
        WorldManager.instance.fightUI.SetWeapon(Constants.Weapons.MagnesiumFlame);
        WorldManager.instance.fightUI.UpdateUI();
        WorldManager.instance.fightUI.PauseGame();

        Dordevel.Popup.Show(Dordevel.PopupBuilder.Create()
            .SetText(Localizator.s("tutorial_repeatskills"))
            .SetCloseButton(true, () =>
            {
                SetText();
            })
            .SetFirstButton(Localizator.s("tutor_ui_5"), () =>
            {
                SetText();
            }));
    }

    void SetText()
    {
        WorldManager.instance.fightUI.ResumeGame();
        WorldManager.instance.fightUI.SetMessage(Localizator.s("tutorial_killalltoend"));
    }
}
