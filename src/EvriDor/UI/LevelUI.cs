/*
 * Wires the in-round UI that YTDD_GameStart.BuildLevelUI builds. Start hooks the pause button to
 * open the pause panel, Update closes the skin unlock tip on a press of mouse button 0, and
 * DisplaySkinUnlock shows that tip with the skin's sprite. The pause button can be hidden through
 * EnablePauseBtn.
 */
using UnityEngine;
using UnityEngine.UI;
using EvriDor.Managers;

namespace EvriDor.UI
{
    /* 关卡界面：暂停按钮、一局的各个面板和皮肤解锁提示 */
    public class LevelUI : MonoBehaviour
    {
        public Button pauseBtn;                        // 暂停按钮
        public PauseUI pauseUI;                        // 暂停界面
        public FailUI failUI;                          // 失败界面
        public WinUI winUI;                            // 胜利界面
        public YTDD_RevivePanel revivePanel;           // 复活界面
        public YTDD_CutSceneController cutScene;       // 过场动画
        public GameObject skinUnlock;                  // 皮肤解锁提示
        public Image skinUnlockIcon;                   // 解锁的皮肤图片

        private void Start()
        {
            // Start runs once the LevelUI root first becomes active, which happens when
            // OnRestartGame shows the level UI.
            pauseBtn.onClick.AddListener(() =>
            {
                pauseUI.gameObject.SetActive(true);
            });
        }

        // 点击屏幕关闭解锁提示
        private void Update()
        {
            // activeSelf is checked rather than activeInHierarchy, so only the tip's own switch
            // matters.
            if (skinUnlock.activeSelf && Input.GetMouseButtonDown(0))
            {
                skinUnlock.SetActive(false);
            }
        }

        public void EnablePauseBtn(bool isEnable)
        {
            pauseBtn.gameObject.SetActive(isEnable);
        }

        public void DisplaySkinUnlock(string skin)
        {
            // For skin "Football" the sprite is loaded from UI/choose_skin_Football.
            skinUnlockIcon.sprite = YTDD_GlobalManager.Instance.resMgr.CreateSpriteObj("choose_skin_" + skin);
            skinUnlock.SetActive(true);
        }
    }
}
