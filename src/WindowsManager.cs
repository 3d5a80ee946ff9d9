/*
 * Switches the UI between full windows and an ordered set of stages. Each IWindow is matched to an
 * enum value when the value's name appears, ignoring case, in the window's ToString text. Stepping
 * past the last stage spends fuel and starts a fight, or, when fuel is short, logs fuel_end and
 * shows EndFuelWindow. currentWindow and currentStage are static, so other code can read them
 * without an instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dordevel;

public class WindowsManager : BaseManager
{
    public IWindow[] windows;
    public IWindow[] stages;

    public static Constants.Window currentWindow = Constants.Window.Start;
    public static Constants.Stage currentStage;
    /// <summary>
    /// This is an index into stagesList, and -1 means that no stage is shown.
    /// </summary>
    int currentStageId = -1;

    Constants.Stage[] stagesList = new Constants.Stage[]
    {
        Constants.Stage.Hangar,
        Constants.Stage.Weapon,
        Constants.Stage.Mission,
    };

    /// <summary>
    /// Every stage and window gets Init before anything is shown. A different default window also
    /// jumps to stagesList at index (int)Constants.Stage.Weapon, which is the Weapon stage only if
    /// that enum value is 1.
    /// </summary>
    void Awake()
    {
		foreach (var w in stages)
            w.Init();

        foreach (var w in windows)
            w.Init();

        GoDefaultScreen();

        if (Constants.defaultWindow != Constants.Window.Start)
        {
            ShowWindow(Constants.defaultWindow);
            ShowStage((int)Constants.Stage.Weapon);
        }
    }

    public void GoDefaultScreen()
    {
        ShowStage(false, true);
        ShowWindow(Constants.Window.Start);
    }

    /// <summary>
    /// Without popup, every matching window is shown and every other one hidden. With popup, only
    /// the first match is shown and the rest keep their state. Because matching is by substring,
    /// one name can match several windows.
    /// </summary>
    public void ShowWindow(Constants.Window window, bool popup = false)
    {
        WindowsManager.currentWindow = window;

        for (int i = 0; i < windows.Length; i++)
        {
            if (popup == false)
            {
                if (windows[i].ToString().ToLower().Contains(window.ToString().ToLower()))
                    windows[i].Show();
                else
                    windows[i].Hide();
            }
            else {
                if (windows[i].ToString().ToLower().Contains(window.ToString().ToLower()))
                {
                    windows[i].Show();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// With reset, every stage is hidden and the index goes back to -1. Going forward from -1, the
    /// stages run Hangar, Weapon, Mission. One more forward step keeps Mission and takes the fuel
    /// path, and a backward step from Hangar returns to the default screen.
    /// </summary>
    public void ShowStage(bool nextStage = true, bool reset = false)
    {
        if (reset == false)
        {
            bool clicked = false;

            if (nextStage)
            {
                if (currentStageId < stagesList.Length - 1)
                {
                    currentStageId = currentStageId + 1;
                }
                else
                {
                    clicked = true;
                }

                WindowsManager.currentStage = stagesList[currentStageId];
            }
            else
            {
                if (currentStageId > 0)
                {
                    currentStageId = currentStageId - 1;

                    WindowsManager.currentStage = stagesList[currentStageId];
                }
                else
                {
                    GoDefaultScreen();
                    return;
                }
            }

            if (clicked)
            {
                // Fuel must cover fuelToStart; for example, 5 fuel with a cost of 3 leaves 2 and
                // starts the fight. After that the code still falls through and shows the Mission
                // stage again.
                if ((PlayerInfo.Get(PlayerInfo.Param.CurrentFuel) - Constants.fuelToStart) >= 0)
                {
                    PlayerInfo.Add(PlayerInfo.Param.CurrentFuel, -Constants.fuelToStart);
                    WindowsManager.currentWindow = Constants.Window.Game;

                    GoFight("LoadScene");
                }
                else
                {
                    var param = new System.Collections.Generic.Dictionary<string, object>();

                    for (int i = 0; i < MissionList.GetCount(); i++)
                        param.Add(Constants.missionScenes[i].ToString(), MissionList.GetState(i).ToString());

                    Analytics.LogEvent("fuel_end", param);

                    EndFuelWindow.Show();
                    // Returning here leaves the stages as they were while EndFuelWindow is shown.
                    return;
                }
            }
        }
        else
        {
            currentStageId = -1;
            for (int i = 0; i < stages.Length; i++)
                stages[i].Hide();
            return;
        }
        
        for (int i = 0; i < stages.Length; i++)
        {
            if (stages[i].ToString().ToLower().Contains(WindowsManager.currentStage.ToString().ToLower()))
                stages[i].Show();
            else
                stages[i].Hide();
        }
    }

    /// <summary>
    /// Sets the index directly, so stage must not be negative. A value at or past the list length
    /// takes the fuel path instead, leaves the index unchanged and skips the stage loop.
    /// </summary>
    public void ShowStage(int stage)
    {
        bool clicked = false;

        if (stage < stagesList.Length)
        {
            currentStageId = stage;
            WindowsManager.currentStage = stagesList[currentStageId];
        }
        else
            clicked = true;

        if (clicked)
        {
            if (PlayerInfo.Get(PlayerInfo.Param.CurrentFuel) >= Constants.fuelToStart)
            {
                PlayerInfo.Add(PlayerInfo.Param.CurrentFuel, -Constants.fuelToStart);
                WindowsManager.currentWindow = Constants.Window.Game;

                GoFight("LoadScene");
            }
            else
            {

                var param = new System.Collections.Generic.Dictionary<string, object>();

                for (int i = 0; i < MissionList.GetCount(); i++)
                    param.Add(Constants.missionScenes[i].ToString(), MissionList.GetState(i).ToString());

                Analytics.LogEvent("fuel_end", param);

                EndFuelWindow.Show();
            }
        }
        else
        for (int i = 0; i < stages.Length; i++)
        {
            if (stages[i].ToString().ToLower().Contains(WindowsManager.currentStage.ToString().ToLower()))
                stages[i].Show();
            else
                stages[i].Hide();
        }
    }

    public Constants.Window GetCurrentWindow()
    {
        return currentWindow;
    }

    public Constants.Stage GetCurrentStage()
    {
        return currentStage;
    }
}

/// <summary>
/// Base class for windows and stages: WindowsManager.Awake calls Init on each one, then Show and
/// Hide are called as the screen changes.
/// </summary>
public abstract class IWindow : MonoBehaviour
{
    public abstract void Init();
    public abstract void Show();
    public abstract void Hide();
    public abstract void OnClose();
}
