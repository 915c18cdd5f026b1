/// <summary>
/// Seeds the Cases table: every case id that CasesManager's case methods open, with the case's
/// name. The special cases are unlocked by rank in PlayerProfile.UpdateRank, so ActiveLevel is
/// that rank.
/// </summary>
public class CreateCaseStattrack
{
    /// <summary>
    /// Shared by every Instance read; it is built on the first read and kept after that.
    /// </summary>
    private static CreateCaseStattrack _instance;

    public static CreateCaseStattrack Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new CreateCaseStattrack();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Each call inserts one case row. The third argument is the rank, 0 for the ordinary cases,
    /// and the fourth marks a special case, which CreateCaseWeapon gives no rare item row. These
    /// rows must exist before CreateWeaponScript and CreateCaseWeapon run, since both walk
    /// GetAllCases.
    /// </summary>
    public void CreateCase()
    {
        // Weapon ids come from the case id as id * 10 + slot. So the highest case id, 40, with
        // five slots gives 400-404, still below the knife ids that start at 500.
        DatabaseManager.Instance.InsertCase(1, "Chroma 2 Case", 0, false);
        DatabaseManager.Instance.InsertCase(2, "Chroma 3 Case", 0, false);
        DatabaseManager.Instance.InsertCase(3, "Chroma Case", 0, false);
        DatabaseManager.Instance.InsertCase(4, "CSGO Weapon Case", 0, false);
        DatabaseManager.Instance.InsertCase(5, "CSGO Weapon Case 2", 0, false);
        DatabaseManager.Instance.InsertCase(6, "CSGO Weapon Case 3", 0, false);
        DatabaseManager.Instance.InsertCase(7, "eSports 2013 Case", 0, false);
        DatabaseManager.Instance.InsertCase(8, "eSports 2013 Winter Case", 0, false);
        DatabaseManager.Instance.InsertCase(9, "eSports 2014 Summer Case", 0, false);
        DatabaseManager.Instance.InsertCase(10, "Falchion Case", 0, false);
        DatabaseManager.Instance.InsertCase(11, "Huntsman Weapon Case", 0, false);
        // Ids 11 and 12 carry the same name, and CreateCaseWeapon links rare row 1005 to both.
        DatabaseManager.Instance.InsertCase(12, "Huntsman Weapon Case", 0, false);
        DatabaseManager.Instance.InsertCase(13, "Operation Bravo Case", 0, false);
        DatabaseManager.Instance.InsertCase(14, "Operation Breakout Weapon Case", 0, false);
        DatabaseManager.Instance.InsertCase(15, "Operation Phoenix Weapon Case", 0, false);
        DatabaseManager.Instance.InsertCase(16, "Operation Vanguard Weapon Case", 0, false);
        DatabaseManager.Instance.InsertCase(17, "Operation Wildfire Case", 0, false);
        DatabaseManager.Instance.InsertCase(18, "Revolver Case", 0, false);
        DatabaseManager.Instance.InsertCase(19, "Shadow Case", 0, false);
        DatabaseManager.Instance.InsertCase(20, "Winter Offensive Weapon Case", 0, false);
        // A name that contains Souvenir makes CreateWeaponScript give the case six slots of
        // rarities 1-6 and no rare item row.
        DatabaseManager.Instance.InsertCase(21, "Cache Souvenir Package", 0, false);
        DatabaseManager.Instance.InsertCase(22, "Cobblestone Souvenir Package", 0, false);
        // No case takes id 23, so no weapon rows 230-239 are made.
        DatabaseManager.Instance.InsertCase(24, "Inferno Souvenir Package", 0, false);
        DatabaseManager.Instance.InsertCase(25, "Mirage Souvenir Package", 0, false);
        DatabaseManager.Instance.InsertCase(26, "Nuke Souvenir Package", 0, false);
        DatabaseManager.Instance.InsertCase(27, "Overpass Souvenir Package", 0, false);
        DatabaseManager.Instance.InsertCase(28, "SMG special case", 10, true);
        DatabaseManager.Instance.InsertCase(29, "M4A1-S special case", 6, true);
        DatabaseManager.Instance.InsertCase(30, "sniper rifles special case", 9, true);
        DatabaseManager.Instance.InsertCase(31, "Dust II Souvenir Package", 0, false);
        // Id 32 gets no weapon slots. CreateCaseWeapon links the first row of each knife block to
        // it instead.
        DatabaseManager.Instance.InsertCase(32, "knives special case", 17, true);
        DatabaseManager.Instance.InsertCase(33, "Gamma 2 case", 0, false);
        DatabaseManager.Instance.InsertCase(34, "Gamma Case", 0, false);
        DatabaseManager.Instance.InsertCase(35, "AK-47 special case", 12, true);
        DatabaseManager.Instance.InsertCase(40, "Pistol special case", 3, true);
    }
}
