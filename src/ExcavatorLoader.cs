/*
 * Drives an ExcavatorLoaderControl with swing, boom, arm, rear bucket and front bucket inputs,
 * configured by an ExcavatorLoaderSettings asset passed to the constructor. SetVehicle must run
 * before anything else: it applies the level-cylinder setting as auto-leveling, stores the initial
 * input gravities and finds the engine, tracks and collision checkers. CheckCollisions keeps a
 * normalized contact direction. The swing setter always checks against it, while the boom, arm and
 * rear bucket setters do so only while aguilon mode resolves to true; a joint driven into the
 * contact is stopped outright. Outputs are zero while the engine is off, the component is disabled
 * or a blocker is registered.
 */
using System;
using UnityEngine;
using VehiclePhysics.Specialized;
using System.Collections.Generic;
using System.Linq;

namespace VehicleDynamics
{
	public partial class ExcavatorLoader : IExcavatorLoader, IVehicleReliant
    {
        public bool AguilonMode { get; private set; }

        public ExcavatorLoader(ExcavatorLoaderSettings _settings)
        {
            settings = _settings;
        }

        public void SetVehicle(Vehicle vehicle)
        {
            // SetBlocked uses this list, so it fails if called before SetVehicle.
            blockersList = new List<object>();

            excavatorControl = vehicle.VehicleBase.GetComponent<ExcavatorLoaderControl>();
            // Settings must be non-null here; the same flag later picks which joint frame the arm
            // setter reads.
            excavatorControl.autoLeveling = settings.usesLevelCylinder;

            // Saved so CollisionFriction can put each gravity back after contact ends.
            initialSwingGravityFactor = excavatorControl.swingInputGravity;
            initialArmGravityFactor = excavatorControl.armInputGravity;
            initialBoomGravityFactor = excavatorControl.boomInputGravity;
            initialRearBucketGravityFactor = excavatorControl.rearBucketInputGravity;
            initialFrontBucketGravityFactor = excavatorControl.frontBucketInputGravity;

            engine = vehicle.GetInteriorComponent<IEngine>();
            // Tracks are read only by CanBucketBeOpened.
            tracks = vehicle.GetInteriorComponent<ITracks>();


            // Passing true lets inactive checkers be found as well.
            shovelColliders = vehicle.VehicleBase.GetComponentsInChildren<CollisionChecker>(true);
        }

        public void SetSwingInput(float input)
        {
            input *= _speedRate;
            AguilonActivatedInSwing = false;
            // Swing is checked against the contact whatever the aguilon mode. Input 0.4 with local
            // x -0.5 is stopped and flagged as moving; x 0.08 rounds to 0 and passes.
            Vector3 localCollisionDirection = RoundToZero(excavatorControl.swingJoint.transform.InverseTransformDirection(collisionDirection));
            if ((input > 0f && localCollisionDirection.x >= 0f) || (input < 0f && localCollisionDirection.x <= 0f) || input == 0)
            {
                excavatorControl.swingInput = (IsOn() && enabled && !isBlocked) ? input : 0f;
            }
            else
            {
                excavatorControl.swingInput = 0f;
                AguilonActivatedInSwing = true;
            }
        }

        public void SetBoomInput(float input)
        {
            input *= _speedRate;
            // With aguilon mode off the contact is ignored, and input passes subject only to the
            // engine, enabled and blocker checks.
            if (IsAguilonModeResolve())
            {
                AguilonActivatedInBoom = false;
                float localCollisionComponent;
                if (settings.usesLevelCylinder)
                {
                    localCollisionComponent = RoundToZero(excavatorControl.boomJoint.transform.InverseTransformDirection(collisionDirection)).y;
                }
                else
                {
                    localCollisionComponent = RoundToZero(excavatorControl.boomJoint.transform.InverseTransformDirection(collisionDirection)).y;
                }

                // Input passes when its sign agrees with the local y of the contact, or when that
                // component is zero after rounding; otherwise the boom is set to 0 and flagged.
                if ((input < 0f && localCollisionComponent <= 0f) || (input > 0f && localCollisionComponent >= 0f) || input == 0)
                {
                    // The early return skips setting the flag, which was cleared just above.
                    excavatorControl.boomInput = (IsOn() && enabled && !isBlocked) ? input : 0f;
                    return;
                }
                else
                {
                    // No compression ramp is applied here; the boom simply stops.
                    excavatorControl.boomInput = 0f;
                    AguilonActivatedInBoom = true;
                }
            }
            else
            {
                excavatorControl.boomInput = (IsOn() && enabled && !isBlocked) ? input : 0f;
            }
        }

        public void SetArmInput(float input)
        {
            input *= _speedRate;
            if (IsAguilonModeResolve())
            {
                AguilonActivatedInArm = false;
                float localCollisionComponent;

                if (settings.usesLevelCylinder)
                {
                    // With a level cylinder, the arm test uses the z component in the swing
                    // joint's frame instead of y in the arm's own frame.
                    localCollisionComponent = RoundToZero(excavatorControl.swingJoint.transform.InverseTransformDirection(collisionDirection)).z;
                }
                else
                {
                    localCollisionComponent = RoundToZero(excavatorControl.armJoint.transform.InverseTransformDirection(collisionDirection)).y;
                }
                if ((input < 0f && localCollisionComponent <= 0f) || (input > 0f && localCollisionComponent >= 0f) || input == 0)
                {
                    excavatorControl.armInput = (IsOn() && enabled && !isBlocked) ? input : 0f;
                    return;
                }
                else
                {
                    excavatorControl.armInput = 0f;
                    AguilonActivatedInArm = true;
                }
            }
            else
            {
                excavatorControl.armInput = (IsOn() && enabled && !isBlocked) ? input : 0f;
            }
        }

        private bool AguilonActivatedInBucket;
        private bool AguilonActivatedInBoom;
        private bool AguilonActivatedInArm;
        private bool AguilonActivatedInSwing;
        bool isBlocked;


        public void SetRearBucketInput(float input)
        {
            input *= _speedRate;
            if (IsAguilonModeResolve())
            {
                AguilonActivatedInBucket = false;
                Vector3 localCollisionDirection = RoundToZero(excavatorControl.rearBucketJoint.transform.InverseTransformDirection(collisionDirection));
                // Negative input needs both local y and z at or below zero; positive input needs
                // only y at or above zero. Input -1 with y -0.3 and z 0.4 is stopped.
                if ((input < 0f && localCollisionDirection.y <= 0f && localCollisionDirection.z <= 0f) || (input > 0f && localCollisionDirection.y >= 0f) || input == 0)
                {
                    excavatorControl.rearBucketInput = (IsOn() && enabled && !isBlocked) ? input : 0f;
                    return;
                }
                else
                {
                    excavatorControl.rearBucketInput = 0f;
                    AguilonActivatedInBucket = true;
                }
            }
            else
            {
                excavatorControl.rearBucketInput = (IsOn() && enabled && !isBlocked) ? input : 0f;
            }
        }

        public void SetFrontBucketInput(float input)
        {
            input *= _speedRate;
            // The front bucket has no contact test. When the settings let tracks block opening, it
            // stays at 0 while the tracks move, in either direction.
            excavatorControl.frontBucketInput = (IsOn() && enabled && CanBucketBeOpened() && !isBlocked) ? input : 0f;
        }

        public void SetAguilonMode(bool _enable)
        {
            AguilonMode = _enable;
        }

        /// <summary>
        /// Every setter multiplies its input by this rate first; a rate of 0.5 turns input 1 into
        /// 0.5.
        /// </summary>
        public float SetSpeedRate { private get { return _speedRate; } set { _speedRate = value; } }


        public float GetSwingInput()
        {
            return excavatorControl.swingInput;
        }

        public float GetBoomInput()
        {
            return excavatorControl.boomInput;
        }

        public float GetArmInput()
        {
            return excavatorControl.armInput;
        }

        public float GetRearBucketInput()
        {
            return excavatorControl.rearBucketInput;
        }

        public float GetFrontBucketInput()
        {
            return excavatorControl.frontBucketInput;
        }

        /// <summary>
        /// Engine state gates all outputs; with the engine stopped, every setter writes 0.
        /// </summary>
        private bool IsOn()
        {
            return engine.IsWorking();
        }

        public float BoomPosition
        {
            get { return excavatorControl.boomPosition; }
        }

        public float ArmPosition
        {
            get { return excavatorControl.armPosition; }
        }

        public float FrontBucketPosition
        {
            get { return excavatorControl.frontBucketPosition; }
        }

        public float RearBucketPosition
        {
            get { return excavatorControl.rearBucketPosition; }
        }

        public float SwingPosition
        {
            get { return excavatorControl.swingPosition; }
        }

        /// <summary>
        /// Splits the signed front bucket input into two pedal amounts: 0.6 reads as 0.6 here and 0
        /// in GetCloseBucketPedal, and -0.6 reads as 0 here and 0.6 there.
        /// </summary>
        public float GetOpenBucketPedal()
        {
            float pedalPushedToOpen = 0f;
            if (excavatorControl.frontBucketInput > 0f)
            {
                pedalPushedToOpen = excavatorControl.frontBucketInput;
            }
            return pedalPushedToOpen;
        }

        public float GetCloseBucketPedal()
        {
            float pedalPushedToClose = 0f;
            if (excavatorControl.frontBucketInput < 0f)
            {
                pedalPushedToClose = Mathf.Abs(excavatorControl.frontBucketInput);
            }
            return pedalPushedToClose;
        }

        public Quaternion SwingLocalRotation
        {
            get
            {
                return excavatorControl.swingJoint.transform.localRotation;
            }
        }

        public Quaternion BoomLocalRotation
        {
            get
            {
                return excavatorControl.boomJoint.transform.localRotation;
            }
        }

        public Quaternion ArmLocalRotation
        {
            get
            {
                return excavatorControl.armJoint.transform.localRotation;
            }
        }

        public Quaternion FrontBucketLocalRotation
        {
            get
            {
                return excavatorControl.frontBucketJoint.transform.localRotation;
            }
        }

        public Quaternion RearBucketLocalRotation
        {
            get
            {
                return excavatorControl.rearBucketJoint.transform.localRotation;
            }
        }

        /// <summary>
        /// Counts as moving above 0.05 magnitude, or while the last aguilon check stopped the boom
        /// against a contact.
        /// </summary>
        public bool IsBoomMoving()
        {
            return Math.Abs(excavatorControl.boomInput) >= 0.05f || AguilonActivatedInBoom;
        }

        public bool IsArmMoving()
        {
            return Math.Abs(excavatorControl.armInput) >= 0.05f || AguilonActivatedInArm;
        }

        public bool IsSwingMoving()
        {
            return Math.Abs(excavatorControl.swingInput) >= 0.05f || AguilonActivatedInSwing;
        }

        /// <summary>
        /// Refers to the rear bucket; front bucket activity is reported by IsBucketOpening.
        /// </summary>
        public bool IsBucketMoving()
        {
            return Math.Abs(excavatorControl.rearBucketInput) >= 0.05f || AguilonActivatedInBucket;
        }

        public bool IsBucketOpening()
        {
            // True for a front bucket input magnitude of 0.05 or more, whatever its sign.
            return Math.Abs(excavatorControl.frontBucketInput) >= 0.05f;
        }

        private bool IsAguilonModeResolve()
        {
            // The settings flag overrides AguilonMode, so SetAguilonMode(false) has no effect
            // while it is set.
            if (settings.isAguilonModeAlwaysActive)
            {
                return true;
            }
            return AguilonMode;
        }

        /// <summary>
        /// While false, every setter writes 0 regardless of input.
        /// </summary>
        public bool Enabled { get { return enabled; } set { enabled = value; } }

        private ExcavatorLoaderControl excavatorControl;
        private IEngine engine;
        private ITracks tracks;
        private bool enabled = true;
        List<object> blockersList;
        ExcavatorLoaderSettings settings;
        bool isColliding;

        /// <summary>
        /// Acts only when the contact state changes. While touching, all five joint input gravities
        /// become 100; on release, the values saved in SetVehicle return.
        /// </summary>
        private void CollisionFriction(bool enable)
        {
            if (isColliding != enable)
            {
                excavatorControl.swingInputGravity = enable ? 100f : initialSwingGravityFactor;
                excavatorControl.armInputGravity = enable ? 100f : initialArmGravityFactor;
                excavatorControl.boomInputGravity = enable ? 100f : initialBoomGravityFactor;
                excavatorControl.rearBucketInputGravity = enable ? 100f : initialRearBucketGravityFactor;
                excavatorControl.frontBucketInputGravity = enable ? 100f : initialFrontBucketGravityFactor;
                isColliding = enable;
            }
        }

        private float RoundToZero(float value)
        {
            // Magnitudes of 0.1 or less count as no contact along that axis: 0.1 gives 0, while
            // 0.15 is kept.
            return Mathf.Abs(value) > 0.1f ? value : 0;
        }

        private Vector3 RoundToZero(Vector3 value)
        {
            return new Vector3(RoundToZero(value.x), RoundToZero(value.y), RoundToZero(value.z));
        }

        private bool CanBucketBeOpened()
        {
            // Without the tracks flag the bucket can always open; with it, only while
            // AreTracksMoving is false.
            return settings.areTracksBlockingBucketOpening ? !tracks.AreTracksMoving() : true;
        }

        private float initialSwingGravityFactor;
        private float initialArmGravityFactor;
        private float initialBoomGravityFactor;
        private float initialRearBucketGravityFactor;
        private float initialFrontBucketGravityFactor;

        private CollisionChecker[] shovelColliders;
        private Vector3 collisionDirection;
        private float _speedRate = 1f;

        /// <summary>
        /// Setters read collisionDirection as last stored here, so calling this earlier in a frame
        /// keeps them current.
        /// </summary>
        public void CheckCollisions()
        {
            collisionDirection = Vector3.zero;
            int collisionsCount = 0;
            for (int i = 0; i < shovelColliders.Length; i++)
            {
                if (shovelColliders[i].CollisionDirection != Vector3.zero)
                {
                    collisionsCount++;
                }
                collisionDirection += shovelColliders[i].CollisionDirection;
            }
            // Contact directions are summed and then normalized. Two equal and opposite contacts
            // cancel to zero, which switches friction off.
            collisionDirection.Normalize();
            CollisionFriction(collisionDirection != Vector3.zero);
        }

        public void SetBlocked(object blocker, bool blocked)
        {
            if (blocked)
            {
                if (!blockersList.Contains(blocker))
                {
                    blockersList.Add(blocker);
                }
            }
            else
            {
                if (blockersList.Contains(blocker))
                {
                    blockersList.Remove(blocker);
                }
            }
            if (isBlocked != (blockersList.Count > 0))
            {
                isBlocked = blockersList.Count > 0;
            }
        }
	}
}
