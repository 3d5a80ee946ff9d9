/*
 * Awake counts each objective's objects. Start records the ammo held at the start, labels targets
 * and friends on the HUD, starts any tutorial script and mission areas, then sets ready. During
 * the fight, ObjectDied counts objectives, earnings and the win or loss, and DroneHit and
 * DroneCrashed lead to MissionFail. MissionComplete and MissionFail share two flags, so only the
 * first outcome takes effect. RestoreRestart uses the recorded ammo to replay the mission.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs one fight: the drone, the HUD, targets and allies, objectives, the earnings and the end of
/// the mission.
/// </summary>
public class WorldManager : MonoBehaviour
{
    /// <summary>
    /// Objects of one objective; it is done when all of them are destroyed.
    /// </summary>
    [System.Serializable]
    public class Objective
    {
        public List<GameObject> objects = new List<GameObject>();
    }

    /// <summary>
    /// What the fight has earned; credited to the player once.
    /// </summary>
    public class Bonuses
    {
        long money;
        bool credited;

        public void Add(long value)
        {
            money += value;
        }

        /// <summary>Earned and not credited yet.</summary>
        public long GetMoney()
        {
            // After SetUserBonuses the money is already saved in PlayerPrefs, so returning 0 keeps
            // PlayerInfo.Get from counting it twice.
            return credited ? 0 : money;
        }

        public void SetUserBonuses()
        {
            if (credited)
                return;
            // The flag makes any further call return early, so the earnings are added to Money
            // once.
            credited = true;
            PlayerInfo.Add(PlayerInfo.Param.Money, money);
        }
    }

    public static WorldManager instance;
    public static bool pauseGameAtPopups = true;

    public IFightUI fightUI;
    public IDrone drone;
    public GameObject droneObject;
    public DroneCameraController droneCamera;
    public TutorialHighlight tutorial;
    public ExplosionManager explosions;
    public Constants.Mission mission = Constants.Mission.WipeOut;
    public List<GameObject> targets = new List<GameObject>();
    public List<GameObject> friends = new List<GameObject>();
    public List<Objective> objectives = new List<Objective>();
    public int[] objectivesCount;
    public int[] objectivesCompletedCount;
    public bool isMissionComplete;
    public Bonuses bonuses = new Bonuses();

    /// <summary>
    /// True only at the end of Start, after labels, tutorial and mission areas are set; IsReady
    /// reads it.
    /// </summary>
    bool ready;
    bool isMissionFailed;
    /// <summary>
    /// Slot i holds the ammo of (Constants.Weapons)i as it was when the fight started.
    /// </summary>
    int[] startAmmo;

    public static bool IsReady()
    {
        return instance != null && instance.ready;
    }

    void Awake()
    {
        instance = this;
        // Totals are taken once in Awake, so objects added to an objective later are not in its
        // total.
        objectivesCount = objectives.Select(o => o.objects.Count).ToArray();
        objectivesCompletedCount = new int[objectives.Count];
    }

    void Start()
    {
        startAmmo = new int[System.Enum.GetNames(typeof(Constants.Weapons)).Length];
        for (int i = 0; i < startAmmo.Length; i++)
            startAmmo[i] = PlayerInfo.GetWeaponAmmo((Constants.Weapons)i);

        fightUI.SetDrone(drone);
        foreach (GameObject t in targets)
            fightUI.AddLabel(t, true);
        foreach (GameObject f in friends)
            fightUI.AddLabel(f, false);

        ITutorialContoller tutorialController = FindObjectOfType<ITutorialContoller>();
        if (tutorialController != null)
            tutorialController.Init();

        // Assigning replaces any earlier callback on the area; any object with an
        // IDestroyableEnemy that reports IsEnemy fails the mission on entering.
        foreach (MissionAreaCollider area in FindObjectsOfType<MissionAreaCollider>())
            area.callbackOnEnter = delegate (GameObject go)
            {
                IDestroyableEnemy enemy = go.GetComponent<IDestroyableEnemy>();
                if (enemy != null && enemy.IsEnemy())
                    MissionFail();
            };

        Dordevel.SoundManager.Play("fight_music", true);
        Dordevel.SoundManager.Play("drone", true);
        Dordevel.DordevelLocator.getPlugin().HideBanner();
        ready = true;
    }

    public IDrone GetDrone()
    {
        return drone;
    }

    public VechicleController[] GetVechicles()
    {
        return FindObjectsOfType<VechicleController>();
    }

    public BuildingController[] GetBuildings()
    {
        return FindObjectsOfType<BuildingController>();
    }

    public void MakeExplosion(ExplosionManager.Explosion type, Vector3 point, Vector3 scale)
    {
        explosions.Make(type, point, scale);
    }

    /// <summary>
    /// Takes damage from the drone's health; at zero the drone crashes.
    /// </summary>
    public void DroneHit(float damage)
    {
        // Only a DroneController has health; any other IDrone takes no damage here.
        DroneController d = drone as DroneController;
        if (d == null)
            return;
        // Clamped at zero: health 3 hit for 5 gives 0, and the drone crashes.
        d.health = Mathf.Max(0f, d.health - damage);
        Debug.Log("drone hit: health " + d.health.ToString("0") + "/" + d.maxHealth);
        fightUI.UpdateUI();
        if (d.health <= 0f)
            DroneCrashed(d.GetPosition());
    }

    /// <summary>
    /// A shot's puff beside the drone: close on a hit, wider on a miss.
    /// </summary>
    public void DroneCloudExplosion(bool hit)
    {
        if (drone == null)
            return;
        // Each axis is offset at random within ±r, so a hit puffs at most 2 units from the drone
        // per axis and a miss up to 8.
        float r = hit ? 2f : 8f;
        MakeExplosion(ExplosionManager.Explosion.Shot, drone.GetPosition() + new Vector3(Random.Range(-r, r), Random.Range(-r, r), Random.Range(-r, r)), Vector3.one);
    }

    public void DroneCrashed(Vector3 point)
    {
        // A crash after the mission has ended does nothing.
        if (isMissionComplete || isMissionFailed || drone == null)
            return;
        MakeExplosion(ExplosionManager.Explosion.Big, point, Vector3.one * 3f);
        Destroy(droneObject);
        MissionFail();
    }

    /// <summary>
    /// Called before the dying object is destroyed, so it counts as gone here.
    /// </summary>
    public void ObjectDied(IDestroyableEnemy enemy)
    {
        GameObject go = enemy.GetGameObject();
        if (enemy.IsEnemy())
            bonuses.Add(enemy.GetPrice());
        // An object listed in several objectives counts once in each.
        for (int i = 0; i < objectives.Count; i++)
            if (objectives[i].objects.Contains(go))
                objectivesCompletedCount[i]++;
        // The dying object is not destroyed yet, so it is accepted alongside nulls: with targets A
        // and B, B already gone and A dying, every entry passes and the mission is won. Targets
        // are checked first, so an object in both lists only completes.
        if (targets.Contains(go) && targets.All(x => x == null || x == go))
            MissionComplete(false);
        else if (friends.Contains(go) && friends.All(x => x == null || x == go))
            MissionFail();
    }

    void MissionFail()
    {
        // Whichever of fail or complete comes first wins; later calls return here.
        if (isMissionComplete || isMissionFailed)
            return;
        isMissionFailed = true;
        Analytics.LogEvent("mission_failed", new Dictionary<string, object> { { "Id", Constants.currentScene } });
        fightUI.ShowMissionFail();
    }

    /// <summary>
    /// Completes the mission and opens the next, credits the earnings and shows the victory.
    /// </summary>
    public void MissionComplete(bool skipped)
    {
        if (isMissionComplete || isMissionFailed)
            return;
        isMissionComplete = true;
        // Logged before MissionList.Complete, which moves Constants.currentScene to the next
        // mission when there is one, so the event carries the finished mission's index.
        Analytics.LogEvent("mission_complete", new Dictionary<string, object> { { "Id", Constants.currentScene }, { "Skipped", skipped } });
        MissionList.Complete(Constants.currentScene);
        bonuses.SetUserBonuses();
        fightUI.ShowMissionComplete();
    }

    public void GoHangar()
    {
        // Time.timeScale is static and stays as it was when a scene loads, so it is set back to 1
        // before leaving.
        Time.timeScale = 1f;
        Constants.defaultWindow = Constants.Window.Main;
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// After a watched video the fight's starting ammo is given back and the mission starts again.
    /// </summary>
    public void RestoreRestart()
    {
        // If the video is not watched the fail screen is shown again; if it is, the recorded ammo
        // replaces what was spent and the current mission's scene reloads.
        Dordevel.DordevelLocator.getPlugin().ShowRewardedVideoAd(delegate (bool watched)
        {
            if (!watched)
            {
                fightUI.ShowMissionFail();
                return;
            }
            // Uses the snapshot from Start, so rounds bought or spent during the failed attempt
            // are undone.
            for (int i = 0; i < startAmmo.Length; i++)
                PlayerInfo.SetWeaponAmmo((Constants.Weapons)i, startAmmo[i]);
            Time.timeScale = 1f;
            SceneManager.LoadScene(Constants.missionScenes[Constants.currentScene]);
        });
    }
}
