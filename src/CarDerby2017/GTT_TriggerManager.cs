using UnityEngine;

namespace CarDerby2017
{
    // Lives on the object that also holds the CarManager.
    public class GTT_TriggerManager : MonoBehaviour
    {
        public static GTT_TriggerManager instance;

        void Awake()
        {
            instance = this;
        }
    }
}
