/*
 * Inventory paging buttons: each steps InventoryManager's page index, moves the panel one 680-unit
 * page vertically, then calls CheckPage.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
public class NextpageInventory : MonoBehaviour
{
    public GameObject btNext,btPreviour;
    public RectTransform panel;

    public void Previour()
    {
        MasterAudio.PlaySound("menu click");

        InventoryManager.Instance.iPage--;
        // Mathf.Lerp clamps t to 1, so at 60 fps deltaTime*1000 is about 16 and the panel jumps
        // the full 680 units at once.
        float newY = Mathf.Lerp(panel.anchoredPosition.y, panel.anchoredPosition.y-(680f), Time.deltaTime * 1000);
        Vector2 targetPos = new Vector2(panel.anchoredPosition.x, newY);
        panel.anchoredPosition = targetPos;
        InventoryManager.Instance.CheckPage();
    }
    public void Next()
    {
        MasterAudio.PlaySound("menu click");
        InventoryManager.Instance.iPage++;
        // Next raises the panel by 680 and Previour lowers it by 680.
        float newY = Mathf.Lerp(panel.anchoredPosition.y, panel.anchoredPosition.y + (680f), Time.deltaTime * 1000);
        Vector2 targetPos = new Vector2(panel.anchoredPosition.x, newY);
        panel.anchoredPosition = targetPos;
        InventoryManager.Instance.CheckPage();
    }
}
