/*
 * Click handler for an inventory slot: it reads the weapon id from the slot's "TextId(Clone)"
 * child and opens the info popup in normal mode. In delete mode it toggles the border highlight
 * and reports the selection to DeleteInventory.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class InforWeapon : MonoBehaviour
{
    [SerializeField]
    private GameObject BoderPanel;
    private int IdWeapon;
    private bool isBtnSetActive = false;

    public void Click()
    {
        MasterAudio.PlaySound("menu click");
        // int.Parse throws if that child's text is not an integer.
        IdWeapon = int.Parse(transform.Find("TextId(Clone)").GetComponent<Text>().text);
        if (DeleteInventory.isDelete == false)
        {
            InventoryManager.Instance.ShowPopupinfo(IdWeapon, this.gameObject);
            InventoryManager.Instance.HideAll();
            }
        else
        {
            if (BoderPanel.activeSelf == false)
            {
                BoderPanel.SetActive(true);
                isBtnSetActive = true;
            }
            else
            {
                BoderPanel.SetActive(false);
                isBtnSetActive = false;
            }
            DeleteInventory.Instance.SelectDelete(IdWeapon, isBtnSetActive);
            DeleteInventory.Instance.CheckSelectAll();
        }
    }
}
