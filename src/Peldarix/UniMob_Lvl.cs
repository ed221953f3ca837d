using UnityEngine;
using UnityEngine.UI;

namespace Peldarix
{
    /// <summary>
    /// Shows the attached mob's level in the Text beside it.
    /// </summary>
    public class UniMob_Lvl : MonoBehaviour
    {
        public UniMob_Base attachedUniMob;

        void Update()
        {
            this.GetComponent<Text>().text = "Lv " + attachedUniMob.mobLevel;
        }
    }
}
