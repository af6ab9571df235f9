/*
 * Plays two timed full-screen cutscenes over a black background and hands control back to gameplay
 * when they end. PlayOpeningCutScene and PlayCombineCutScene first switch the game controller into
 * its CutScene state and then start a coroutine. The opening coroutine shows its images one after
 * another, then runs pooled to-black and to-white transition masks. The combine coroutine shows a
 * single image for a fixed time. Update watches for a tap only while the state is CutScene, and a
 * tap stops every coroutine, hides all cutscene images and resumes play. globalManager is cached
 * in OnEnable, so the object must be enabled before the coroutines or Update run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using PathologicalGames; // PoolManager
using EvriDor.Managers;

namespace EvriDor.UI {
    public class YTDD_CutSceneController : MonoBehaviour {

        // ========== INSPECTOR FIELDS START ========== //

        public RawImage background;
        /// <summary>
        /// Shown cumulatively in array order: earlier images stay active as later ones appear,
        /// until DisableCutSceneImages hides them all.
        /// </summary>
        public RawImage[] openingCutScenes;
        public RawImage combineCutScene;
        public Text skipText;

        // Duration between scenes in Intro CutScene
        public float durationBetweenScenes_Opening = 2.0f;

        // Ending time for each cut scene
        public float endingTime_Opening = 3.0f;

        // Ending time for each combine scene
        public float endingTime_CombineScene = 2.0f;

        // ========== INSPECTOR FIELDS END ========== //

        // Global Manager instance
        private YTDD_GlobalManager globalManager;

        // Transition mask on screen, despawned also when a tap skips
        private Transform currentMask;

        // ===============================

        #region MonoBehavior Methods

        private void OnEnable() {
            if(globalManager == null) {
                globalManager = YTDD_GlobalManager.Instance;
            }
        }

        // Update is called once per frame
        void Update() {
            // 监控CutScene播放过程中的点击事件
            if (globalManager.gameCtrl.CurGameState == YTDD_GameController.GameState.CutScene) {
                // 点击屏幕时终止CutScene并初始化游戏物体属性
                if (Input.GetMouseButtonDown(0)) {
                    // The state check also covers the combine cutscene, so a tap ends it the same
                    // way.
                    StopOpeningCutScene();
                }
            }
        }

        #endregion

        // ===============================

        #region Regular Methods

        private void StopOpeningCutScene() {
            // Stop ALL Coroutines of this controller
            StopAllCoroutines();

            // Disable any existing cut scene images
            DisableCutSceneImages();

            // Disable skip text
            skipText.gameObject.SetActive(false);

            if (currentMask != null && currentMask.gameObject.activeSelf) {
                PoolManager.Pools["Particles"].Despawn(currentMask, globalManager.mainUiScript.uiParticleParent);
            }

            // 重置游戏状态：播放游戏状态
            globalManager.gameCtrl.OnPlayGame();
        }

        // Disable any existing cut scene images, multiple checks included.
        private void DisableCutSceneImages() {
            // Serves both the skip path and normal endings, hiding every image whichever cutscene
            // ran.
            for (int i = 0; i < openingCutScenes.Length; i++) {
                openingCutScenes[i].gameObject.SetActive(false);
            }

            combineCutScene.gameObject.SetActive(false);

            background.color = Color.clear;
        }

        #endregion

        // ===============================

        #region Opening CutScene

        private IEnumerator OpeningCutSceneCoroutine() {

            background.color = Color.black;

            skipText.gameObject.SetActive(true);

            // With three images and the defaults, they appear at 0, 2 and 4 seconds and the last
            // holds 3 more, so 7 seconds pass before the transition.
            for (int i = 0; i < openingCutScenes.Length; i++) {

                openingCutScenes[i].gameObject.SetActive(true);

                // Wait for all dialog show up
                if (i < openingCutScenes.Length - 1) {
                    yield return new WaitForSeconds(durationBetweenScenes_Opening);
                }
                else {
                    yield return new WaitForSeconds(endingTime_Opening);
                }
            }

            // 开场动画黑屏转场动画
            currentMask = PoolManager.Pools["Particles"].Spawn(
                                    "uiTransitionMask_toBlack", globalManager.mainUiScript.uiParticleParent);
            currentMask.position = new Vector3(0, 0, 30);
            // Images are hidden only after this wait, while the to-black mask is on screen.
            yield return new WaitForSeconds(0.4f);

            DisableCutSceneImages();
            skipText.gameObject.SetActive(false);
            PoolManager.Pools["Particles"].Despawn(currentMask, globalManager.mainUiScript.uiParticleParent);

            // 白屏转场动画
            currentMask = PoolManager.Pools["Particles"].Spawn(
                                    "uiTransitionMask_toWhite", globalManager.mainUiScript.uiParticleParent);
            currentMask.position = new Vector3(0, 0, 30);
            // Play resumes as the to-white mask starts, so taps no longer skip during its 0.4
            // seconds; the mask is despawned afterwards.
            globalManager.gameCtrl.OnPlayGame();
            yield return new WaitForSeconds(0.4f);
            PoolManager.Pools["Particles"].Despawn(currentMask, globalManager.mainUiScript.uiParticleParent);
        }

        /// <summary>
        /// Uses the singleton directly, while the coroutine uses the globalManager cached in
        /// OnEnable.
        /// </summary>
        public void PlayOpeningCutScene() {
            // 设置游戏状态：CutScene
            YTDD_GlobalManager.Instance.gameCtrl.OnCutScene();

            StartCoroutine(OpeningCutSceneCoroutine());
        }

        #endregion

        // ===============================

        #region Combine CutScene

        private IEnumerator CombineCutSceneCoroutine() {
            background.color = Color.black;

            combineCutScene.gameObject.SetActive(true);

            yield return new WaitForSeconds(endingTime_CombineScene);

            combineCutScene.gameObject.SetActive(false);

            background.color = Color.clear;

            // 设置游戏状态：播放游戏状态
            globalManager.gameCtrl.OnPlayGame();
        }

        public void PlayCombineCutScene() {
            // 设置游戏状态：CutScene
            globalManager.gameCtrl.OnCutScene();

            StartCoroutine(CombineCutSceneCoroutine());
        }

        #endregion
    }
}
