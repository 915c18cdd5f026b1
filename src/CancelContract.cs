/*
 * On click, reads this entry's weapon id from its child text, destroys the entry, then cancels
 * that id through ContractManager.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class CancelContract : MonoBehaviour
{
    int IdWeapon;

    public void Click()
    {
        MasterAudio.PlaySound("menu click");
        IdWeapon = int.Parse(transform.Find("TextId(Clone)").GetComponent<Text>().text);
        Destroy(gameObject);
        ContractManager.Instance.CancelSelect(IdWeapon);
    }

}
