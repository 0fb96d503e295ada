using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary> main manager for info and equipping the bosters. </summary>
public class BoosterManager : MonoBehaviour
{
    // generic booster sprite
    public Sprite transSprite;
    // description text of the info dialog.
    public Text descText;
    // booster data such as text, sprite.
    public BoosterData[] boosterData;
    // dialog to equip or info dialog window.
    public GameObject infoDialog;

    #region Private_Variables

    // Gets List of equipped boosters
    private UIEquippedBooster[] equippedBoosters;
    // booster items in children, gathered in Start for execution order
    private UIBoosterItem[] boosters;
    // merely animation
    public CoinAnim coinAnim;

    #endregion
    private void Start()
    {
        //disable dialog
        infoDialog.SetActive(false);
        // gets booster items in children, including inactive ones.
        boosters = GetComponentsInChildren<UIBoosterItem>(true);
        // gets booster equip items in children, including inactive ones.
        equippedBoosters = GetComponentsInChildren<UIEquippedBooster>(true);
        // loop through all boosters and assign data from array
        for (int i = 0; i < boosters.Length; i++)
        {
            // Child items and boosterData are matched by index, so boosterData needs at least as
            // many entries as there are UIBoosterItem children.
            boosters[i].AssignValues(boosterData[i].boosterSp, boosterData[i].boosterPrice, boosterData[i].boosterTitle, boosterData[i].boosterDesc);
        }
    }
    // reset coinAnim for a clean up
    private void OnEnable()
    {
        // This runs on every enable, and the first time it runs before Start.
        coinAnim.ResetCoins();
    }

    //on clicking boost
    public void OnClickEquip(int id)
    {
        // boosttype sorted by id data
        BoosterType type = (BoosterType)id;

        // equipped boosters alreay has this
        for (int i = 0; i < equippedBoosters.Length; i++)
        {
            // The duplicate check comes first, so an equipped type reports "already equipped" even
            // when all slots are full.
            if (equippedBoosters[i].BoostTyp == type)
            {
                ShowDialog(0);
                return;
            }
        }

        // Only filled slots are counted, and the cap of 3 holds whatever the slot count. The price
        // lookup below uses id as a boosterData index, so that array must be ordered by
        // BoosterType value.
        int num = 0;
        for (int i = 0; i < equippedBoosters.Length; i++)
        {
            if (equippedBoosters[i].Filled) num++;
        }

        // if we can equip more
        if (num < 3)
        {
            // enough coins to buy this
            if (GameManager.Instance.Coins >= boosterData[id].boosterPrice)
            {
                // setting values for all equip booster 
                foreach (var e in equippedBoosters)
                {
                    // free space available to equip new booster
                    if (!e.Filled)
                    {
                        // animation from store to bar position of equipped boosters
                        coinAnim.StartAnim(coinAnim.GetPosStart(0), e.transform.localPosition);
                        // finally setting the status
                        e.SetBoosterStatus(type);
                        //deduct coins
                        GameManager.Instance.Coins -= boosterData[id].boosterPrice;
                        // Stopping at the first free slot means one click fills one slot and
                        // deducts the price once.
                        break;
                    }
                }
            }

            else
            {
                // not enough coins
                ShowDialog(1);
            }
        }
        else
        {
            //can't equip more
            ShowDialog(2);
        }
    }
    private void ShowDialog(int id)
    {
        // several conditions
        switch (id)
        {
            // Id 0 and any unknown id fall here and show the already-equipped text.
            default:
                descText.text = "The Selected Booster is Already Equipped";
                break;
            case 1:
                descText.text = "You don't have enough coins to equip this booster";
                break;
            case 2:
                descText.text = "Can't equip more than 3 boosters per game";
                break;
        }
        // The text is set before the dialog is shown, so it never opens with a stale message.
        infoDialog.SetActive(true);
    }

    /// <summary> reseting booster stats and set their boolean to false </summary>
    internal void SetBoosterData()
    {
        for (int i = 0; i < boosterData.Length; i++)
        {
            // Every listed type is cleared first, so types not held in a slot stay off.
            GameManager.SetBoostData(boosterData[i].boostType, false);
        }
        foreach (var e in equippedBoosters)
        {
            // Each slot then applies its own booster.
            e.EquipBooster();

        }
    }
}
/// <summary>
/// Serializable lets the boosterData array be edited in the Inspector.
/// </summary>
[Serializable]
public class BoosterData
{
    public BoosterType boostType;
    public Sprite boosterSp;
    public int boosterPrice;
    public string boosterDesc;
    public string boosterTitle;
}
