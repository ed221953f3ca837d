using UnityEngine;

namespace Peldarix
{
    /// <summary>
    /// Scales its bar along x to the attached mob's share of health.
    /// </summary>
    public class UniMob_HpBar : MonoBehaviour
    {
        public UniMob_Base attachedUniMob;

        void Update()
        {
            float share = attachedUniMob.mobHealthMax > 0 ? (float)attachedUniMob.mobHealth / attachedUniMob.mobHealthMax : 0f;
            this.transform.localScale = new Vector3(Mathf.Clamp01(share), 1f, 1f);
        }
    }
}
