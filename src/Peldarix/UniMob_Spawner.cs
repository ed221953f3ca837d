/*
 * An empty Peldarix MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Peldarix
{
    public class UniMob_Spawner : MonoBehaviour
    {
    }
}
