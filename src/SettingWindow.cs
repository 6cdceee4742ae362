/*
 * Settings window whose buttons open the shop and guys windows, switch all audio on or off, and
 * close the window. Start reads the current music volume to set the toggle. Back and music clicks
 * are reported by name through onBtnClickEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingWindow : NormalWindow
{
    public static string PB_PATH = "UI/Level/Window/Setting/SettingWindow";
    const string PATH = "UI/Level/Window/Setting/";
    const string NAME = "SettingWindow";
    public Button MoneyBtn;
    public Button BackBtn;
    public Button MusicBtn;
    public Button GuysBtn;
    public Button TestBtn;

    public delegate void OnBtnClickDelegate(string btnName);
    public event OnBtnClickDelegate onBtnClickEvent;

    bool isOpen = true;

    void Start()
    {
        base.Init();

        // Only a volume of exactly 1 counts as on. Any other value, such as 0.5, shows as off, and
        // the first tap turns sound on at full volume.
        isOpen = SoundManager.instance.musicVolume == 1;
        UpdateMusicBtn(isOpen);

        MoneyBtn.onClick.AddListener(delegate ()
        {
            Open<ShopWindow>(ShopWindow.PB_PATH);
        });

        BackBtn.onClick.AddListener(delegate ()
        {
            // The event is raised first, then the window disposes of itself.
            onBtnClickEvent("BackBtn");
            Dispose();
        });

        MusicBtn.onClick.AddListener(delegate ()
        {
            // Music and sound effects are switched together between full and zero volume.
            isOpen = !isOpen;
            if (isOpen)
            {
                SoundManager.instance.SetMusicVolume(1);
                SoundManager.instance.SetSoundVolume(1);
            }
            else
            {
                SoundManager.instance.SetMusicVolume(0);
                SoundManager.instance.SetSoundVolume(0);
            }

            
            UpdateMusicBtn(isOpen);
            onBtnClickEvent("MusicBtn");
        });

        GuysBtn.onClick.AddListener(delegate ()
        {
            Open<GuysWindow>(GuysWindow.PB_PATH);
        });

        TestBtn.onClick.AddListener(delegate ()
        {
            PlayerPrefs.DeleteAll();
        });
        TestBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Open and Close each hold a SelectImage, and exactly one of the two is shown.
    /// </summary>
    void UpdateMusicBtn(bool isOpen)
    {
        MusicBtn.transform.Find("Open").transform.Find("SelectImage").gameObject.SetActive(isOpen);
        MusicBtn.transform.Find("Close").transform.Find("SelectImage").gameObject.SetActive(!isOpen);
    }
}
