using UnityEngine;


namespace GarvaVex
{
    public class AnimExit : MonoBehaviour
    {
        // Start is called before the first frame update
        public void Start()
        {
            Debug.LogErrorFormat("Script is attached to {0}", gameObject.name);
        }

        /// <summary>
        /// Deactivating the object hides it and its children until something re-enables it.
        /// </summary>
        public void OnAnimEnd()
        {
            
            gameObject.SetActive(false);
        }
    }

}
