/*
 * Applies the configured sorting layer name and order to this object's Renderer on start, in edit
 * mode as well as play mode.
 */
namespace GarvaVex
{
    using UnityEngine;

        [ExecuteInEditMode]
        public class ChangeSortingOrder : MonoBehaviour 
        {
            public string sortingLayer;
            public int order = 8;


            // Use this for initialization
            private void Start()
            {
                // Needs a Renderer on this same object.
                GetComponent<Renderer>().sortingLayerName = sortingLayer;
                GetComponent<Renderer>().sortingOrder = order;
            }

            public void DisableObject()
            {
                gameObject.SetActive(false);
            }

        }
}
