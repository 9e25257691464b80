/*
 * Holds the Transform a CargoAnchorSwitcher last set, or null after release.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class CargoManager : MonoBehaviour
    {
        public Transform Anchor { get; set; }
    }
}
