/// <summary>
/// Seeds the CaseWeapon links: each case's own weapon rows, then, for a weapon case, the rare
/// special item row whose knife it draws, linked last. The knives case holds one row of each knife.
/// </summary>
public class CreateCaseWeapon
{
    private static CreateCaseWeapon _instance;

    public static CreateCaseWeapon Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new CreateCaseWeapon();
            }
            return _instance;
        }
    }

    public void CreateCaseWeaponStattrack()
    {
        foreach (Cases c in DatabaseManager.Instance.GetAllCases())
        {
            for (int slot = 0; slot < CreateWeaponScript.Instance.SlotCount(c); slot++)
            {
                DatabaseManager.Instance.InsertWeaponToCase(c.Id, c.Id * 10 + slot);
            }
            if (c.Id == 32)
            {
                foreach (int knifeId in CreateWeaponScript.Instance.KnifeStarts)
                {
                    DatabaseManager.Instance.InsertWeaponToCase(c.Id, knifeId);
                }
            }
            else if (!c.IsSpecial && !CreateWeaponScript.Instance.IsSouvenir(c))
            {
                DatabaseManager.Instance.InsertWeaponToCase(c.Id, RareItemRow(c.Id));
            }
        }
    }

    /// <summary>
    /// 1000 draws any knife; 1001-1005 draw Bowie, Butterfly, Falchion, Shadow Daggers and Huntsman.
    /// </summary>
    private int RareItemRow(int caseId)
    {
        switch (caseId)
        {
            case 17:
                return 1001;
            case 14:
                return 1002;
            case 10:
                return 1003;
            case 19:
                return 1004;
            case 11:
            case 12:
                return 1005;
            default:
                return 1000;
        }
    }
}
