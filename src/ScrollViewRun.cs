/*
 * Moves a horizontal panel of card images and picks the card nearest a center marker as the
 * result. While isRun is set, Update wraps cards that drift past limitX to the far end and finds
 * the nearest card; while dragging is also set, it eases the panel toward that card.
 * ButtonStartRunCase and Auto reset the panel, call CasesManager.RandomWeapon and start a timed
 * coroutine that ends the motion and shows the card at minButtonNum. Auto mode chains runs while
 * GameData.AutoTime is positive, and Update counts that time down. The time texts follow
 * AutoTimeListener, which Start subscribes and OnDestroy removes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using System;

public class ScrollViewRun : MonoBehaviour {
    private float time = 10f;

    public RectTransform panel;     //The panel to be manipulated .
    public Image[] bttn;            //Images in the List
    public RectTransform center;    //To Find Child Images
    public float[] distance;        //Child Images Distance from the center
    public float[] distRepositon;   //Child Image Distance from the center image for reposition

    private bool dragging = false; //Bool to check the drag
    private float bttnDistance;   //Distance between two child images

    private int minButtonNum;   //Button to be snapped to
    private int bttnLength; //To store the length of the images taken

    private float timeCurrent; 

    private float limitX;

    private float PosCenterX;
    private float PosCenterY;

    /// <summary>
    /// Multiplier on the per-frame lerp fraction: 15 for a manual run, 10 for an auto run;
    /// LerpToBttn tweens it toward 0 so the panel slows.
    /// </summary>
    private float speedRun = 15f;

    /// <summary>
    /// Set when a run starts and cleared by the coroutine after the result is shown; Update only
    /// moves cards while it is true.
    /// </summary>
    private bool isRun;
    /// <summary>
    /// While true, Update keeps the open button locked and counts down AutoTime, and each finished
    /// run chains another.
    /// </summary>
    private bool isAuto;

    public AnimationCurve RunCurve;

    [SerializeField]
    private GameObject CaseOpen;
    [SerializeField]
    private GameObject CaseRun;

    [SerializeField]
    Text txtTimeAuto;

    [SerializeField]
    Text txtTimeAutoInPopup;

    [SerializeField]
    GameObject PopupBuyTime;

    [SerializeField]
    GameObject btOpenCase;

    [SerializeField]
    Text NameAuto;

    /// <summary>
    /// Singleton Instance
    /// </summary>
    private static ScrollViewRun _instance;

    /// <summary>
    /// Looked up with FindObjectOfType on first use and cached; stays null if no instance is in the
    /// scene.
    /// </summary>
    public static ScrollViewRun Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<ScrollViewRun>();
            }

            return _instance;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Needs at least two images in bttn, and assumes even spacing, since the gap is measured
        // only between the first two.
        bttnLength = bttn.Length;
        distance = new float[bttnLength];
        distRepositon = new float[bttnLength];

        //For Getting the distance betweenTwo childern
        bttnDistance = System.Math.Abs(bttn[1].GetComponent<RectTransform>().position.x - bttn[0].GetComponent<RectTransform>().position.x);
        time = timeCurrent;
        // Half the strip width plus a margin. Ten cards 200 apart give 200 * 10 / 2 + 5 = 1005.
        limitX = bttnDistance * bttnLength / 2 + 5;

        PosCenterX = panel.parent.GetComponent<RectTransform>().anchoredPosition.x;
        PosCenterY = panel.parent.GetComponent<RectTransform>().anchoredPosition.y;

        // Calling once after subscribing fills the texts at once instead of waiting for the next
        // change.
        GameData.Instance.AutoTimeListener += UpdateAutoTime;
        UpdateAutoTime(GameData.Instance.AutoTime);
    }

    void OnDestroy()
    {
        GameData.Instance.AutoTimeListener -= UpdateAutoTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (isRun)
        {
            //to dynamically change the position of the childern
            for (int i = 0; i < bttn.Length; i++)
            {
                // Positive means the card lies left of the center marker, negative means right.
                distRepositon[i] = center.GetComponent<RectTransform>().position.x - bttn[i].GetComponent<RectTransform>().position.x;
                distance[i] = System.Math.Abs(distRepositon[i]);

                //reposition the childern
                if (distRepositon[i] > limitX)
                {
                    float curX = bttn[i].GetComponent<RectTransform>().position.x;
                    float curY = bttn[i].GetComponent<RectTransform>().position.y;

                    Vector2 newAnchoredPos = new Vector2(curX + (bttnLength * bttnDistance) + 20, curY);
                    bttn[i].GetComponent<RectTransform>().position = newAnchoredPos;

                }

                if (distRepositon[i] < -limitX)
                {
                    float curX = bttn[i].GetComponent<RectTransform>().position.x;
                    float curY = bttn[i].GetComponent<RectTransform>().position.y;

                    Vector2 newAnchoredPos = new Vector2(curX - (bttnLength * bttnDistance) - 20, curY);

                    bttn[i].GetComponent<RectTransform>().position = newAnchoredPos;

                }
            }

            // On ties the loop below keeps the last matching index.
            float minDistance = Mathf.Min(distance);

            for (int a = 0; a < bttn.Length; a++)
            {
                if (minDistance == distance[a])
                {

                    minButtonNum = a;
                }
            }

            if (dragging == true)
            {
                // Target is the negated anchored x of the nearest card, which brings that card to
                // the panel's origin.
                LerpToBttn(-bttn[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x);
                
            }
        }

        // Re-applied every frame, so the locked button and "Stop" label hold for as long as auto
        // mode is on.
        if (isAuto)
        {
            btOpenCase.GetComponent<Image>().color = new Color(1, 1, 1, 0.9f);
            btOpenCase.GetComponent<Button>().interactable = false;
            NameAuto.text = "Stop";
            Debug.Log("isAuto");
            CountDownTime();
        }

    }

    #region Button_Start_Choose
    /// <summary>
    /// Manual run. StopAllCoroutines comes first so an earlier run cannot show a result or clear
    /// isRun partway through this one.
    /// </summary>
    public void ButtonStartRunCase()
    {
        speedRun = 15f;
        MasterAudio.PlaySound("menu click");

        StopAllCoroutines();
        isRun = true;
        CasesManager.Instance.PopupInfoCase.SetActive(false);
        CasesManager.Instance.unlocking.SetActive(true);
        CasesManager.Instance.btConfirm.SetActive(false);
        CasesManager.Instance.RandomWeapon();
        panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        if(isAuto)
            StartCoroutine(RunCase(UnityEngine.Random.Range(5.5f, 6f)));
        else
            StartCoroutine(RunCase(UnityEngine.Random.Range(5.5f, 6f)));

    }

    #endregion

    #region Button_TapeAuto
    /// <summary>
    /// Toggles auto mode when time remains, otherwise opens the purchase popup. Turning it off only
    /// clears the flag, so a running chain ends after its current run.
    /// </summary>
    public void StartAutoRunButton()
    {

        MasterAudio.PlaySound("menu click");

        if (GameData.Instance.AutoTime.TotalSeconds > 0)
        {
            CasesManager.Instance.btConfirm.SetActive(false);
            if (!isAuto)
            {
                isAuto = true;
                startAuto();
            }
            else
            {
                isAuto = false;
                NameAuto.text = "Auto";
                btOpenCase.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                btOpenCase.GetComponent<Button>().interactable = true;
            }

        }
        else
        {
            PopupBuyTime.SetActive(true);
        }
    }

    /// <summary>
    /// Resumes the chain only if auto mode was already on.
    /// </summary>
    public void OnClickedStartGame()
    {
        if (isAuto)
        {
            startAuto();
        }
    }

    void startAuto()
    {
        NameAuto.text = "Stop";
        CaseOpen.SetActive(false);
        CaseRun.SetActive(true);

        // If a spin is already running, its coroutine checks isAuto when it ends and chains the
        // next spin. A chain whose spin has ended is stopped first, so only one chain runs.
        if (!isRun)
        {
            StopAllCoroutines();
            Auto();
        }

    }
    /// <summary>
    /// Does not stop coroutines itself: startAuto stops them first, and the coroutines call it just
    /// before yield break.
    /// </summary>
    void Auto()
    {
        speedRun = 10f;

        MasterAudio.PlaySound("menu click");
        
        isRun = true;
        CasesManager.Instance.PopupInfoCase.SetActive(false);
        CasesManager.Instance.unlocking.SetActive(true);
        CasesManager.Instance.btConfirm.SetActive(false);
        CasesManager.Instance.RandomWeapon();
        panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        StartCoroutine(RunCaseAuto(UnityEngine.Random.Range(5.5f, 6f)));
    }

    #endregion

    #region Coroutines_Run
    /// <summary>
    /// Timeline: ease for the given seconds, settle 0.1 s, show the result and enable confirm, then
    /// after 2 s chain an auto run if auto mode is on and time remains.
    /// </summary>
    IEnumerator RunCase(float time)
    {

        dragging = true;
        yield return new WaitForSeconds(time);
        dragging = false;
        yield return new WaitForSeconds(0.1f);
        // Update keeps recomputing minButtonNum during the 0.1 s pause because isRun is still
        // true, so this uses the settled position.
        CasesManager.Instance.ShowInfoWeapon(minButtonNum);
        CasesManager.Instance.btConfirm.SetActive(true);
        isRun = false;

        yield return new WaitForSeconds(2f);
        if (isAuto)
        {
            if (GameData.Instance.AutoTime.TotalSeconds > 0)
            {
                CasesManager.Instance.PopupInfoCase.SetActive(false);
                CaseOpen.SetActive(false);
                CaseRun.SetActive(true);
                CasesManager.Instance.DoKillAnim();
                Auto();
                yield break;
            }
        }

        if (!isAuto || GameData.Instance.AutoTime.TotalSeconds == 0)
        {
            CasesManager.Instance.btConfirm.SetActive(true);
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Unlike RunCase, confirm stays hidden and the result view closes after 2 s, with 2 more
    /// seconds before the next run, so one cycle lasts about 9.6 to 10.1 s.
    /// </summary>
    IEnumerator RunCaseAuto(float time)
    {
        dragging = true;
        yield return new WaitForSeconds(time);
        dragging = false;
        yield return new WaitForSeconds(0.1f);
        CasesManager.Instance.ShowInfoWeapon(minButtonNum);
        isRun = false;

        yield return new WaitForSeconds(2f);
        CasesManager.Instance.DoKillAnim();
		CasesManager.Instance.PopupInfoCase.SetActive(false);

		CaseOpen.SetActive(true);
        CaseRun.SetActive(false);

        yield return new WaitForSeconds(2f); if (isAuto)
        {
            if (GameData.Instance.AutoTime.TotalSeconds > 0)
            {
                CaseOpen.SetActive(false);
                CaseRun.SetActive(true);
                Auto();
                yield break;
            }
        }

        if (!isAuto || GameData.Instance.AutoTime.TotalSeconds == 0)
        {
            CasesManager.Instance.btConfirm.SetActive(true);
            StopAllCoroutines();
        }
    }
    #endregion

    #region Auto
    /// <summary>
    /// Days 1, hours 2, minutes 3, seconds 4 give "02:03:04" on the button and "1 Day 02:03:04" in
    /// the popup; 45 seconds gives "00:45" in both.
    /// </summary>
    void UpdateAutoTime(TimeSpan time)
    {
        string textTime = string.Empty;
        string temDay = string.Empty;

        if (time.TotalDays >= 1)
        {
            temDay = time.Days + " Day ";
        }
        // Uses the Hours component (0–23), so whole days show only in the popup text.
        if (time.TotalHours >= 1)
            textTime = time.Hours.ToString("00") + ":";

        textTime += time.Minutes.ToString("00") + ":" + time.Seconds.ToString("00");
        txtTimeAuto.text = textTime;
        txtTimeAutoInPopup.text = temDay + textTime;
    }

    /// <summary>
    /// Subtracts this frame's deltaTime while time remains; once it is exhausted, auto mode turns
    /// off, and a run in progress finishes without chaining.
    /// </summary>
    void CountDownTime()
    {
        if (GameData.Instance.AutoTime.TotalSeconds > 0)
            GameData.Instance.AddAutoTime(TimeSpan.FromSeconds(-Time.deltaTime));
        else
        {
            isAuto = false;
            NameAuto.text = "Auto";
            btOpenCase.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            btOpenCase.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Same reset as the toggle-off branch in StartAutoRunButton, with no sound and no time check.
    /// </summary>
    public void CanceAuto()
    {
        isAuto = false;
        NameAuto.text = "Auto";
        btOpenCase.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        btOpenCase.GetComponent<Button>().interactable = true;
    }

    public void AddTimeAuto()
    {
        MasterAudio.PlaySound("menu click");
        PopupBuyTime.SetActive(true);
    }

    public void ExitPopupBuyTime()
    {
        MasterAudio.PlaySound("menu click");
        PopupBuyTime.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Below Code is for the Drag Functionality 
    /// </summary>
    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }

    /// <summary>
    /// Called every frame while dragging, so each frame starts a new one-second tween of speedRun
    /// toward 0. Each run resets speedRun to 15 or 10.
    /// </summary>
    void LerpToBttn(float position)
    {
        DOTween.To(() => speedRun, x => speedRun = x, 0f, 1f).SetEase(Ease.InBounce);

        // At 60 fps with speedRun 15, the panel covers a quarter of the remaining gap this frame.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * speedRun);
        Vector2 newPos = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPos;

    }


}
