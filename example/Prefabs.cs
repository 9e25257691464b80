/*
 * Builds the three demo machines entirely in code. Machine gives each the same skeleton: a root
 * holding Vehicle and Engine, and a "physics" child holding the VehicleBase type. The public
 * methods then add that machine's own parts, AddArm hangs the joint chain under the physics
 * object, and Instantiate comes last. The order matters because Vehicle.Awake collects components
 * only once, so anything added after Instantiate never reaches GetInteriorComponent.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    // Builds each machine's objects as its prefab would, then sends Awake as Unity does on instantiating it.
    public static class Prefabs
    {
        /// <summary>
        /// The non-null settings make Vehicle.Awake build an ExcavatorLoader rather than an
        /// Excavator. The hydraulic tracked controller makes it add a HydraulicRPMControl.
        /// </summary>
        public static Vehicle ExcavatorLoader(ExcavatorLoaderSettings settings)
        {
            GameObject root = Machine<VPHydraulicTrackedVehicleController>("excavator loader", settings);
            root.AddComponent<Tracks>();
            root.AddComponent<HydraulicsPrelubrication>();
            root.AddComponent<IgnitionController>();
            root.AddComponent<GrillDryControl>();
            // The cast assumes GetInternalObject gives an EnergyProvider for that type; Program
            // later writes sensorDeliveredEnergy into this same object.
            VehicleBase physics = root.GetComponent<Vehicle>().VehicleBase;
            ((EnergyProvider)physics.GetInternalObject(typeof(EnergyProvider))).maxEnergy = 100f;
            // The arm goes on the VehicleBase's object, not the root, because Vehicle.Awake looks
            // for ExcavatorLoaderControl there.
            AddArm(physics.gameObject);
            return Instantiate(root);
        }

        public static Vehicle BackhoeLoader()
        {
            // With no settings, Vehicle.Awake pairs the arm with a plain Excavator.
            GameObject root = Machine<VehicleBase>("backhoe loader", null);
            // Half a turn about y. Part rotations compose with it, so with identity local
            // rotations any part's InverseTransformDirection maps world (1, 0, 0) to about (-1, 0,
            // 0).
            root.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            root.AddComponent<WheelLoader>();
            root.AddComponent<CargoManager>();
            // Both switchers are children of the root, beside the CargoManager; Program tells the
            // current anchor apart only by these object names.
            Child(root.transform, "back anchor").AddComponent<CargoAnchorSwitcher>().transform.position = new Vector3(0f, 1f, 2f);
            Child(root.transform, "front anchor").AddComponent<CargoAnchorSwitcher>().transform.position = new Vector3(0f, 1f, -2f);
            AddArm(root.GetComponent<Vehicle>().VehicleBase.gameObject);
            return Instantiate(root);
        }

        public static Vehicle Dumper()
        {
            GameObject root = Machine<VehicleBase>("dumper", null);
            GameObject physics = root.GetComponent<Vehicle>().VehicleBase.gameObject;
            // There is no AddArm here, so Vehicle.Awake adds neither Excavator nor ExcavatorLoader
            // for the dumper.
            DumperControl dumperControl = physics.AddComponent<DumperControl>();
            dumperControl.rate = 0.5f;
            dumperControl.dumpBodyJoint = Child(physics.transform, "dump body").transform;
            return Instantiate(root);
        }

        /// <summary>
        /// TPhysics picks the VehicleBase subtype, and new() is required by AddComponent. Settings
        /// are stored before Awake runs, which is when Vehicle reads them.
        /// </summary>
        private static GameObject Machine<TPhysics>(string name, ExcavatorLoaderSettings settings) where TPhysics : VehicleBase, new()
        {
            GameObject root = new GameObject(name);
            root.AddComponent<Vehicle>().excavatorLoaderSettings = settings;
            root.AddComponent<Engine>();
            Child(root.transform, "physics").AddComponent<TPhysics>();
            return root;
        }

        private static void AddArm(GameObject physics)
        {
            ExcavatorLoaderControl control = physics.AddComponent<ExcavatorLoaderControl>();
            control.swingInputGravity = control.boomInputGravity = control.armInputGravity = 3f;
            control.frontBucketInputGravity = control.rearBucketInputGravity = 3f;
            // Each joint is nested under the previous one, so a bucket's Transform.rotation
            // composes swing, boom and arm.
            control.swingJoint = Child(physics.transform, "swing").transform;
            control.boomJoint = Child(control.swingJoint, "boom").transform;
            control.armJoint = Child(control.boomJoint, "arm").transform;
            control.frontBucketJoint = Child(control.armJoint, "front bucket").transform;
            control.rearBucketJoint = Child(control.armJoint, "rear bucket").transform;
            // The front collider is added before the rear, so a depth-first
            // GetComponentsInChildren lists it at index 0 and the rear at 1; Program.Collide picks
            // colliders by these indices.
            Child(control.frontBucketJoint, "front bucket collider").AddComponent<CollisionChecker>();
            Child(control.rearBucketJoint, "rear bucket collider").AddComponent<CollisionChecker>();
        }

        private static GameObject Child(Transform parent, string name)
        {
            // The child starts at position zero with identity rotation.
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent);
            return child;
        }

        private static Vehicle Instantiate(GameObject root)
        {
            // Awake goes only to the root's own components, since SendMessage stays on one object;
            // Vehicle.Awake then reaches the whole tree.
            root.SendMessage("Awake");
            return root.GetComponent<Vehicle>();
        }
    }
}
