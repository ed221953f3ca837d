using UnityEngine;

namespace Peldarix
{
    /// <summary>
    /// The frames and level curves shared by every mob. Idle and attack frames are indices into the attack sheet.
    /// </summary>
    public static class UniMob_Properties
    {
        public enum UniMob_AttackType
        {
            Melee,
            Ranged
        }

        public static int[] GetIdleFrames()
        {
            return new int[] { 0, 1 };
        }

        public static int[] GetAttackFrames(UniMob_AttackType type)
        {
            if (type == UniMob_AttackType.Ranged)
            {
                return new int[] { 2, 3, 4, 5 };
            }
            return new int[] { 2, 3, 4 };
        }

        // Each level past the first adds perLevel of the base value; level 1 and below give the base.
        static float Grow(int level, float baseValue, float perLevel)
        {
            return baseValue * (1f + perLevel * (level > 1 ? level - 1 : 0));
        }

        public static int GetMobHealth(int level, float baseHealth)
        {
            return Mathf.CeilToInt(Grow(level, baseHealth, 0.2f));
        }

        public static int GetMobDamage(int level, float baseDamage)
        {
            return Mathf.CeilToInt(Grow(level, baseDamage, 0.1f));
        }

        public static int GetMobExperience(int level, float baseExp)
        {
            return Mathf.CeilToInt(Grow(level, baseExp, 0.1f));
        }

        public static int GetMobCoin(int level, float baseCoin)
        {
            return Mathf.CeilToInt(Grow(level, baseCoin, 0.1f));
        }

        public static float GetMobScale(int level, float baseScale)
        {
            return Grow(level, baseScale, 0.01f);
        }
    }
}
