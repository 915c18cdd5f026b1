/*
 * Drives the game's menu panels. Start shows only the start popup, and StartGame switches to the
 * case popup. Each tab method shows an interstitial ad, plays a click sound, toggles the inventory
 * and contract panels and tweens the underline to that tab's x position. The jackpot panel is
 * handled differently after its first visit: isJackpot then keeps it active, and tabs only move it
 * between x 720 and 0. The case buttons swap CaseOpen and CaseRun.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;
using System.Collections.Generic;
public class UiManager : MonoBehaviour
{
    public GameObject PopupStart;
    public GameObject PopupCase;
    public GameObject PopupInventory;
    public GameObject PopupContract;
    public GameObject PopupJackPot;
    public GameObject CaseOpen;
    public GameObject CaseRun;
    public GameObject MenuLineObj;
    RectTransform menuLine;
    Vector3 jackpotPos;
    /// <summary>
    /// Becomes true on the first TabJackPot call. After that, no tab deactivates PopupJackPot; they
    /// only shift its localPosition.
    /// </summary>
    bool isJackpot = false;
    void Start()
    {
        PopupStart.SetActive(true);
        PopupCase.SetActive(false);
        PopupInventory.SetActive(false);
        PopupContract.SetActive(false);
        PopupJackPot.SetActive(false);
        // Cached here, so the tab methods, which tween menuLine, need Start to have run first.
        menuLine = MenuLineObj.GetComponent<RectTransform>();
    }
    public void StartGame()
    {
        MasterAudio.PlaySound("menu click");
        PopupCase.SetActive(true);
        PopupStart.SetActive(false);
        PopupInventory.SetActive(false);
        PopupContract.SetActive(false);
        PopupJackPot.SetActive(false);
    }
    //case
    public void ExitPopupCase()
    {
        PopupCase.SetActive(false);
    }
    public void TabCase()
    {
        AdMediation.ShowInterstitial();
        MasterAudio.PlaySound("menu click");
        // The case tab hides the other panels but leaves PopupCase's active state as it is.
        PopupInventory.SetActive(false);
        PopupContract.SetActive(false);
        if (isJackpot == false)
        {
            PopupJackPot.SetActive(false);
        }
        else
        {
            PopupJackPot.transform.localPosition = new Vector2(720, 0);
        }
        // Underline x positions per tab are case -270, inventory -90, contract 90 and jackpot 270.
        // The y is kept, and the slide takes 0.2 seconds.
        menuLine.DOAnchorPos(new Vector2(-270, menuLine.anchoredPosition.y), 0.2f);
    }
    public void TabInventory()
    {
        AdMediation.ShowInterstitial();
        MasterAudio.PlaySound("menu click");
        PopupInventory.SetActive(true);
        PopupContract.SetActive(false);
        if (isJackpot == false)
        {
            PopupJackPot.SetActive(false);
        }
        else
        {
            PopupJackPot.transform.localPosition = new Vector2(720, 0);
        }
        menuLine.DOAnchorPos(new Vector2(-90, menuLine.anchoredPosition.y), 0.2f);
        // Runs after the inventory panel is activated, so the inventory refreshes on every visit
        // to this tab.
        InventoryManager.Instance.StartTabInventory();
    }
    public void TabContrack()
    {
        AdMediation.ShowInterstitial();
        MasterAudio.PlaySound("menu click");
        PopupInventory.SetActive(false);
        PopupContract.SetActive(true);
        if (isJackpot == false)
        {
            PopupJackPot.SetActive(false);
        }
        else
        {
            PopupJackPot.transform.localPosition = new Vector2(720, 0);
        }
        menuLine.DOAnchorPos(new Vector2(90, menuLine.anchoredPosition.y), 0.2f);
        // Any contract in progress is cancelled each time this tab is opened.
        ContractManager.Instance.CancelContract();
    }
    public void TabJackPot()
    {
        AdMediation.ShowInterstitial();
        MasterAudio.PlaySound("menu click");
        PopupInventory.SetActive(false);
        PopupContract.SetActive(false);
        if (isJackpot == false)
        {
            PopupJackPot.SetActive(true);
        }
        else
        {
            PopupJackPot.transform.localPosition = new Vector2(0, 0);
        }
        menuLine.DOAnchorPos(new Vector2(270, menuLine.anchoredPosition.y), 0.2f);
        // Set after the branch, so the first visit activates the panel and later visits move it
        // back to x 0.
        isJackpot = true;
    }
    public void Moregame()
    {
        MasterAudio.PlaySound("menu click");
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }
    public void Rate()
    {
        MasterAudio.PlaySound("menu click");
        Debug.Log("Rate click");
        // The store page is built from the running app's own identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);

    }

    /// <summary>
    /// Activates obj[index] and deactivates every other entry. For example, with 3 items and index
    /// 1, items 0 and 2 turn off. An index outside the list throws before anything changes.
    /// </summary>
    private void MenuLineManager(List<GameObject> obj ,int index)
    {
        obj[index].SetActive(true);
        for (int i = 0; i <= obj.Count - 1; i++)
        {
            if (i != index)
            {
                obj[i].SetActive(false);
            }
        }
    }
    //Open case
    public void MenuCaseButton()
    {
        MasterAudio.PlaySound("menu click");
        PopupCase.SetActive(true);
    }
    public void OpenCaseRunButton()
    {
        MasterAudio.PlaySound("menu click");
        CaseOpen.SetActive(false);
        CaseRun.SetActive(true);
    }
    public void ClickConfirm()
    {
        MasterAudio.PlaySound("menu click");
        CaseOpen.SetActive(true);
        CaseRun.SetActive(false);
        // Undoes OpenCaseRunButton's swap, stops the case animation and hides the case info popup.
        CasesManager.Instance.DoKillAnim();
        CasesManager.Instance.PopupInfoCase.SetActive(false);
    }
}
