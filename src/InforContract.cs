using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Click component of the contract's pool slots: moves the slot's item into the contract.
/// </summary>
public class InforContract : MonoBehaviour
{
    int IdWeapon;

    public void Click()
    {
        MasterAudio.PlaySound("menu click");

        // A contract holds ten items. Further clicks only play the sound, and the slot stays.
        if (ContractManager.Instance.dataContractSelected.Count < 10)
        {
            IdWeapon = int.Parse(transform.Find("TextId(Clone)").GetComponent<Text>().text);
            ContractManager.Instance.AddListSelect(IdWeapon);
            Destroy(this.gameObject);
        }
    }
}
