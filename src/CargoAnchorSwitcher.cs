/*
 * Points a CargoManager's Anchor at this object; Release clears it only if this switcher is the
 * current anchor, leaving any other anchor in place.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class CargoAnchorSwitcher : MonoBehaviour
    {
        public void Anchor(CargoManager cargoManager)
        {
            cargoManager.Anchor = transform;
        }

        public void Release(CargoManager cargoManager)
        {
            if (cargoManager.Anchor == transform)
            {
                cargoManager.Anchor = null;
            }
        }
    }
}
