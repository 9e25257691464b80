/*
 * Contract for an arm carrying both a front and a rear bucket. It offers per-joint inputs,
 * positions and local rotations, plus open and close bucket pedal readings and an opening check.
 * Vehicle.Awake adds an ExcavatorLoader built from the machine's settings when they are non-null
 * and the physics object has an ExcavatorLoaderControl. Program reads GetOpenBucketPedal after
 * SetFrontBucketInput, once with the tracks moving and once at rest.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IExcavatorLoader
    {
        bool AguilonMode { get; }
        void SetSwingInput(float input);
        void SetBoomInput(float input);
        void SetArmInput(float input);
        void SetRearBucketInput(float input);
        void SetFrontBucketInput(float input);
        void SetAguilonMode(bool _enable);
        float SetSpeedRate { set; }
        float GetSwingInput();
        float GetBoomInput();
        float GetArmInput();
        float GetRearBucketInput();
        float GetFrontBucketInput();
        float BoomPosition { get; }
        float ArmPosition { get; }
        float FrontBucketPosition { get; }
        float RearBucketPosition { get; }
        float SwingPosition { get; }
        float GetOpenBucketPedal();
        float GetCloseBucketPedal();
        Quaternion SwingLocalRotation { get; }
        Quaternion BoomLocalRotation { get; }
        Quaternion ArmLocalRotation { get; }
        Quaternion FrontBucketLocalRotation { get; }
        Quaternion RearBucketLocalRotation { get; }
        bool IsBoomMoving();
        bool IsArmMoving();
        bool IsSwingMoving();
        bool IsBucketMoving();
        bool IsBucketOpening();
        bool Enabled { get; set; }
        void CheckCollisions();
        void SetBlocked(object blocker, bool blocked);
    }
}
