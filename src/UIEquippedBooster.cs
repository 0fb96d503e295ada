/*
 * Represents one equipped-booster slot whose booster kind and remaining charge (0 to 4) persist in
 * PlayerPrefs under keys suffixed with the slot id. Start reloads both values. The Status setter
 * hides the slot and clears the kind once the charge reaches zero; otherwise it shows the booster
 * sprite and a fill bar. Equipping spends one charge, and unequipping refunds coins for the
 * charges left.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEquippedBooster : MonoBehaviour
{
    public Image img, status;
    public int id;
    public const string BOOSTER_ID = "BOOSTER_ID";
    public const string BOOSTER_STATUS = "BOOSTER_STATUS";
    int _status;
    BoosterType _boostTyp = BoosterType.None;

    void Start()
    {
        // The kind must load before Status, because the Status setter empties the slot whenever
        // the kind is None.
        BoostTyp = (BoosterType)PlayerPrefs.GetInt(BOOSTER_ID + id, -1);
        Status = PlayerPrefs.GetInt(BOOSTER_STATUS + id, 0);
    }

    public BoosterType BoostTyp
    {
        get { return _boostTyp; }
        set
        {
            _boostTyp = value;
            PlayerPrefs.SetInt(BOOSTER_ID + id, BoostTypInt);
            PlayerPrefs.Save();
        }
    }

    public int BoostTypInt
    {
        get { return (int)_boostTyp; }
    }

    public bool Filled
    {
        get { return (BoostTyp != BoosterType.None); }
    }

    public int Status
    {
        get { return _status; }
        set
        {
            _status = Mathf.Clamp(value, 0, 4);
            if (_status <= 0 || BoostTyp == BoosterType.None)
            {
                status.gameObject.SetActive(false);
                img.gameObject.SetActive(false);
                BoostTyp = BoosterType.None;
            }
            else
            {
                status.gameObject.SetActive(true);
                // Each charge is a quarter of the bar, so status 3 fills 0.75.
                status.fillAmount = _status / 4f;
                img.gameObject.SetActive(true);
                img.sprite = UIManager.Instance.boosterManager.boosterData[BoostTypInt].boosterSp;
                PlayerPrefs.SetInt(BOOSTER_STATUS + id, _status);
                PlayerPrefs.Save();
            }
        }
    }

    public void SetBoosterStatus(BoosterType bT)
    {
        BoostTyp = bT;
        Status = 4;
    }

    int GetRemainingCoins()
    {
        // Refunds a quarter of the price per remaining charge with integer division; a price of
        // 100 at status 3 gives 25 * 3 = 75.
        return (UIManager.Instance.boosterManager.boosterData[BoostTypInt].boosterPrice / 4) * Status;
    }

    public void UnEquipBooster()
    {
        if (Filled)
        {
            UIManager.Instance.boosterManager.coinAnim.StartAnim(transform.localPosition, UIManager.Instance.boosterManager.coinAnim.GetPosStart(0), null);
            GameManager.Instance.Coins += GetRemainingCoins();
            Status = 0;
        }
    }

    internal void EquipBooster()
    {
        // Reports the kind and whether the slot was filled before a charge is spent; spending from
        // status 1 empties the slot.
        GameManager.SetBoostData(BoostTyp, Filled);
        Status--;
    }
}
