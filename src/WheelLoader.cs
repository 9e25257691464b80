/*
 * Unity component that holds the wheel loader arm flag, which starts enabled.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class WheelLoader : MonoBehaviour, IWheelLoader
    {
        public bool ArmEnabled { get; set; } = true;
    }
}
