/*
 * Asset of three flags that ExcavatorLoader reads for bucket blocking, aguilon mode and
 * auto-leveling.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class ExcavatorLoaderSettings : ScriptableObject
    {
        public bool areTracksBlockingBucketOpening;
        public bool isAguilonModeAlwaysActive;
        public bool usesLevelCylinder;
    }
}
