/*
 * Contract for a digging arm of swing, boom, arm and bucket. It has an input setter and getter per
 * joint, position and local-rotation read-outs, motion checks, a write-only speed rate and an
 * Enabled switch. Vehicle.Awake adds an Excavator when the physics object has an
 * ExcavatorLoaderControl and no settings were given.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IExcavator
    {
        bool AguilonMode { get; }
        void SetAguilonModeAlwaysActive(bool enable);
        void SetSwingInput(float input);
        void SetBoomInput(float input);
        void SetArmInput(float input);
        void SetBucketInput(float input);
        void SetAguilonMode(bool _enable);
        float SetSpeedRate { set; }
        float GetSwingInput();
        float GetBoomInput();
        float GetArmInput();
        float GetBucketInput();
        float BoomPosition { get; }
        float ArmPosition { get; }
        float BucketPosition { get; }
        float SwingPosition { get; }
        Quaternion SwingLocalRotation { get; }
        Quaternion BoomLocalRotation { get; }
        Quaternion ArmLocalRotation { get; }
        Quaternion BucketLocalRotation { get; }
        bool IsBoomMoving();
        bool IsArmMoving();
        bool IsSwingMoving();
        bool IsBucketMoving();
        bool Enabled { get; set; }
        void CheckCollisions();
        void SetBlocked(object blocker, bool blocked);
    }
}
