/*
 * Runs a jackpot spin. It fills a horizontal strip of slots with either the player or named
 * opponents, then scrolls it toward the slot nearest a center marker, moving slots that drift too
 * far to the other end. The slot that stops nearest the center decides a win or loss.
 * ButtonStartRunCase fills the slots, sets isRun and starts RunCase; Update does the wrapping and,
 * while dragging is set, the easing. RunCase clears dragging after a random 5.5–6 seconds and
 * calls ShowResultJackPot a second later, which writes into GameData and JackpotManager until
 * btConfirmJackpot resets the manager for the next round.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;
using System.Collections;
using DarkTonic.MasterAudio;

public class ScrollJackPot : MonoBehaviour
{
    public RectTransform panel;
    public Image[] bttn;
    public RectTransform center;
    /// <summary>
    /// Both arrays are replaced in Start with arrays sized to bttn; distRepositon keeps the signed
    /// center-minus-slot x offset and distance its absolute value.
    /// </summary>
    public float[] distance;
    public float[] distRepositon;
    private bool dragging = false;
    private float bttnDistance;
    /// <summary>
    /// Index into bttn of the slot closest to center, refreshed each frame while running;
    /// ShowResultJackPot uses the same index into slotsRun, so both lists must be in the same
    /// order.
    /// </summary>
    private int minButtonNum;
    private int bttnLength;
    private float limitX;
    /// <summary>
    /// Lerp rate for LerpToBttn; each round resets it to 15 and the tween in LerpToBttn pulls it
    /// toward zero.
    /// </summary>
    float speedRun = 15f;

    float PosCenterX, PosCenterY;

    bool isRun;
    int idAvata;

    [SerializeField]
    GameObject PopupChange;
    [SerializeField]
    GameObject PopupRun;
    [SerializeField]
    GameObject PopupResult;

    /// <summary>
    /// Opponent names indexed by avatar id; opponent draws in LoadimgPlayer only reach indices 1–6
    /// and 8–14.
    /// </summary>
    List<string> listName = new List<string>()
    {
        "KennyS", "Skadoodle", "S1mple", "Flusha", "KRiMZ", "Snax"
    ,"Happy","GuardiaN","Device","Olofm","F0rest","Dupreeh","Kjaerbye","Seized","FalleN"
    };

    [SerializeField]
    Button btConfirm;
    [SerializeField]
    Text txtResult;
    [SerializeField]
    Text txtCoinResult;

    [SerializeField]
    Image imgPanelResult;

    [SerializeField]
    GameObject titJackpoting;

    [SerializeField]
    Text txtWin_Lose;

    [SerializeField]
    GameObject txtTitRunning;
    [SerializeField]
    Text PercentRun;
    [SerializeField]
    Text TotalCoinRun;

    [SerializeField]
    GameObject ShaderRun;

    public List<GameObject> slotsRun = new List<GameObject>();

    private static ScrollJackPot _instance;

    /// <summary>
    /// Logs "Null" when no instance is registered yet, but still returns null.
    /// </summary>
    public static ScrollJackPot Instance { get { if (_instance == null) Debug.Log("Null"); return _instance; } }

    void Awake()
    {
        // The first instance is kept; any later one destroys its whole game object.
        if (_instance == null)
        {
            //If I am the first instance, make me the Singleton
            _instance = this;
        }
        else
        {
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        bttnLength = bttn.Length;

        distance = new float[bttnLength];
        distRepositon = new float[bttnLength];

        // Needs at least two slots and assumes even spacing, taken from the first pair.
        bttnDistance = Mathf.Abs(bttn[1].GetComponent<RectTransform>().position.x - bttn[0].GetComponent<RectTransform>().position.x);

        // Half the strip width plus a margin of 5: with 10 slots 100 apart, limitX is 505, so a
        // slot more than 505 from center is moved by the full width of 1000.
        limitX = (bttnDistance * bttnLength / 2) + 5;

        PosCenterX = panel.parent.GetComponent<RectTransform>().anchoredPosition.x;
        PosCenterY = panel.parent.GetComponent<RectTransform>().anchoredPosition.y;
    }

    // Update is run once per frame
    void Update()
    {
        if (isRun)
        {
            for (int i = 0; i < bttn.Length; i++)
            {
                // Positive means the slot sits left of the center marker.
                distRepositon[i] = center.GetComponent<RectTransform>().position.x - bttn[i].GetComponent<RectTransform>().position.x;
                distance[i] = Mathf.Abs(distRepositon[i]);

                // The slot has drifted too far left; shifting it right by the whole strip width
                // puts it past the right end, so the strip loops without gaps.
                if (distRepositon[i] > (limitX))
                {
                    float curX = bttn[i].GetComponent<RectTransform>().position.x;
                    float curY = bttn[i].GetComponent<RectTransform>().position.y;

                    Vector2 newAnchoredPos = new Vector2(curX + (bttnLength * bttnDistance), curY);

                    bttn[i].GetComponent<RectTransform>().position = newAnchoredPos;
                }

                // Mirror case: a slot too far right is moved left by the whole strip width.
                if (distRepositon[i] < -(limitX))
                {
                    float curX = bttn[i].GetComponent<RectTransform>().position.x;
                    float curY = bttn[i].GetComponent<RectTransform>().position.y;

                    Vector2 newAnchoredPos = new Vector2(curX - (bttnLength * bttnDistance), curY);

                    bttn[i].GetComponent<RectTransform>().position = newAnchoredPos;
                }
            }

            float minDistance = Mathf.Min(distance);

            // On ties the loop keeps the last matching index. Distances here were measured before
            // any wrap made this frame.
            for (int i = 0; i < bttn.Length; i++)
            {
                if (minDistance == distance[i])
                {
                    minButtonNum = i;
                }
            }

            // dragging is set by RunCase or StartDrag; without it the strip still wraps and tracks
            // the nearest slot but the panel does not ease.
            if (dragging)
            {
                // Negating the slot's local x gives the panel offset that would place that slot
                // over the panel origin.
                LerpToBttn(-bttn[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x);
            }
        }
    }

    public void LoadimgPlayer()
    {
        for (int i = 0; i < slotsRun.Count; i++)
        {
            // Each slot is the player's with a chance of about iPercent percent: with iPercent 30,
            // roughly 3 of 10 slots show "YOU". A roll of exactly 0 falls to the opponent branch.
            float PercentPlayer = UnityEngine.Random.Range(0f, 100f);
            if (0 < PercentPlayer && PercentPlayer < JackpotManager.Instance.iPercent)
            {
                idAvata = GameData.Instance.iavata;
                slotsRun[i].transform.Find("Name").GetComponent<Text>().text = "YOU";
                slotsRun[i].transform.Find("PanelName").GetComponent<Image>().color = new Color32(114, 255, 0, 255);
            }
            else
            {
                // The integer Range excludes its max, so a player whose avatar is above 7 faces
                // ids 1–6, and any other player faces ids 8–14.
                if(GameData.Instance.iavata>7)
                {
                    idAvata = UnityEngine.Random.Range(1, 7);
                }
                else if(GameData.Instance.iavata <= 7)
                {
                    idAvata = UnityEngine.Random.Range(8, 15);
                }

                slotsRun[i].transform.Find("Name").GetComponent<Text>().text = string.Empty + listName[idAvata];
                slotsRun[i].transform.Find("PanelName").GetComponent<Image>().color = new Color32(255, 0, 0, 255);
            }

            // idAvata from whichever branch ran picks the sprite, so the image matches the name
            // set above.
            slotsRun[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("1.CUT_FILE/8.POUP_FROFILE/FROFILE_AVATA/AVATA_" + idAvata);
        }
    }

    public void ButtonStartRunCase()
    {
        // Restores the lerp rate that the previous round's tween drove down.
        speedRun = 15f;
        MasterAudio.PlaySound("menu click");
        PopupChange.SetActive(false);
        PopupRun.SetActive(true);

        LoadimgPlayer();
        isRun = true;

        titJackpoting.SetActive(false);
        txtTitRunning.SetActive(true);

        PercentRun.text = "Change " + JackpotManager.Instance.iPercent+"%";
        TotalCoinRun.text=string.Empty+System.Math.Round(JackpotManager.Instance.TotalPrice,2)+"$";

        panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

        // The random length varies which slot ends nearest center from round to round.
        StartCoroutine(RunCase(UnityEngine.Random.Range(5.5f, 6f)));
    }

    IEnumerator RunCase(float time)
    {

        dragging = true;

        // While dragging is true, Update eases the panel toward the nearest slot every frame.
        yield return new WaitForSeconds(time);

        dragging = false;

        // For this second Update keeps wrapping and tracking the nearest slot without easing,
        // before the result is read.
        yield return new WaitForSeconds(1f);

        ShowResultJackPot();

        isRun = false;
    }

    void ShowResultJackPot()
    {
        MasterAudio.PlaySound("drop_blue");
        // The winner is decided by the label on the slot nearest center, not by a separate roll.
        string res = slotsRun[minButtonNum].transform.Find("Name").GetComponent<Text>().text;
        PopupResult.SetActive(true);
        PopupChange.SetActive(false);
        PopupRun.SetActive(false);
        titJackpoting.SetActive(false);
        txtTitRunning.SetActive(false);
        if (res=="YOU")
        {
            imgPanelResult.GetComponent<Image>().sprite = Resources.Load<Sprite>("1.CUT_FILE/11.JACKPOT/BT_JACKPOT_WIN");
            txtResult.text = "You Win";
            txtCoinResult.text=string.Empty+System.Math.Round(JackpotManager.Instance.TotalPrice,2)+"$";
            txtWin_Lose.text = "Win";
            btConfirm.GetComponent<Image>().sprite = Resources.Load<Sprite>("1.CUT_FILE/11.JACKPOT/BT_WIN_CONFIRM");
            // Only the difference between TotalPrice and SumPrice is added to the coin balance.
            GameData.Instance.iCoin+= (JackpotManager.Instance.TotalPrice - JackpotManager.Instance.SumPrice);
            JackpotManager.Instance.InsertWeaponJackpot();
            
        }
        else
        {
            imgPanelResult.GetComponent<Image>().sprite = Resources.Load<Sprite>("1.CUT_FILE/11.JACKPOT/BT_JACKPOT_LOSE");
            btConfirm.GetComponent<Image>().sprite = Resources.Load<Sprite>("1.CUT_FILE/11.JACKPOT/BT_LOSE");
            txtResult.text = "You Lose";
            txtCoinResult.text = string.Empty + System.Math.Round(JackpotManager.Instance.SumPrice, 2) + "$";
            txtWin_Lose.text = "Lose";
            // On a loss the SumPrice amount is counted as wasted and the weapons go through
            // DeleteWeaponJackPot.
            GameData.Instance.iCoinwasted += JackpotManager.Instance.SumPrice;
            JackpotManager.Instance.DeleteWeaponJackPot();
        }
        // RunCase also clears isRun after this returns.
        isRun = false;
    }

    public void btConfirmJackpot()
    {
        // Returns to the setup popup and clears the manager's round state so a new spin can start.
        PopupResult.SetActive(false);
        PopupChange.SetActive(true);
        JackpotManager.Instance.ResetJackPot();
        ShaderRun.SetActive(false);
    }

    void LerpToBttn(float position)
    {
        // Each call starts another one-second tween of speedRun toward zero, so the lerp factor
        // shrinks as the spin goes on.
        DOTween.To(() => speedRun, x => speedRun = x, 0.0f, 1f).SetEase(Ease.InBounce);
        // With speedRun 15 and a 0.016 s frame the factor is 0.24, closing about a quarter of the
        // remaining gap that frame.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * speedRun);
        Vector2 newAnchoredPos = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newAnchoredPos;
    }

    /// <summary>
    /// Sets the flag that lets Update ease the panel.
    /// </summary>
    public void StartDrag()
    {
        dragging = true;
    }

    /// <summary>
    /// Clears the flag, so Update stops easing while wrapping continues.
    /// </summary>
    public void EndDrag()
    {
        dragging = false;
    }
}
