/*
 * Pushes a top and bottom colour pair into the _TopColor and _BottomColor properties of three
 * targets: the RawImage's material, the MeshRenderer's material, and the SpriteRenderer's
 * material, which the Image then shares. SetMatColors and SetImageMatColors first ask
 * YTDD_MatColorManager to update its background colours and only then read BgTopColor and
 * BgBottomColor.
 */
using UnityEngine;
using UnityEngine.UI;

using EvriDor.Managers;

namespace EvriDor.Modules {
    public class YTDD_GradientBgController : MonoBehaviour {

        // ========== INSPECTOR FIELDS START ========== //
        public RawImage bgImage;
        public Material bgMaterial;
        public CanvasRenderer cRenderer;
        public SpriteRenderer sRenderer;
        public MeshRenderer mRenderer;
        public Image image;
        // ========== INSPECTOR FIELDS END ========== //

        // ===============================

        #region Regular Methods
        public void SetColors(Color top, Color bottom) {
            bgImage.material.SetColor("_TopColor", top);
            bgImage.material.SetColor("_BottomColor", bottom);
            Debug.Log("Current bg colors: " + "Top: " + top + " Bottom: " + bottom);
        }

        private void SetMatColor(Color top, Color bottom) {
            // Renderer.material returns a per-renderer instance, so this mesh gets its own copy.
            mRenderer.material.SetColor("_TopColor", top);
            mRenderer.material.SetColor("_BottomColor", bottom);
        }

        /// <summary>
        /// This method will set all 3D objects which should be in line with background pics with color from MatController.
        /// </summary>
        public void SetMatColors() {
            YTDD_MatColorManager.Instance.SetBackgroundColor(true);
            SetMatColor(
            YTDD_MatColorManager.Instance.BgTopColor,
            YTDD_MatColorManager.Instance.BgBottomColor
            );
        }

        public void SetImageMatColors() {
            YTDD_MatColorManager.Instance.SetBackgroundColor(true);
            this.sRenderer.material.SetColor("_TopColor",
            YTDD_MatColorManager.Instance.BgTopColor
            );
            this.sRenderer.material.SetColor("_BottomColor",
            YTDD_MatColorManager.Instance.BgBottomColor);
            // The Image receives the same material instance, so both show the same gradient.
            this.image.material = this.sRenderer.material;
        }
        #endregion

    }
}
