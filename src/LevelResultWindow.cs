/*
 * Builds the end-of-level screen from result, content and levelData, which must be set before
 * Start reads them. Start hides every optional button and the Win and Lose art. It then turns on
 * the set for the outcome and swaps the return button, title and background sprites. AddClick
 * gives each button one listener. Next, return and retry are passed out as a status string through
 * OnBtnClickEvent, while help and share go straight to SDKManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelResultWindow : NormalWindow
{
    public static string PB_PATH = "UI/Level/Window/LevelResult/LevelResultWindow";
    const string PATH = "UI/Level/Window/LevelResult/";
    const string NAME = "LevelResultWindow";
    public bool result;
    public string content;
    public LevelData levelData;

    Button NextBtn;
    Button ReturnBtn;
    Button RetryBtn;
    Button HelpBtn;
    Button ShareBtn;

    GameObject Lose;
    GameObject Win;

    public delegate void OnBtnClickDelegate(string status);
    public event OnBtnClickDelegate OnBtnClickEvent;

    // Use this for initialization
    void Start()
    {
        base.Init();

        gameObject.transform.Find("ResultLb").GetComponent<Text>().text = content;

        Lose = gameObject.transform.Find("Lose").gameObject;
        Win = gameObject.transform.Find("Win").gameObject;
        Lose.SetActive(false);
        Win.SetActive(false);
        ReturnBtn = gameObject.transform.Find("BtnPanel/ReturnBtn").GetComponent<Button>();
        NextBtn = gameObject.transform.Find("BtnPanel/NextBtn").GetComponent<Button>();
        RetryBtn = gameObject.transform.Find("BtnPanel/RetryBtn").GetComponent<Button>();
        HelpBtn = gameObject.transform.Find("BtnPanel/HelpBtn").GetComponent<Button>();
        ShareBtn = gameObject.transform.Find("BtnPanel/ShareBtn").GetComponent<Button>();
        // All four are hidden first, so only the branch below decides which ones show. ReturnBtn
        // stays visible for both outcomes.
        NextBtn.gameObject.SetActive(false);
        RetryBtn.gameObject.SetActive(false);
        HelpBtn.gameObject.SetActive(false);
        ShareBtn.gameObject.SetActive(false);
        // A win offers next and share; a loss offers retry and help.
        if (result)
        {
            Win.SetActive(true);
            NextBtn.gameObject.SetActive(true);
            ShareBtn.gameObject.SetActive(true);

            ReturnBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>(PATH+ "cgxx1");
            gameObject.transform.Find("TitleImage").GetComponent<Image>().sprite = Resources.Load<Sprite>(PATH + "cg1");

            gameObject.transform.Find("Bg").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Common/GridBg/GridBg01");
        }
        else
        {
            Lose.SetActive(true);
            RetryBtn.gameObject.SetActive(true);
            HelpBtn.gameObject.SetActive(true);
            ReturnBtn.GetComponent<Image>().sprite = Resources.Load<Sprite>(PATH + "sbxx1");
            gameObject.transform.Find("TitleImage").GetComponent<Image>().sprite = Resources.Load<Sprite>(PATH + "sb1");

            gameObject.transform.Find("Bg").GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/Common/GridBg/GridBg02");
        }

        // Must run after the buttons are found. Listeners are added to hidden buttons as well.
        AddClick(NextBtn);
        AddClick(ReturnBtn);
        AddClick(RetryBtn);
        AddClick(HelpBtn);
        AddClick(ShareBtn);
    }

    /// <summary>
    /// Adds one listener per button and picks the action by comparing the captured button with the
    /// cached fields. A button that is not one of the five does nothing when clicked.
    /// </summary>
    void AddClick(Button button)
    {
        button.onClick.AddListener(delegate ()
        {
            if (button == NextBtn)
            {
                OnBtnClickEvent("next");
            }
            else if (button == ReturnBtn)
            {
                OnBtnClickEvent("return");
            }
            else if (button == RetryBtn)
            {
                OnBtnClickEvent("retry");
            }
            else if (button == HelpBtn)
            {
                // Help shares with the level data attached; the share button below uses the other
                // share type and passes no data.
                SDKManager.instance.Share(SDKManager.ShareType.type1, levelData);
            }
            else if (button == ShareBtn)
            {
                SDKManager.instance.Share(SDKManager.ShareType.type2, null);
            }

        });

    }

    /// <summary>
    /// Turns the Reward child on only for a positive value. Zero or less leaves it as it is and
    /// never hides it.
    /// </summary>
    public void ShowReward(int value)
    {
        if (value > 0)
        {
            gameObject.transform.Find("Reward").gameObject.SetActive(true);
        }
    }
}
