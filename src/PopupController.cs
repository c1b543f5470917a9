/*
 * Spawns popups under this object showing values such as gold, stats or keys gained, or a short
 * text. Value popups for one event are stacked by adding OffsetToNextPopup once for each earlier
 * popup, and each overload decides which values get a popup. Text popups are rate-limited: Update
 * adds frame time to a shared timer, and a text popup shows only once that timer reaches
 * informationPopupCD, which resets it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
    public GameObject popupPrefab;
    public Vector3 Offset;
    public Vector3 OffsetToNextPopup;

    /// <summary>
    /// Seconds since the last text popup; only text popups read or reset it.
    /// </summary>
    private float informationPopupTimer;
    public float informationPopupCD;

    public void Update()
    {
        informationPopupTimer += Time.deltaTime;
    }

    public void ShowPopup(Vector3 position, int value, Items item)
    {
        // Offset is added to every popup position, on top of any stacking offset.
        GameObject popupObject = Instantiate(popupPrefab, position + Offset, Quaternion.identity);
        popupObject.transform.SetParent(transform);
        // SetParent keeps world scale by default, so the scale is reset to one relative to the new
        // parent.
        popupObject.transform.localScale = Vector3.one;

        PopUpInformation popup = popupObject.GetComponent<PopUpInformation>();
        popup.SetPopUpInformations(value, item);
    }

    public void ShowPopup(Vector3 position, string text)
    {

        // Text popups within the cooldown are dropped, not queued: with a cooldown of 2, any
        // request less than 2 seconds after the last shown popup is ignored.
        if (informationPopupTimer < informationPopupCD) return;
        informationPopupTimer = 0;

        GameObject popupObject = Instantiate(popupPrefab, position + Offset, Quaternion.identity);
        popupObject.transform.SetParent(transform);
        popupObject.transform.localScale = Vector3.one;

        PopUpInformation popup = popupObject.GetComponent<PopUpInformation>();
        popup.SetPopUpInformations(text);
    }

    public void ShowPopups(Player player, Inventory inventory)
    {
        // Counts the popups already shown, so the third popup sits two OffsetToNextPopup steps
        // from the player.
        int powerUpCounter = 0;
        Vector3 position = player.transform.position;

        // Only positive bonuses get a popup, in the order attack, defense, experience, gold,
        // health.
        if (inventory.attack > 0)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), inventory.attack, Items.Attack);
            powerUpCounter++;
        }

        if (inventory.defense > 0)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), inventory.defense, Items.Defence);
            powerUpCounter++;
        }

        if (inventory.experience > 0)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), inventory.experience, Items.Experience);
            powerUpCounter++;
        }

        if (inventory.gold > 0)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), inventory.gold, Items.Gold);
            powerUpCounter++;
        }

        if (inventory.health > 0 || inventory.healthMultiplier > 0)
        {
            int healthAddition = 0;
            // With a multiplier, the popup shows the computed gain: health 100, bonus 20 and
            // multiplier 1.5 give round(120 × 1.5) − 100 = 80.
            if (inventory.healthMultiplier > 0)
                healthAddition = Mathf.RoundToInt((player.health + inventory.health) * inventory.healthMultiplier) - player.health;
            else
                healthAddition = inventory.health;

            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), healthAddition, Items.Health);
            powerUpCounter++;
        }
    }

    public void ShowPopups(Player player, Key.Type key, int value)
    {
        int powerUpCounter = 0;
        Vector3 position = player.transform.position;

        if (key == Key.Type.Blue)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.BlueKey);
            powerUpCounter++;
        }

        if (key == Key.Type.Green)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.GreenKey);
            powerUpCounter++;
        }

        if (key == Key.Type.Silver)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.SilverKey);
            powerUpCounter++;
        }

        // A gold key shows three popups with the same value: blue, then green, then silver.
        if (key == Key.Type.Gold)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.BlueKey);
            powerUpCounter++;
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.GreenKey);
            powerUpCounter++;
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.SilverKey);
            powerUpCounter++;
        }
    }

    /// <summary>
    /// Works like the player overload but uses the given position instead of the player's.
    /// </summary>
    public void ShowPopups(Vector3 position, Key.Type key, int value)
    {
        int powerUpCounter = 0;

        if (key == Key.Type.Blue)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.BlueKey);
            powerUpCounter++;
        }

        if (key == Key.Type.Green)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.GreenKey);
            powerUpCounter++;
        }

        if (key == Key.Type.Silver)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.SilverKey);
            powerUpCounter++;
        }

        if (key == Key.Type.Gold)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.BlueKey);
            powerUpCounter++;
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.GreenKey);
            powerUpCounter++;
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), value, Items.SilverKey);
            powerUpCounter++;
        }
    }

     /// <summary>
     /// Text popups pass through the cooldown, so this call can show nothing.
     /// </summary>
     public void ShowPopups(Player player, string text)
    {            
        Vector3 position = player.transform.position;
        ShowPopup(position, text);
    }

    /// <summary>
    /// Always shows four popups, even for zero values: gold, then the same key amount for blue,
    /// green and silver.
    /// </summary>
    public void ShowPopups(Vector3 position, int goldValue, int goldKeyAmmount)
    {
        int powerUpCounter = 0;

        ShowPopup(position + (OffsetToNextPopup * powerUpCounter), goldValue, Items.Gold);
        powerUpCounter++;
        ShowPopup(position + (OffsetToNextPopup * powerUpCounter), goldKeyAmmount, Items.BlueKey);
        powerUpCounter++;
        ShowPopup(position + (OffsetToNextPopup * powerUpCounter), goldKeyAmmount, Items.GreenKey);
        powerUpCounter++;
        ShowPopup(position + (OffsetToNextPopup * powerUpCounter), goldKeyAmmount, Items.SilverKey);
        powerUpCounter++;
    }
    
    /// <summary>
    /// Always shows six popups, in the order gold, attack, defense, then the key amount for blue,
    /// green and silver.
    /// </summary>
    public void ShowPopups(Vector3 position, int goldValue, int goldKeyAmmount, int defenseAmount, int attackAmount)
    {
        int powerUpCounter = 0;

        ShowPopup(position + (OffsetToNextPopup * powerUpCounter), goldValue, Items.Gold);
        powerUpCounter++;
        ShowPopup(position + (OffsetToNextPopup * powerUpCounter), attackAmount, Items.Attack);
        powerUpCounter++;
        ShowPopup(position + (OffsetToNextPopup * powerUpCounter), defenseAmount, Items.Defence);
        powerUpCounter++;
        ShowPopup(position + (OffsetToNextPopup * powerUpCounter), goldKeyAmmount, Items.BlueKey);
        powerUpCounter++;
        ShowPopup(position + (OffsetToNextPopup * powerUpCounter), goldKeyAmmount, Items.GreenKey);
        powerUpCounter++;
        ShowPopup(position + (OffsetToNextPopup * powerUpCounter), goldKeyAmmount, Items.SilverKey);
        powerUpCounter++;
    }

    /// <summary>
    /// Skips only zero values, so negative changes still get a popup; the order is gold,
    /// experience, attack, health.
    /// </summary>
    public void ShowBattleResoultPopups(Player player, int health, int gold, int experience, int attack)
    {
        int powerUpCounter = 0;
        Vector3 position = player.transform.position;
        if (gold != 0)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), gold, Items.Gold);
            powerUpCounter++;
        }

        if (experience != 0)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), experience, Items.Experience);
            powerUpCounter++;
        }

        if (attack != 0)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), attack, Items.Attack);
            powerUpCounter++;
        }

        if (health != 0)
        {
            ShowPopup(position + (OffsetToNextPopup * powerUpCounter), health, Items.Health);
            powerUpCounter++;
        }
    }

    /// <summary>
    /// Works like the value overload but parents the popup to the given transform, so the popup
    /// moves with that transform instead of this object.
    /// </summary>
    public void ShowPopup(Transform parenTransform, Vector3 position, int value, Items item)
    {
        GameObject popupObject = Instantiate(popupPrefab, position + Offset, Quaternion.identity);
        popupObject.transform.SetParent(parenTransform);
        popupObject.transform.localScale = Vector3.one;

        PopUpInformation popup = popupObject.GetComponent<PopUpInformation>();
        popup.SetPopUpInformations(value, item);
    }
}
