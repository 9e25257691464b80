/*
 * Wraps a vehicle that has both a wheel-loader arm and an excavator arm, and lets one seat
 * position control them at a time. CreateIfBackhoeLoader builds it only when both interior
 * components exist. The constructor finds the cargo manager and two cargo anchors and orders the
 * anchors front to back by local z. SetSeatPosition enables the arm for the chosen seat, disables
 * the other and moves the cargo from one anchor to the other.
 */
using System;
using UnityEngine;

namespace VehicleDynamics
{
    public class BackhoeLoader : IBackhoeLoader
    {
        public enum SeatPositionType
        {
            front,
            back
        }

        /// <summary>
        /// Returns null unless the vehicle provides both arm components, so callers can probe any
        /// vehicle with it.
        /// </summary>
        public static BackhoeLoader CreateIfBackhoeLoader(Vehicle v)
        {
            IWheelLoader frontArm = v.GetInteriorComponent<IWheelLoader>();
            IExcavator backArm = v.GetInteriorComponent<IExcavator>();
            if (frontArm != null && backArm != null)
            {
                return new BackhoeLoader(v, frontArm, backArm);
            }
            return null;
        }
        private SeatPositionType seatPosition;
        private IWheelLoader frontArm;
        private IExcavator backArm;

        private CargoAnchorSwitcher frontCargoAnchor;
        private CargoAnchorSwitcher backCargoAnchor;
        private CargoManager cargoManager;
        private Vehicle vehicle;

        private BackhoeLoader(Vehicle v, IWheelLoader frontArm, IExcavator backArm)
        {
            vehicle = v;
            this.frontArm = frontArm;
            this.backArm = backArm;
            cargoManager = v.GetComponentInChildren<CargoManager>();
            FindCargoAndAnchors(v);
            // seatPosition starts as front, its default value, so the back arm is turned off to
            // match; the front anchor is not applied here.
            backArm.Enabled = false;
        }

        private void FindCargoAndAnchors(Vehicle v)
        {
            cargoManager = v.GetComponentInChildren<CargoManager>();
            CargoAnchorSwitcher[] anchorArray = v.GetComponentsInChildren<CargoAnchorSwitcher>();
            // Sorting puts the anchor with the greatest local z first: with z values -2 and 1.5,
            // the one at 1.5 becomes the front anchor. At least two anchors must exist, or the
            // indexing below throws.
            Array.Sort(anchorArray, SortCargoAnchorSwitcher);
            frontCargoAnchor = anchorArray[0];
            backCargoAnchor = anchorArray[1];
        }

        private int SortCargoAnchorSwitcher(CargoAnchorSwitcher a, CargoAnchorSwitcher b)
        {
            float aPoint = vehicle.transform.InverseTransformPoint(a.transform.position).z;
            float bPoint = vehicle.transform.InverseTransformPoint(b.transform.position).z;
            if (aPoint > bPoint)
            {
                return -1;
            }
            return 1;
        }

        public SeatPositionType SeatPosition
        {
            get { return seatPosition; }
        }

        public void SetSeatPosition(SeatPositionType position)
        {

            // Asking for the current position again changes nothing.
            if (seatPosition != position)
            {
                switch (position)
                {
                    case SeatPositionType.front:
                        frontArm.ArmEnabled = true;
                        backArm.Enabled = false;
                        SetFrontCargoAnchor();
                        break;
                    case SeatPositionType.back:
                        frontArm.ArmEnabled = false;
                        backArm.Enabled = true;
                        SetBackCargoAnchor();
                        break;
                }
                seatPosition = position;
            }
        }

        private void SetFrontCargoAnchor()
        {
            SwitchCargoAnchor(frontCargoAnchor, backCargoAnchor);
        }

        private void SetBackCargoAnchor()
        {
            SwitchCargoAnchor(backCargoAnchor, frontCargoAnchor);
        }

        private void SwitchCargoAnchor(CargoAnchorSwitcher newAnchor, CargoAnchorSwitcher anchorToBeReleased)
        {
            anchorToBeReleased.Release(cargoManager);
            newAnchor.Anchor(cargoManager);
        }
    }
}
