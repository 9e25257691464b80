/*
 * Drives the swing, boom, arm and bucket inputs of an ExcavatorLoaderControl and holds them back
 * when the shovel presses against something. SetVehicle must run first: it finds the control,
 * engine and collision checkers and stores the initial input gravities. CheckCollisions combines
 * the checkers' directions into collisionDirection. Each input setter turns that direction into
 * its joint's local frame and compares signs: motion away from the contact passes, while motion
 * into it is stopped (swing) or ramped by a shared compression value (boom, arm, bucket). Every
 * setter writes zero while the engine is off, the component is disabled or any blocker is
 * registered through SetBlocked.
 */
using System;
using UnityEngine;
using VehiclePhysics.Specialized;
using System.Collections.Generic;
using System.Linq;

namespace VehicleDynamics
{
	public partial class Excavator : IExcavator, IVehicleReliant
    {
        public bool AguilonMode { get; private set; }
        public void SetVehicle(Vehicle vehicle)
        {
            // SetBlocked relies on this list, so SetVehicle has to come first.
            blockersList = new List<object>();

            excavatorControl = vehicle.VehicleBase.GetComponent<ExcavatorLoaderControl>();

            // Saved so CollisionFriction can restore each gravity once contact ends.
            initialSwingGravityFactor = excavatorControl.swingInputGravity;
            initialArmGravityFactor = excavatorControl.armInputGravity;
            initialBoomGravityFactor = excavatorControl.boomInputGravity;
            initialFrontBucketGravityFactor = excavatorControl.frontBucketInputGravity;

            engine = vehicle.GetInteriorComponent<IEngine>();

            // Passing true includes inactive checkers.
            shovelColliders = vehicle.VehicleBase.GetComponentsInChildren<CollisionChecker>(true);
        }

        public void SetAguilonModeAlwaysActive(bool enable)
        {
            isAguilonModeAlwaysActive = enable;
        }

        public void SetSwingInput(float input)
        {
            input *= _speedRate;
            AguilonActivatedInSwing = false;
            // Values within 0.1 of zero are rounded away. Input passes when its sign agrees with
            // the local x of the contact, or when that component is zero. For example, input 0.5
            // with x -0.3 is stopped and flags the joint as moving, while x -0.05 rounds to 0 and
            // lets it through.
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
            AguilonActivatedInBoom = false;
            Vector3 localCollisionDirection =
                RoundToZero(excavatorControl.boomJoint.transform.InverseTransformDirection(collisionDirection));
            if ((input < 0f && localCollisionDirection.y <= 0f) || (input > 0f && localCollisionDirection.y >= 0f) ||
                input == 0)
            {
                excavatorControl.boomInput = (IsOn() && enabled && !isBlocked) ? input : 0f;
            }
            else
            {
                // Motion into the contact is not stopped but scaled by the squared compression
                // factor. With compression just reset to 0.01, input 1 and a 0.02 s frame, the
                // factor is 0.03 and the boom receives 0.0009.
                excavatorControl.boomInput = (IsOn() && enabled && !isBlocked) ? input * Mathf.Pow(HydraulicCompressionFactor(input), 2f) : 0f;
                AguilonActivatedInBoom = true;
            }
        }

        public void SetArmInput(float input)
        {
            input *= _speedRate;
            AguilonActivatedInArm = false;
            Vector3 localCollisionDirection =
                RoundToZero(excavatorControl.armJoint.transform.InverseTransformDirection(collisionDirection));
            if ((input < 0f && localCollisionDirection.y <= 0f) || (input > 0f && localCollisionDirection.y >= 0f) ||
                input == 0)
            {
                excavatorControl.armInput = (IsOn() && enabled && !isBlocked) ? input : 0f;
            }
            else
            {
                // The arm uses the factor unsquared, so it recovers faster than the boom; each
                // call also advances the shared compression value.
                excavatorControl.armInput = (IsOn() && enabled && !isBlocked) ? input * HydraulicCompressionFactor(input) : 0f;
                AguilonActivatedInArm = true;
            }
        }

        private bool AguilonActivatedInBucket;
        private bool AguilonActivatedInBoom;
        private bool AguilonActivatedInArm;
        private bool AguilonActivatedInSwing;
        bool isBlocked;


        public void SetBucketInput(float input)
        {
            // Bucket input is negated before scaling, so the control receives the opposite sign of
            // the caller's value.
            input = -input;
            input *= _speedRate;
            AguilonActivatedInBucket = false;
            Vector3 localCollisionDirection =
                RoundToZero(excavatorControl.frontBucketJoint.transform.InverseTransformDirection(collisionDirection));
            if ((input < 0f && localCollisionDirection.y <= 0f) || (input > 0f && localCollisionDirection.y >= 0f) ||
                input == 0)
            {
                excavatorControl.frontBucketInput = (IsOn() && enabled && !isBlocked) ? input : 0f;
            }
            else
            {
                excavatorControl.frontBucketInput = (IsOn() && enabled && !isBlocked) ? input * HydraulicCompressionFactor(input) : 0f;
                AguilonActivatedInBucket = true;
            }
        }

        public void SetAguilonMode(bool _enable)
        {
            AguilonMode = _enable;
        }

        /// <summary>
        /// Every setter multiplies its input by this rate first; a rate of 0.5 halves an input of
        /// 1.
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

        public float GetBucketInput()
        {
            return excavatorControl.frontBucketInput;
        }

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

        public float BucketPosition
        {
            get { return excavatorControl.frontBucketPosition; }
        }

        public float SwingPosition
        {
            get { return excavatorControl.swingPosition; }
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

        public Quaternion BucketLocalRotation
        {
            get
            {
                return excavatorControl.frontBucketJoint.transform.localRotation;
            }
        }

        public bool IsBoomMoving()
        {
            // Counts as moving above 0.05 input magnitude, or when the last SetBoomInput met a
            // contact in its direction.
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

        public bool IsBucketMoving()
        {
            return Math.Abs(excavatorControl.frontBucketInput) >= 0.05f || AguilonActivatedInBucket;
        }

        private bool IsAguilonModeResolve()
        {
            if (isAguilonModeAlwaysActive)
            {
                return true;
            }
            return AguilonMode;
        }

        /// <summary>
        /// While false, every setter writes 0; BackhoeLoader turns this off for the front seat.
        /// </summary>
        public bool Enabled { get { return enabled; } set { enabled = value; } }

        private ExcavatorLoaderControl excavatorControl;
        private IEngine engine;
        private bool enabled = true;
        private bool isColliding;

        List<object> blockersList;

        /// <summary>
        /// Acts only when the contact state changes. While touching, each joint's input gravity
        /// becomes 100 and compression drops to 0.01, so the ramp in HydraulicCompressionFactor
        /// restarts. Leaving contact restores the saved gravities but leaves compression where it
        /// is.
        /// </summary>
        private void CollisionFriction(bool enable)
        {
            if (isColliding != enable)
            {
                excavatorControl.swingInputGravity = enable ? 100f : initialSwingGravityFactor;
                excavatorControl.armInputGravity = enable ? 100f : initialArmGravityFactor;
                excavatorControl.boomInputGravity = enable ? 100f : initialBoomGravityFactor;
                excavatorControl.frontBucketInputGravity = enable ? 100f : initialFrontBucketGravityFactor;
                if(enable)
                {
                    hydraulicsCompression = 0.01f;
                }
                isColliding = enable;
            }
        }

        private float RoundToZero(float value)
        {
            // Magnitudes of 0.1 or less become 0: 0.1 maps to 0 and 0.11 is kept.
            return Mathf.Abs(value) > 0.1f ? value : 0;
        }

        private Vector3 RoundToZero(Vector3 value)
        {
            return new Vector3(RoundToZero(value.x), RoundToZero(value.y), RoundToZero(value.z));
        }

        private float initialSwingGravityFactor;
        private float initialArmGravityFactor;
        private float initialBoomGravityFactor;
        private float initialFrontBucketGravityFactor;
        private bool isAguilonModeAlwaysActive;

        private float hydraulicsCompression = 1;
        private float _speedRate = 1f;
        private float HydraulicCompressionFactor(float input)
        {
            // Adds the input magnitude times frame time, clamps to 0..1, then stores and returns
            // the result. At full input from 0.01 it reaches 1 after about 0.99 s of calls. Boom,
            // arm and bucket share this value, so each of their calls in a frame adds to it.
            return hydraulicsCompression = Mathf.Clamp01(hydraulicsCompression + Math.Abs(input) * Time.deltaTime);
        }

        float _minDisplacement = 0.01f;

        private CollisionChecker[] shovelColliders;
        private Vector3 collisionDirection;

        /// <summary>
        /// The setters read collisionDirection as last stored here, so it is current for them only
        /// if this runs first in a frame. The averaged sum is normalized; with no contacts it stays
        /// zero and friction is switched off.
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
            if (collisionsCount > 0)
            {
                collisionDirection /= collisionsCount;
            }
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
