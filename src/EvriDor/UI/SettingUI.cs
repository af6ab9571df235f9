/*
 * A profile and audio settings panel. Each time it is enabled, it fills the name, the sex choice
 * and the volume sliders from the loaded user info or from PlayerPrefs; on confirm it submits the
 * name and sex to GameRank. Only a successful submit that returns a user saves the values locally,
 * broadcasts the new volumes through YTDD_MsgDispatcher and replaces the data manager's user info.
 * The panel closes after the callback either way.
 */
using UnityEngine;
using UnityEngine.UI;
using welvabex;

namespace EvriDor.UI
{
    using Managers;
    using Tools;

    public class SettingUI : MonoBehaviour, IMsgSender
    {
        public Button closeBtn;
        public Button confirmBtn;
        public Button maleSelect;
        public Button femaleSelect;

        public Image icon;

        public Slider musicSld;
        public Slider soundSld;

        public InputField nameInput;



        private YTDD_GlobalManager glbMgr;
        private UserInfo userInfo;
        // 0：男；1：女
        private int curSex;

        private void OnEnable()
        {
            // Fetched here rather than in Start, because OnEnable can run before Start and
            // InitData needs it at once.
            if (glbMgr == null)
                glbMgr = YTDD_GlobalManager.Instance;

            InitData();
        }

        void Start()
        {
            closeBtn.onClick.AddListener(delegate ()
            {
                gameObject.SetActive(false);
            });

            maleSelect.onClick.AddListener(delegate () { OnSexClicked(SexType.Male); });
            femaleSelect.onClick.AddListener(delegate () { OnSexClicked(SexType.Female); });
            confirmBtn.onClick.AddListener(OnConfirmClicked);
        }

        void InitData()
        {
            userInfo = glbMgr.dataMgr.UserInfo;
            if (userInfo == null)
            {
                // Without server user info, a stored name is reused. Otherwise a guest name with a
                // number from 1000 to 9998 is made and saved, so it stays the same next time.
                if (PlayerPrefs.HasKey("SET_NAME"))
                    nameInput.text = PlayerPrefs.GetString("SET_NAME");
                else
                {
                    nameInput.text = "游客" + Random.Range(1000, 9999);
                    PlayerPrefs.SetString("SET_NAME", nameInput.text);
                }
                // A missing SET_SEX key reads as 0, and any value other than 1 picks male. The
                // choice is written back, so the key ends up holding 0 or 1.
                switch (PlayerPrefs.GetInt("SET_SEX"))
                {
                    case 0: ChooseMale(); break;
                    case 1: ChooseFemale(); break;
                    default: ChooseMale(); break;
                }
                PlayerPrefs.SetInt("SET_SEX", curSex);
            }
            else
            {
                nameInput.text = userInfo.userName;
                switch (userInfo.sex)
                {
                    case 0: ChooseMale(); break;
                    case 1: ChooseFemale(); break;
                    default: ChooseMale(); break;
                }
            }

            // Unity clamps a slider value to its range, so the default of 1 shows as 0.8 on the
            // music slider.
            musicSld.maxValue = 0.8f;
            soundSld.maxValue = 1f;
            if (PlayerPrefs.HasKey("SET_MUSIC"))
                musicSld.value = PlayerPrefs.GetFloat("SET_MUSIC");
            else
                musicSld.value = 1;
            if (PlayerPrefs.HasKey("SET_SOUND"))
                soundSld.value = PlayerPrefs.GetFloat("SET_SOUND");
            else
                soundSld.value = 1;
        }

        void OnSexClicked(SexType type)
        {
            switch (type)
            {
                case SexType.Male:
                    ChooseMale();
                    break;
                case SexType.Female:
                    ChooseFemale();
                    break;
                default:
                    break;
            }
        }
        void ChooseFemale()
        {
            // The selected button gets the dot sprite and the other gets the plain background;
            // ChooseMale does the reverse. curSex is the value OnConfirmClicked submits.
            maleSelect.GetComponent<Image>().sprite = glbMgr.resMgr.CreateSpriteObj("set_sex_background");
            femaleSelect.GetComponent<Image>().sprite = glbMgr.resMgr.CreateSpriteObj("set_sound_dot"); ;
            icon.sprite = glbMgr.resMgr.CreateSpriteObj("set_female");
            curSex = 1;
        }

        void ChooseMale()
        {
            maleSelect.GetComponent<Image>().sprite = glbMgr.resMgr.CreateSpriteObj("set_sound_dot");
            femaleSelect.GetComponent<Image>().sprite = glbMgr.resMgr.CreateSpriteObj("set_sex_background");
            icon.sprite = glbMgr.resMgr.CreateSpriteObj("set_male");
            curSex = 0;
        }

        void OnConfirmClicked()
        {
            if (LyGames.isBadWord(nameInput.text))
            {
                LyGames.showToast("请勿输入非法字符");
                return;
            }
            // headImgUrl carries the sex as text, "0" or "1", which RankUI parses back into an
            // avatar index.
            UserInfo info = new UserInfo
            {
                userName = nameInput.text,
                sex = curSex,
                headImgUrl = curSex + string.Empty
            };

            // Volumes are saved and broadcast only inside the success branch, so slider changes
            // are not stored when the submit fails or returns no user.
            GameRank.submitUserInfo(Tools.mode_id, info, delegate (int retcode)
            {
                if (retcode == 0)
                {
                    UserInfo user = GameRank.getSelfInfo(Tools.mode_id);
                    if (user != null)
                    {
                        if (!string.IsNullOrEmpty(user.userName))
                        {
                            PlayerPrefs.SetString("SET_NAME", user.userName);
                        }
                        PlayerPrefs.SetInt("SET_SEX", user.sex);
                        PlayerPrefs.SetFloat("SET_MUSIC", musicSld.value);
                        PlayerPrefs.SetFloat("SET_SOUND", soundSld.value);
                        YTDD_MsgDispatcher.SendLogicMsg(this, "EVENTNAME_SET_BGM", musicSld.value);
                        YTDD_MsgDispatcher.SendLogicMsg(this, "EVENTNAME_SET_SOUND", soundSld.value);
                        glbMgr.dataMgr.UserInfo = user;
                    }
                }
                else
                    LyGames.showToast("更新用户信息失败，请检查网络");

                gameObject.SetActive(false);
            });
        }




        enum SexType
        {
            Male,
            Female
        }
    }
}
