/*
 * Runs the drone's in-flight HUD: controls, weapon selection and ammo, crosshair and lock-on,
 * mission counters, and the pause, refill and end-of-mission popups. SetDrone must run first,
 * because it fills crossImage, lockerCursorRT and maxLockDistance2, wires the fire buttons through
 * event triggers, loads ammo and builds the mission text lines by cloning missionText. After that,
 * Update moves the crosshair each frame and runs a screen-space lock-on for SmartAttack that
 * completes 2 seconds after a target is picked. FixedUpdate refreshes the mission counters.
 * ammoCount, indexed by the weapon enum cast to int, is shared by the fire callbacks, the refill
 * popup, SpendAmmo and weapon switching. Pausing works by setting Time.timeScale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public class FightUIController : IFightUI
{
    [Tooltip("Джойстик управления")]
    public CnControls.SimpleJoystick joystick;   //!< Джойстик управления
    [Tooltip("Управление акселерометром")]
    public CnControls.AccelerometerControl accel;   //!< Управление акселерометром
    [Tooltip("Кнопка выстрела из пулемета")]
    public GameObject fireButton;   //!< Кнопка выстрела из пулемета
    [Tooltip("Кнопка выстрела из супер-оружия")]
    public GameObject otherWeaponButton;   //!< Кнопка выстрела из супер-оружия
    [Tooltip("Кнопка смены оружия")]
    public GameObject switchWeapon;   //!< Кнопка смены оружия
    [Tooltip("Покупка патронов за премиум")]
    public GameObject refillIcon;   //!< Покупка патронов за премиум
    /// <summary>
    /// Shows the selected weapon's cursor sprite; UpdateAmmo hides it when the weapon has no cursor
    /// sprite or no ammo left.
    /// </summary>
    public Image shotAddIcon;   //!< Тип типа выстрела оружия
    [Tooltip("Иконка оружия")]
    public Image switchWeaponIcon;   //!< Иконка оружия
    [Tooltip("Кол-во патронов")]
    public Text ammoCountText;   //!< Кол-во патронов
    [Tooltip("Progress здоровья")]
    public Image health;   //!< Progress здоровья
    [Tooltip("Прицел самолета")]
    public RectTransform cross;   //!< Прицел самолета
    /// <summary>
    /// Filled in SetDrone from the cross object; UpdateUI swaps its sprite whenever the weapon
    /// changes.
    /// </summary>
    Image crossImage;   //!< Текущая картинка прицела
    [Tooltip("Кнопка смены камеры")]
    public GameObject toggleCam;   //!< Кнопка смены камеры
    public TrainCabine cabine;   //!< Состояние кабины поезда, который просматривает дрон
    [Tooltip("Расстояние")]
    public Text distanceText;   //!< Дистанция до конца миссии
    [Tooltip("Миссия")]
    public Text missionText;   //!< Текст миссии
    [Tooltip("Текстовое поле, куда выводится сообщение")]
    public Text msg;   //!< Текст с сообщением
    [Tooltip("Экран туториала")]
    public TutorialHighlight tutorial;   //!< Экран туториала
    public GameObject missionCompletePopup;
    //!< Окно миссия завершена

    public Sprite[] weaponButtons;   //!< Картинки оружия
    /// <summary>
    /// Indexed by weapon id, like weaponButtons. A null entry means the weapon has no own cursor:
    /// the crosshair then falls back to entry 0 and shotAddIcon is hidden.
    /// </summary>
    public Sprite[] weaponCursors;   //!< Курсоры оружия
    
    [Tooltip("Можно ли на этом уровне докупать патроны")]
    public bool canRefillAtLevel = true;   //!< Можно ли на этом уровне докупать патроны
    /// <summary>
    /// Index into ammoCount, initAmmoCount, weaponButtons and weaponCursors. SetWeapon and
    /// SwitchWeaponReal set it together with choosenWeapon so that (int)choosenWeapon equals it.
    /// </summary>
    int choosenWeaponId = 1;   //!< Выбранное оружие из массива
    /// <summary>
    /// One slot per name of the Weapons enum, read and written through (int)weapon casts. SpendAmmo
    /// writes each change back to PlayerInfo.
    /// </summary>
    int[] ammoCount = new int[System.Enum.GetNames(typeof(Constants.Weapons)).Length];   //!< Кол-во патронов с разбивкой по типам
    /// <summary>
    /// Counts held at level start. They decide whether a refill is offered for an empty weapon and
    /// whether the bottom camera switches to bombs.
    /// </summary>
    int[] initAmmoCount = new int[System.Enum.GetNames(typeof(Constants.Weapons)).Length];   //!< Кол-во изначальных патронов
    Constants.Weapons choosenWeapon;   //!< Выбранное оружие
    EventTrigger triggerMachineGun, triggerOtherWeapon;
    //!< Триггер пулemетов и специального оружия
    IDrone drone;   //!< Дрон
    List<GameObject> targets = new List<GameObject>();
    //!< Цели

    public GameObject enemyLabelTpl;
    //!< Прищел врага
    public GameObject friendLabelTpl;
    //!< Прищел союзника
    public GameObject autotargetLabelTpl;
    //!< Метка цели для автоматической атаки
    public RadarController radar;
    //!< Контроллер радара

    public float maxLockDistance = 100f;//!< Максимально допустимое расстояние
    /// <summary>
    /// Kept squared so it can be compared with sqrMagnitude without a square root. With 100 this is
    /// 10000, so a vehicle 60 px right and 80 px above the crosshair (3600 + 6400 = 10000) is not
    /// locked.
    /// </summary>
    float maxLockDistance2;//!< Максимально допустимое расстояние в квадрате
    /// <summary>
    /// 0 means no lock. Otherwise it is the Time.time at which the lock on `locked` completes; the
    /// special-fire callback requires both unlockTime &gt; 0 and Time.time &gt;= unlockTime.
    /// </summary>
    float unlockTime = 0;//!< Время захвата цели для автоматической атаки
    /// <summary>
    /// Vehicle picked by the lock-on in Update; its transform is passed as the target of special
    /// fire.
    /// </summary>
    GameObject locked = null;//!< Захваченный объект
    public Image lockerCursor;//!< Текстура захвата цели для автоматической атаки
    RectTransform lockerCursorRT;//!< RectTransform захвата цели для автоматической атаки

    /// <summary>
    /// Created in SetDrone only for WipeOut missions; FixedUpdate updates it only while it is
    /// non-null.
    /// </summary>
    Text MissionTargetsText;//!< Текст с информацией о целях
    /// <summary>
    /// Element 0 is the header line and element i+1 belongs to objective i, so the list has
    /// objectives.Count + 1 entries when it exists.
    /// </summary>
    List<Text> ObjectivesText;//!< Текст с информацией об обязательных условиях

    public AccelCalibrate AccelCalibrate;//<! Калибровка акселерометра
    public FightInventoryPanel FightInventoryPanel;//<! Панель оружия
    DronePhysics dPhysics;//<! Физика дрона
    /// <summary>
    /// Half the screen size divided by this transform's scale, in the same units as
    /// GetScreenPosition. For example, 1920x1080 at scale 2 gives (480, 270). Screen.width / 2 is
    /// integer division, so an odd width of 1921 gives 960.
    /// </summary>
    Vector2 CENTER_SCREEN;//!< Центр экрана
    /// <summary>
    /// Weapon to restore when the camera leaves the bottom view; ChangeCam treats Weapons.None as
    /// nothing stored.
    /// </summary>
    Constants.Weapons oldW;

    public GameObject shootings;//!< Панель со прицелами
    public GameObject healthAll;//!< Панель со здоровьем
    public GameObject missionInfo;//!< Панель с информацией о миссии

    /// <summary>
    /// Copies the saved count of every weapon into both arrays. The switch button stays visible
    /// only if at least one weapon has ammo. The special-weapon button is hidden here until
    /// UpdateAmmo shows it again.
    /// </summary>
    public override void ReadAmmo()
    {
        switchWeapon.SetActive(false);
        otherWeaponButton.SetActive(false);
        for (int i = 0; i < initAmmoCount.Length; ++i)
        {
            initAmmoCount[i] = PlayerInfo.GetWeaponAmmo((Constants.Weapons)i);
            ammoCount[i] = initAmmoCount[i];
            if (initAmmoCount[i] > 0)
                switchWeapon.SetActive(true);
        }
    }

    /** Вызывается из WorldManager после того, как дрон был добавлен на карту
     * @param drone дрон
     */
    public override void SetDrone(IDrone drone)
    {
        // Squared once here, so changes to maxLockDistance after SetDrone have no effect on the
        // lock-on.
        maxLockDistance2 = maxLockDistance * maxLockDistance;
        lockerCursorRT = lockerCursor.GetComponent<RectTransform>();

        crossImage = cross.GetComponent<Image>();

        // Starts the level with no message, no tutorial overlay and no completion popup.
        SetMessage(null);
        tutorial.Hide();
        missionCompletePopup.SetActive(false);

        CENTER_SCREEN = new Vector2((Screen.width / 2) / transform.localScale.x, (Screen.height / 2) / transform.localScale.y);

        this.drone = drone;
        drone.SetJoystick(this);
        dPhysics = drone.GetComponent<DronePhysics>();
        WeaponController droneFire = drone.GetMachineGun();
        droneFire.SetUI(this);
        // Ammo must be loaded before the fire callbacks can read it and before SwitchWeaponReal
        // picks a weapon that has ammo.
        ReadAmmo();
         // The existing trigger is reused if present, and the new entries are appended to whatever
         // it already holds.
         triggerMachineGun = fireButton.transform.GetOrAddComponent<EventTrigger>();
        EventTrigger.Entry entryDown = new EventTrigger.Entry();
        entryDown.eventID = EventTriggerType.PointerDown;
        // The machine gun fires while the button is held: PointerDown starts fire and PointerUp
        // stops it.
        entryDown.callback.AddListener((eventData) => { droneFire.OnFireDown(); });
        triggerMachineGun.triggers.Add(entryDown);
        EventTrigger.Entry entryUp = new EventTrigger.Entry();
        entryUp.eventID = EventTriggerType.PointerUp;
        entryUp.callback.AddListener((eventData) => { droneFire.OnFireUp(); });
        triggerMachineGun.triggers.Add(entryUp);

        triggerOtherWeapon = otherWeaponButton.transform.GetOrAddComponent<EventTrigger>();
        EventTrigger.Entry entryDown2 = new EventTrigger.Entry();
        entryDown2.eventID = EventTriggerType.PointerDown;
        entryDown2.callback.AddListener((eventData) => {
            // Reads choosenWeaponId at press time, so the callback always uses the weapon selected
            // at that moment rather than the one selected during setup.
            if (ammoCount[choosenWeaponId] > 0)
            {
                Analytics.LogEvent("ShotExtraWeapon", new Dictionary<string, object> { { "Id", Constants.currentScene }, { "Weapon", choosenWeapon.ToString() } });
                // Every weapon except SmartAttack fires at once, passing the locked transform if
                // there is one. SmartAttack fires at its target only after the 2-second lock has
                // completed.
                if (choosenWeapon != Constants.Weapons.SmartAttack || (Time.time >= unlockTime && unlockTime > 0f))
                    droneFire.OnFireDownSpec(choosenWeapon, (locked != null) ? locked.transform : null);
                else if (choosenWeapon == Constants.Weapons.SmartAttack)
                {
                    // Without a completed lock, SmartAttack shoots a LavaBall instead. SpendAmmo
                    // with -1 adds one LavaBall (for example 3 becomes 4), and one SmartAttack
                    // round is charged.
                    droneFire.OnFireDownSpec(Constants.Weapons.LavaBall);
                    WorldManager.instance.fightUI.SpendAmmo(Constants.Weapons.LavaBall, -1);
                    WorldManager.instance.fightUI.SpendAmmo(Constants.Weapons.SmartAttack);
                }
            }
            else if (ammoCount[choosenWeaponId] <= 0 && canRefillAtLevel)
            {
                // An empty weapon opens the refill offer, but only on levels that allow refills;
                // otherwise the press does nothing.
                ShowRefillDialog();
            }
        });
        triggerOtherWeapon.triggers.Add(entryDown2);
        EventTrigger.Entry entryUp2 = new EventTrigger.Entry();
        entryUp2.eventID = EventTriggerType.PointerUp;
        // Passes the weapon selected at release time, which can differ from the one pressed if the
        // weapon was switched while holding.
        entryUp2.callback.AddListener((eventData) => { droneFire.OnFireUpSpec(choosenWeapon); });
        triggerOtherWeapon.triggers.Add(entryUp2);
        // The title comes from the localization key "mission_" plus the mission value, shown in
        // upper case.
        missionText.text = Localizator.s("mission_" + WorldManager.instance.mission).ToUpper();

        string msg = string.Empty;
        // For WipeOut without allies, destroyed targets are counted as null entries: 5 targets
        // with 2 destroyed gives "2/5". With allies, the line instead counts the non-null allies
        // left out of the total.
        if (WorldManager.instance.mission == Constants.Mission.WipeOut && WorldManager.instance.friends.Count == 0)
        {
            msg += Localizator.s("TARGETDESTROYED") + " : ";
            msg += WorldManager.instance.targets.Count(x => (x == null)) + "/" + WorldManager.instance.targets.Count;
        }
        else if (WorldManager.instance.mission == Constants.Mission.WipeOut && WorldManager.instance.friends.Count != 0)
        {
            msg += Localizator.s("allies_remain") + " : ";
            msg += WorldManager.instance.friends.Count(x => (x != null)) + "/" + WorldManager.instance.friends.Count;
        }
        if (msg != string.Empty)
        {
            // An extra line is cloned from missionText under the same parent only when a counter
            // exists, so other missions get no empty line.
            MissionTargetsText = Instantiate(missionText, missionText.transform.parent);
            MissionTargetsText.text = msg;
        }

        // Header line at index 0, added only when the mission has objectives.
        if (WorldManager.instance.objectives.Count > 0)
        {
            ObjectivesText = new List<Text>();
            ObjectivesText.Add(Instantiate(missionText, missionText.transform.parent));
            ObjectivesText[0].text = (Localizator.s("mission_objective") + ":").ToUpper();
        }
        // Each objective shows "completed" once its completed count equals the required count, and
        // "done/required" otherwise. Its line sits at i+1 because index 0 is the header.
        for (int i = 0; i < WorldManager.instance.objectives.Count; i++)
        {
            if (WorldManager.instance.objectivesCompletedCount[i] == WorldManager.instance.objectivesCount[i])
                msg = MissionList.GetObjective(Constants.currentScene, i) + " " + Localizator.s("mission_completed");
            else
                msg = MissionList.GetObjective(Constants.currentScene, i) + " " + WorldManager.instance.objectivesCompletedCount[i] + "/" + WorldManager.instance.objectivesCount[i];
            ObjectivesText.Add(Instantiate(missionText, missionText.transform.parent));
            ObjectivesText[i+1].text = msg;
        }

        // Starting from id 1, this moves to the next weapon with ammo, wrapping around. If no
        // other weapon has ammo the selection stays at 1. It also sets choosenWeapon and refreshes
        // the icon, crosshair and ammo display.
        SwitchWeaponReal(false);

        AccelCalibrate.Calibrate();

    }

    /// <summary>
    /// Shop callback: reopens the refill offer so the player can buy with the new balance.
    /// </summary>
    void OnShopClosed()
    {
        ShowRefillDialog();
    }

    /// <summary>
    /// After a purchase, logs it and reopens the refill offer, which now takes the buy branch if
    /// the balance suffices.
    /// </summary>
    void OnBuySuccess()
    {
        Analytics.LogEvent("RefillBuyPremium", new Dictionary<string, object> { { "Id", Constants.currentScene }, { "Weapon", choosenWeapon.ToString() }, { "Buyed", ShopWindow.lastBuyedItem } });
        ShowRefillDialog();
    }

    void ShowRefillDialog()
    {
        // Leaves the call if a popup is already open, so repeated taps on an empty weapon don't
        // stack dialogs.
        if (Dordevel.Popup.IsVisible())
            return;
        // The price and the number of rounds added both depend on the selected weapon.
        int price = WeaponList.GetFlightPrice(choosenWeapon);
        int refillCnt = WeaponList.GetFlightCount(choosenWeapon);
        // With enough premium currency the player is offered the refill directly; otherwise the
        // popup offers the premium shop.
        if (PlayerInfo.Get(PlayerInfo.Param.PremiumMoney) >= price)
        {
            // Time stays stopped while the popup is open; both the buy and the close paths resume
            // it.
            PauseGame();
            Dordevel.Popup.Show(Dordevel.PopupBuilder.Create().SetText(string.Format(Localizator.s("refill_info"), refillCnt))
                .SetFirstButton(Localizator.s("buy_for"), delegate ()
            {
                // With price 10 and a balance of 25 the balance drops to 15, and the current
                // weapon gains refillCnt rounds; UpdateAmmo then hides the refill icon.
                PlayerInfo.Add(PlayerInfo.Param.PremiumMoney, -price);
                ammoCount[choosenWeaponId] += refillCnt;
                UpdateAmmo();
                ResumeGame();
                Dordevel.TopPanel.Hide();
                
                Analytics.LogEvent("RefillButton", new Dictionary<string, object> { { "Id", Constants.currentScene }, { "Weapon", choosenWeapon.ToString() } });
            }, WeaponList.GetMoneySpriteFlight(choosenWeapon), price.ToString()).SetFirstButtonValueColor(Constants.PRICE_WINGS_COLOR).SetCloseButton(true, 
            delegate()
            {
                ResumeGame();
                Dordevel.TopPanel.Hide();
            }).SetCanBackgroundClose(true));

        }
        else
        {
            PauseGame();
            // The shop button does not resume the game; time stays paused until the shop callbacks
            // reopen this dialog or the player closes it.
            Dordevel.Popup.Show(Dordevel.PopupBuilder.Create().SetText(Localizator.s("refill_no_premium"))
                .SetFirstButton(Localizator.s("buy"), delegate ()
                {
                    ShopWindow.ShowPremium(OnShopClosed, OnBuySuccess);

                    Analytics.LogEvent("RefillGoShop", new Dictionary<string, object> { { "Id", Constants.currentScene }, { "Weapon", choosenWeapon.ToString() } });
                }, WeaponList.GetMoneySpriteFlight(choosenWeapon), "").SetFirstButtonValueColor(Constants.PRICE_WINGS_COLOR).SetCloseButton(true, 
                delegate()
                {
                    ResumeGame();
                    Dordevel.TopPanel.Hide();
                }).SetCanBackgroundClose(true));
        }
    }

    /** Окно с описанием миссии
     */
    public void ShowMissionInfo()
    {
        // Both the OK and close actions resume time, and closing by the background is also
        // allowed.
        PauseGame();
        Dordevel.Popup.Show(Dordevel.PopupBuilder.Create().SetTitle(MissionList.GetName(Constants.currentScene)).SetText(MissionList.GetDescr(Constants.currentScene)).SetFirstButton(Localizator.s("button_ok"), delegate ()
            {
                ResumeGame();
            }).SetCloseButton(true, delegate()
            {
                ResumeGame();
            }).SetCanBackgroundClose(true));
    }

    /** Остановить игру
     */
    public override void PauseGame()
    {
        // At timeScale 0, Time.time stops, so a running SmartAttack lock timer freezes, and
        // FixedUpdate stops being called.
        Time.timeScale = 0f;
    }

    /** Возобновить игру
     */
    public override void ResumeGame()
    {
        Time.timeScale = 1f;
    }

    /** Показать окно паузы
     */
	public void ShowPause()
    {
        Dordevel.SoundManager.Play("click");

		// Closing the pause window always resumes time, but time is stopped only when the world
		// manager's flag asks for pausing at popups.
		WindowPauseController.Show(delegate {
            ResumeGame();
            Dordevel.TopPanel.Hide();
        }
        );
        if (WorldManager.pauseGameAtPopups)
        {
            PauseGame();
        }
    }

    /** Потратить патрон
     * @param ofType тип патрона
     * @param cnt кол-во патронов
     */
    public override bool SpendAmmo(Constants.Weapons ofType, int cnt = 1)
    {
        // The count can go below zero, and a negative cnt adds rounds. For example, 1 round minus
        // 1 leaves 0 and returns false. The new value is saved to PlayerInfo and shown right away.
        ammoCount[(int)ofType] -= cnt;
        PlayerInfo.SetWeaponAmmo(ofType, ammoCount[(int)ofType]);
        UpdateAmmo();
        return (ammoCount[(int)ofType] > 0);
    }

    /** Получить массив кол-ва патронов с разбивкой по типам
     * @return массив кол-ва патронов с разбивкой по типам
     */
    public override int[] GetAmmo()
    {
        // Returns the array itself, so callers see live counts and any write they make changes the
        // HUD's ammo.
        return ammoCount;
    }

    /** Сменить камеру
     */
    public void ChangeCam()
    {
        // The bottom view selects FireBombs, remembering the previous weapon, but only if the
        // player started the level with bombs. Leaving the bottom view restores the remembered
        // weapon.
        WorldManager.instance.droneCamera.ToggleCam();
        if (WorldManager.instance.droneCamera.GetCurrentCam() == DroneCameraController.CamType.Bottom)
        {
            // The bomb is picked for the bottom camera only if the player started with some.
            if (initAmmoCount[(int)Constants.Weapons.FireBombs] > 0)
            {
                oldW = choosenWeapon;
                SetWeapon(Constants.Weapons.FireBombs);
            }
        }
        else
        {
            // Restores only once and then clears oldW, so toggling between non-bottom cameras
            // keeps the player's choice.
            if (oldW != Constants.Weapons.None)
            {
                SetWeapon(oldW);
                oldW = Constants.Weapons.None;
            }
        }
        // The train cabin view is shown only while the front camera is active.
        if (cabine != null)
            cabine.gameObject.SetActive(WorldManager.instance.droneCamera.GetCurrentCam() == DroneCameraController.CamType.Front);
        // Needed because SetWeapon refreshes only the ammo display, not the weapon icon or
        // crosshair sprite.
        UpdateUI();
    }

    /** Включить UI
     * @param isEnabled true - включен
     */
    public override void SetControlEnabled(bool isEnabled)
    {
        // Uses the fire triggers created in SetDrone, so it must not run before SetDrone.
        if (!isEnabled)
        {
            triggerMachineGun.enabled = false;
            triggerOtherWeapon.enabled = false;
            joystick.enabled = false;
            joystick.gameObject.SetActive(false);
            toggleCam.SetActive(false);
            shootings.SetActive(false);
            healthAll.SetActive(false);
            missionInfo.SetActive(false);
        }
        else
        {
            triggerMachineGun.enabled = true;
            triggerOtherWeapon.enabled = true;
            joystick.enabled = true;
            joystick.gameObject.SetActive(true);
            toggleCam.SetActive(true);
            shootings.SetActive(true);
            healthAll.SetActive(true);
            missionInfo.SetActive(true);
        }
    }

    /** Получить джойстик
     * @return текущий джойстик
     */
    public override CnControls.SimpleJoystick GetJoystick()
    {
        return joystick;
    }

    /** Получить акселерометр
     * @return текущий акселерометр
     */
    public override CnControls.AccelerometerControl GetAccel()
    {
        return accel;
    }

    /** Получить кнопку пулемета
     * @return кнопка пулемета
     */
    public override GameObject GetFire()
    {
        return fireButton;
    }

    /** Обновить патроны
     */
    private void UpdateAmmo()
    {
        // Always shows the count of the selected weapon.
        ammoCountText.text = ammoCount[choosenWeaponId].ToString();
        // The button is shown first and hidden again below only when the weapon is empty and no
        // refill can be offered.
        otherWeaponButton.SetActive(true);
        if (ammoCount[choosenWeaponId] > 0)
        {
            refillIcon.SetActive(false);
            shotAddIcon.gameObject.SetActive(true);
            if (weaponCursors[choosenWeaponId] != null)
            {
                shotAddIcon.gameObject.SetActive(true);
                shotAddIcon.sprite = weaponCursors[choosenWeaponId];
            }
            else
            {
                shotAddIcon.gameObject.SetActive(false);
            }
        }
        else
        {
            // An empty weapon gets the refill icon only if the level allows refills and the weapon
            // had ammo at start. Otherwise its button is hidden, and when every count sums to zero
            // or less the switch button goes too.
            if (canRefillAtLevel && initAmmoCount[choosenWeaponId] > 0)
            {
                refillIcon.SetActive(true);
                shotAddIcon.gameObject.SetActive(false);
            }
            else
            {
                otherWeaponButton.SetActive(false);
                if (ammoCount.Sum() <= 0)
                {
                    switchWeapon.SetActive(false);
                }
            }
        }

    }

    /**
	 * Обновить UI
	 */
	public override void UpdateUI()
    {
        if (drone == null)
            return;

        // Health as a 0..1 fill ratio; for example, 30 of 120 gives 0.25.
        health.fillAmount = drone.GetParam(DroneParam.Health)/ drone.GetParam(DroneParam.MaxHealth);
        switchWeaponIcon.sprite = weaponButtons[choosenWeaponId];
        // Weapons without their own cursor use entry 0 for the crosshair.
        if (weaponCursors[choosenWeaponId] != null)
        {
            crossImage.sprite = weaponCursors[choosenWeaponId];
        }
        else
        {
            crossImage.sprite = weaponCursors[0];
        }
        UpdateAmmo();
    }

    /** Установить выбранное оружие
     * @param w выбранное оружие
     */
    public override void SetWeapon(Constants.Weapons w)
    {
        // The weapon is set even if it has no ammo. Only the ammo display and inventory panel
        // refresh here; the icon and crosshair wait for UpdateUI.
        choosenWeaponId = (int) w;
        choosenWeapon = w;
        UpdateAmmo();
        FightInventoryPanel.Show(choosenWeaponId);
    }

    /** Переключить оружие
     * @param back true - в обратном порядке
     */
    public void SwitchWeaponReal(bool back = false)
    {
        // Steps forward or back with wraparound until it finds a weapon with ammo or returns to
        // the current one, so the loop always ends. With ammo [0,5,0,0] and current id 3 going
        // forward, it checks 0, then 1, and picks 1.
        int nextId = choosenWeaponId;

        int i = nextId;
        while (true)
        {
            if (!back)
                i++;
            else
                i--;
            if (i >= ammoCount.Length)
                i = 0;
            else if (i < 0)
                i = ammoCount.Length - 1;
            if (i == choosenWeaponId)
                break;
            if (ammoCount[i] > 0)
            {
                nextId = i;
                break;
            }
        }

        choosenWeaponId = nextId;
        FightInventoryPanel.Show(choosenWeaponId);

        // Stops any lock sound, since a lock-on that is running belongs to the weapon being left.
        Dordevel.SoundManager.Stop("locker");

        choosenWeapon = (Constants.Weapons)choosenWeaponId;
        UpdateUI();
    }

    /** Переключить оружие с проигрыванием звука
     * @param back true - в обратном порядке
     */
    public override void SwitchWeapon(bool back = false)
    {
        Dordevel.SoundManager.Play("switch");
        SwitchWeaponReal(back);
    }

    /** Примитивный апдейт
     */
    public void FixedUpdate()
    {
        // Rebuilds the same counter text as SetDrone each physics step and leaves the line
        // unchanged when no counter applies.
        if (MissionTargetsText != null)
        {
            string msg = string.Empty;
            if (WorldManager.instance.mission == Constants.Mission.WipeOut && WorldManager.instance.friends.Count == 0)
            {
                msg += Localizator.s("TARGETDESTROYED") + " : ";
                msg += WorldManager.instance.targets.Count(x => (x == null)) + "/" + WorldManager.instance.targets.Count;
            }
            else if (WorldManager.instance.mission == Constants.Mission.WipeOut && WorldManager.instance.friends.Count != 0)
            {
                msg += Localizator.s("allies_remain") + " : ";
                msg += WorldManager.instance.friends.Count(x => (x != null)) + "/" + WorldManager.instance.friends.Count;
            }
            if (msg != string.Empty)
            {
                MissionTargetsText.text = msg;
            }
        }
        // A count above 1 means at least one objective line exists after the header.
        if (ObjectivesText != null && ObjectivesText.Count > 1)
        {
            string msg = string.Empty;
            for (int i = 0; i < WorldManager.instance.objectives.Count; i++)
            {
                if (WorldManager.instance.objectivesCompletedCount[i] == WorldManager.instance.objectivesCount[i])
                    msg = MissionList.GetObjective(Constants.currentScene, i) + " " + Localizator.s("mission_completed");
                else
                    msg = MissionList.GetObjective(Constants.currentScene, i) + " " + WorldManager.instance.objectivesCompletedCount[i] + "/" + WorldManager.instance.objectivesCount[i];
                ObjectivesText[i+1].text = msg;
            }
        }
    }
    /** Апдейт
     */ 
    public void Update()
    {
        if (WorldManager.instance.GetDrone() != null)
        {
            // Shows speed as the drone velocity divided by 8 with one decimal, and distance
            // divided by 1000 with three decimals.
            distanceText.text = ((WorldManager.instance.GetDrone().GetVelocity() / 8f).ToString("0.0")) + " " + Localizator.s("km_h") + "\n" + ((WorldManager.instance.GetDrone().GetDistance() / 1000f).ToString("0.000")) + " " + Localizator.s("km");
            if (cabine != null)
            {
                cabine.SetSpeed((WorldManager.instance.GetDrone().GetVelocity() / 8f));
                cabine.SetDistance((WorldManager.instance.GetDrone().GetDistance()) * 3f);
            }

            // Outside the bottom view, the bomb crosshair is hidden. Other weapons project onto
            // the camera target's collider centre, or onto a point 100 units ahead of the drone
            // when there is no target.
            if (WorldManager.instance.droneCamera.GetCurrentCam() != DroneCameraController.CamType.Bottom)
            {
                if (choosenWeapon == Constants.Weapons.FireBombs)
                {
                    cross.gameObject.SetActive(false);
                }
                else
                {
                    Vector3 pos;
                    if (WorldManager.instance.droneCamera.isTarget())
                        pos = WorldManager.instance.droneCamera.isTarget().GetComponent<Collider>().bounds.center;
                    else
                        pos = WorldManager.instance.GetDrone().GetPosition() + WorldManager.instance.GetDrone().GetForward() * 100f;
                    cross.anchoredPosition = GetScreenPosition(pos);
                    cross.gameObject.SetActive(true);
                }
            }
            else
            {
                // In the bottom view only bombs show a crosshair, fixed at the screen centre.
                if (choosenWeapon == Constants.Weapons.FireBombs)
                {
                    cross.gameObject.SetActive(true);
                    cross.anchoredPosition = CENTER_SCREEN;
                }
                else
                {
                    cross.gameObject.SetActive(false);
                }
            }

            // Lock-on runs only for SmartAttack with ammo; any other weapon just hides the lock
            // cursor.
            if (choosenWeapon == Constants.Weapons.SmartAttack && ammoCount[choosenWeaponId] > 0)
            {
                if (unlockTime > 0f)
                {
                    // Fill rises from 0 to 1 over the 2-second lock. With 1.5 s left it is 1 -
                    // 1.5/2 = 0.25, and it is capped at 1 once the time has passed.
                    lockerCursor.fillAmount = Mathf.Min(1f, 1f - (unlockTime - Time.time) / 2f);
                }
                
                float bestDistance = float.MaxValue;
                GameObject choosen = null;
                
                // Picks the on-screen vehicle nearest the crosshair within maxLockDistance. The
                // already locked vehicle wins as soon as it is in range, and the loop stops there.
                foreach (VechicleController v in WorldManager.instance.GetVechicles())
                {
                    if (v == null)
                        continue;
                    var rpos = GetScreenPosition(v.transform.position);
                    // Bounds are the camera's pixel size divided by this transform's scale.
                    // Vehicles behind the camera come back as (-100, -100) and fail the x >= 0
                    // test.
                    if (rpos.x >= 0 && rpos.x < WorldManager.instance.droneCamera.GetCamera().pixelWidth / transform.localScale.x && rpos.y >= 0 && rpos.y < WorldManager.instance.droneCamera.GetCamera().pixelHeight / transform.localScale.y)
                    {
                        float dist = (rpos - cross.anchoredPosition).sqrMagnitude;
                        // The `locked` test lets the current target keep the lock even when a
                        // nearer vehicle was already seen.
                        if (dist < bestDistance || v.gameObject == locked)
                        {
                            if (dist < maxLockDistance2)
                            {
                                bestDistance = dist;
                                choosen = v.gameObject;
                                lockerCursorRT.anchoredPosition = cross.anchoredPosition;
                                if (choosen == locked)
                                    break;
                            }
                        }
                    }
                }

                if (choosen != null)
                {
                    // A new target restarts the lock: the sound is replayed, the 2-second timer
                    // starts and the fill is reset.
                    if (choosen != locked)
                    {
                        Dordevel.SoundManager.Stop("locker");
                        Dordevel.SoundManager.Play("locker");
                        locked = choosen;
                        unlockTime = Time.time + 2f;
                        lockerCursor.fillAmount = 0f;
                        lockerCursor.gameObject.SetActive(true);
                    }
                }
                else
                {
                    // With nothing in range the lock is dropped fully, so SmartAttack falls back
                    // to LavaBall until a new lock completes.
                    Dordevel.SoundManager.Stop("locker");
                    unlockTime = 0;
                    locked = null;
                    lockerCursor.gameObject.SetActive(false);
                }
            }
            else
            {
                lockerCursor.gameObject.SetActive(false);
            }
        }
        else
        {
            // Without a drone no crosshair is shown.
            cross.gameObject.SetActive(false);
        }
    }

    /** Получить позицию на экране объекта
     * @param position мировая позиция объекта
     * @return позиция на экране
     */
    public override Vector2 GetScreenPosition(Vector3 position)
    {
        // A negative z means the point is behind the camera, which is reported as (-100, -100),
        // off screen. Otherwise pixels are divided by the scale, so (800, 400) at scale 2 becomes
        // (400, 200).
        var pos = WorldManager.instance.droneCamera.GetCamera().WorldToScreenPoint(position);
        if (pos.z < 0)
        {
            return (-100f * Vector2.one);
        }
        float x = pos.x / transform.localScale.x;
        float y = pos.y / transform.localScale.y;
        return new Vector2(x, y);
    }

    /** Добавить метку на врага
     * @param target объект-врг
     * @param isEnemy true - враг
     * @param isCard true - справочная метка
     * @param autotarget true - в автоматическом режиме
     */
    public override void AddLabel(GameObject target, bool isEnemy = true, bool isCard = false, bool autotarget = false)
    {
        // Enemies get the auto-target or the normal enemy template. Allies get the friend template
        // unless they are card labels, and card allies get no label at all.
        GameObject go = null;
        if (isEnemy)
        {
            if (autotarget)
                go = Instantiate(autotargetLabelTpl);
            else
                go = Instantiate(enemyLabelTpl);
        }
        else
        {
            if (!isCard)
                go = Instantiate(friendLabelTpl);
        }
        if (go != null)
        {
            go.transform.SetParent(transform);
            EnemyLabel l = go.GetComponent<EnemyLabel>();
            l.target = target.transform;
            // The collider bounds are captured once, when the label is added.
            l.TrgetBounds = target.GetComponent<Collider>().bounds;
            go.SetActive(true);
        }
        // The radar receives every target, card labels included; cards stop here.
        radar.AddTarget(target.transform, isEnemy, isCard, autotarget);
        if (isCard)
            return;

        // Reuses an existing TargetLabel child, or else loads the "UI/TargetLabel" prefab from
        // Resources under the target. It is re-initialised on each call and shown only for allies.
        TargetLabel tlabel = target.GetComponentInChildren<TargetLabel>();
        if (tlabel == null)
        {
            GameObject gotarget = (GameObject)Instantiate(Resources.Load("UI/TargetLabel"));
            gotarget.transform.SetParent(target.transform);
            gotarget.transform.localPosition = Vector3.zero;
            gotarget.transform.localScale = Vector3.one;
            tlabel = gotarget.GetComponent<TargetLabel>();
        }
        tlabel.Init();
        tlabel.gameObject.SetActive(!isEnemy);
    }

    /** Показать окно про успешного завершения миссии
     */
    public override void ShowMissionComplete()
    {
        // Swaps the flight sound and music for the victory sound.
        Dordevel.SoundManager.Stop("drone");
        Dordevel.SoundManager.Stop("fight_music");
        Dordevel.SoundManager.Play("victory");

        // Disables the controls, returns to the main camera and blurs it behind the completion
        // popup.
        SetControlEnabled(false);
        WorldManager.instance.droneCamera.SetMainCam();
        WorldManager.instance.droneCamera.GetCamera().GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
        missionCompletePopup.SetActive(true);
        SetMessage(null);
    }

    /** Показать окно про провал завершения миссии
     */
    public override void ShowMissionFail()
    {
        Dordevel.SoundManager.Stop("drone");
        Dordevel.SoundManager.Stop("fight_music");
        Dordevel.SoundManager.Play("defeat");

        SetControlEnabled(false);
        WorldManager.instance.droneCamera.SetMainCam();
        WorldManager.instance.droneCamera.GetCamera().GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled = true;
        SetMessage(null);
        // Applies the user bonuses before the failure popup offers a restart or a return to the
        // hangar.
        WorldManager.instance.bonuses.SetUserBonuses();

        Dordevel.Popup.Show(Dordevel.PopupBuilder.Create().SetTitle(Localizator.s("mission_failed")).SetText(Localizator.s("lost_weapon")).SetFirstButton(Localizator.s("restore_restart"), delegate ()
        {
            RestoreRestart();
        }, null, null).SetSecondButton(Localizator.s("return_hangar"), delegate ()
        {
            // The hangar button shows an interstitial before leaving.
            Dordevel.DordevelLocator.getPlugin().ShowInterstitial();
            GoHangar();
        }).SetAdsIcon(true));
    }

    /** Вернуться в ангар
     */
    public void GoHangar()
    {
        WorldManager.instance.GoHangar();
    }

    /** Перезапустить миссию
     */
    public void RestoreRestart()
    {
        WorldManager.instance.RestoreRestart();
    }

    /** Пропустить обучение
     */
    public void SkipTutorial()
    {
        // Skipping the tutorial counts the mission as completed and then hides the tutorial.
        WorldManager.instance.MissionComplete(true);
        WorldManager.instance.tutorial.Hide();
    }

    /** Получить экран туториала
     * @return текущий экран туториала
     */
    public override TutorialHighlight GetTutorial()
    {
        return tutorial;
    }

    /** Установить сообщение на экраны
     * @param msg текст сообщения
     */
    public override void SetMessage(string msg)
    {
        // A null message hides the text field; any other string, even an empty one, shows it.
        if (msg != null)
        {
            this.msg.gameObject.SetActive(true);
            this.msg.text = msg;
        }
        else
        {
            this.msg.gameObject.SetActive(false);
        }
    }
}
