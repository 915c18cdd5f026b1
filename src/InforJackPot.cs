/*
 * Jackpot weapon entry buttons: each reads the weapon id from its child text, hands it to
 * JackpotManager to select or cancel, then destroys the entry.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
public class InforJackPot : MonoBehaviour
{
    int IdWeapon;
    public void Click()
    {
        MasterAudio.PlaySound("menu click");

        // Caps selection at ten; at ten or more the click only plays the sound.
        if (JackpotManager.Instance.dataJackPotSelected.Count<10)
        {
            IdWeapon = int.Parse(transform.Find("TextId(Clone)").GetComponent<Text>().text);
            JackpotManager.Instance.AddListSelect(IdWeapon);
            Destroy(this.gameObject);
        }
    }
    public void ClickCancle()
    {
        MasterAudio.PlaySound("menu click");

        IdWeapon = int.Parse(transform.Find("TextId(Clone)").GetComponent<Text>().text);
        Destroy(this.gameObject);
        JackpotManager.Instance.CancelSelect(IdWeapon);
    }
}
