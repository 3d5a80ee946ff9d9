using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon slots, indexed by Constants.Weapons; the chosen one is lit.
/// </summary>
public class FightInventoryPanel : MonoBehaviour
{
    public Image[] slots;

    public void Show(int id)
    {
        for (int i = 0; i < slots.Length; i++)
            if (slots[i] != null)
                slots[i].color = i == id ? Color.white : Constants.DISABLED_COLOR;
    }
}
