/*
 * Hides both arrow hints while the user drags and shows them again when the drag ends, keeping
 * dragging true for the length of the drag.
 */
using DG.Tweening;
using welvabex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EvriDor.Managers;

namespace EvriDor.UI
{
    public class SwitchUI : MonoBehaviour,IBeginDragHandler,IEndDragHandler
    {
        public RectTransform[] elems;
        public RectTransform   center;
        public GameObject      toRight;
        public GameObject      toLeft;
        /// <summary>
        /// True between OnBeginDrag and OnEndDrag.
        /// </summary>
        private bool           dragging;
        void Update()
        {
            
            if(!dragging)
            {
               
            }
        }
        
        private void LerpEleToCenter(int position)
        {
           
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            dragging = true;
            toLeft.SetActive(false);
            toRight.SetActive(false);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            dragging = false;
            toLeft.SetActive(true);
            toRight.SetActive(true);
        }
    }
}
