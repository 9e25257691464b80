/*
 * Drives three scenarios in turn, acting as both the frame loop and the physics. It sends Update
 * by hand, writes the values the physics would report straight into the VehicleBase data channels,
 * and reads results back through GetInteriorComponent. Rpm values go into the channels multiplied
 * by 1000, matching Engine.Rpm, which divides by 1000. Time is the only state shared between
 * scenarios; each scenario builds its own machine from Prefabs.
 */
using System;
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    // Plays Unity's part: builds the machines, sends Awake and Update, sets what the physics would report,
    // drives each job through GetInteriorComponent and prints what comes back.
    public static class Program
    {
        public static void Main()
        {
            // With one-second frames, each Update sent below counts as one second, as the printed
            // labels assume.
            Time.deltaTime = Time.unscaledDeltaTime = 1f;
            RunExcavatorLoader();
            RunBackhoeLoader();
            RunDumper();
        }

        private static void RunExcavatorLoader()
        {
            ExcavatorLoaderSettings settings = new ExcavatorLoaderSettings();
            settings.usesLevelCylinder = settings.areTracksBlockingBucketOpening = true;
            Vehicle machine = Prefabs.ExcavatorLoader(settings);
            VPHydraulicTrackedVehicleController physics = (VPHydraulicTrackedVehicleController)machine.VehicleBase;
            // Confirms that both objects Vehicle.Awake creates for this machine can be found.
            Console.WriteLine("Start: excavator loader " + (machine.GetInteriorComponent<IExcavatorLoader>() != null) +
                ", hydraulic rpm control " + (machine.GetInteriorComponent<IHydraulicRPMControl>() != null));

            IIgnitionController ignition = machine.GetInteriorComponent<IIgnitionController>();
            IHydraulicsPrelubrication prelubrication = machine.GetInteriorComponent<IHydraulicsPrelubrication>();
            // The loop sends Update to the root's components each frame, then prints the
            // prelubrication state and the Key input channel left after it.
            ignition.KeyStatus = IgnitionState.Ignite;
            for (int frame = 1; frame <= 8; frame++)
            {
                machine.gameObject.SendMessage("Update");
                int key = physics.data.Get(Channel.Input, InputData.Key);
                Console.WriteLine("Prelubrication: second " + frame + ", prelubricating " + prelubrication.IsPrelubricating + ", key input " + key);
                // A key input of 1 is Ignite reaching the physics. The script answers as a started
                // engine would: EngineWorking 1 and 800 rpm, which is Engine.idleRpm stored as
                // 800000.
                if (key == 1)
                {
                    physics.data.Set(Channel.Vehicle, VehicleData.EngineWorking, 1);
                    physics.data.Set(Channel.Vehicle, VehicleData.EngineRpm, 800 * 1000);
                }
            }
            // Back to On (0) once the cranking loop is over.
            ignition.KeyStatus = IgnitionState.On;

            IHydraulicRPMControl rpmControl = machine.GetInteriorComponent<IHydraulicRPMControl>();
            EnergyProvider energy = (EnergyProvider)physics.GetInternalObject(typeof(EnergyProvider));
            // HIGH_POWER mode, then the accelerator, then delivered energy. The 50 is half the
            // maxEnergy of 100 set in Prefabs, and it is reset to 0 before the idle loop.
            rpmControl.SetMode(HydraulicRPMControl.Mode.HIGH_POWER);
            Console.WriteLine("Rpm control: HIGH_POWER fast idle " + physics.fastIdleRpm);
            rpmControl.SetAccelerator(0.5f);
            Console.WriteLine("Rpm control: accelerator 0.5 throttle input " + physics.data.Get(Channel.Input, InputData.Throttle));
            energy.sensorDeliveredEnergy = 50f;
            rpmControl.UpdateHydraulicsRpmFeedback();
            Console.WriteLine("Rpm control: hydraulics working fast idle " + physics.fastIdleRpm);
            energy.sensorDeliveredEnergy = 0f;
            // UpdateIdlingMode(true) is called four times, once per simulated second, printing
            // IsIdling and fastIdleRpm after each call.
            for (int second = 1; second <= 4; second++)
            {
                rpmControl.UpdateIdlingMode(true);
                Console.WriteLine("Rpm control: idle mode second " + second + ", idling " + rpmControl.IsIdling + ", fast idle " + physics.fastIdleRpm);
            }

            IExcavatorLoader loader = machine.GetInteriorComponent<IExcavatorLoader>();
            ExcavatorLoaderControl control = physics.GetComponent<ExcavatorLoaderControl>();
            // Aguilon mode is switched on before the boom input. The printout reads autoLeveling
            // straight off ExcavatorLoaderControl to show what the call left on the component.
            loader.SetAguilonMode(true);
            loader.SetBoomInput(-0.8f);
            Console.WriteLine("Excavator loader: auto leveling " + control.autoLeveling + ", boom input -0.8 gives " + loader.GetBoomInput());
            // Index 1 is the rear bucket collider, and the upward normal plays the ground.
            // CheckCollisions runs before the boom input is set again and read back.
            Collide(machine, 1, new Vector3(0f, 1f, 0f));
            loader.CheckCollisions();
            loader.SetBoomInput(-0.8f);
            Console.WriteLine("Excavator loader: boom into the ground gives " + loader.GetBoomInput() + ", moving " + loader.IsBoomMoving() + ", gravity " + control.boomInputGravity);
            // Speed 2000 makes Tracks.AreTracksMoving true and Speed 0 makes it false, so the two
            // pedal readings differ only in whether the tracks move.
            physics.data.Set(Channel.Vehicle, VehicleData.Speed, 2000);
            loader.SetFrontBucketInput(1f);
            Console.WriteLine("Excavator loader: open pedal while the tracks move " + loader.GetOpenBucketPedal());
            physics.data.Set(Channel.Vehicle, VehicleData.Speed, 0);
            loader.SetFrontBucketInput(1f);
            Console.WriteLine("Excavator loader: open pedal at rest " + loader.GetOpenBucketPedal());

            IGrillDryControl dryer = machine.GetInteriorComponent<IGrillDryControl>();
            dryer.SetDryer(true);
            Console.WriteLine("Grill dryer: drying " + dryer.GrillsAreDrying());
        }

        private static void RunBackhoeLoader()
        {
            // Without settings, this machine gets an Excavator. EngineWorking is set before any
            // input is given.
            Vehicle machine = Prefabs.BackhoeLoader();
            machine.VehicleBase.data.Set(Channel.Vehicle, VehicleData.EngineWorking, 1);
            IBackhoeLoader backhoe = machine.GetInteriorComponent<IBackhoeLoader>();
            IExcavator arm = machine.GetInteriorComponent<IExcavator>();
            IWheelLoader frontArm = machine.GetInteriorComponent<IWheelLoader>();
            CargoManager cargo = machine.GetComponent<CargoManager>();
            Console.WriteLine("Backhoe loader: back arm enabled " + arm.Enabled + ", front arm enabled " + frontArm.ArmEnabled);
            // The seat goes back, front, then back again, with the enabled arms and the
            // CargoManager.Anchor name printed along the way. It ends at back for the arm calls
            // below.
            backhoe.SetSeatPosition(BackhoeLoader.SeatPositionType.back);
            Console.WriteLine("Backhoe loader: seat back, back arm enabled " + arm.Enabled + ", front arm enabled " + frontArm.ArmEnabled + ", cargo at " + cargo.Anchor.gameObject.name);
            backhoe.SetSeatPosition(BackhoeLoader.SeatPositionType.front);
            Console.WriteLine("Backhoe loader: seat front, cargo at " + cargo.Anchor.gameObject.name);
            backhoe.SetSeatPosition(BackhoeLoader.SeatPositionType.back);

            // The speed rate is set before the inputs, so both readings are taken under 0.5.
            arm.SetSpeedRate = 0.5f;
            arm.SetSwingInput(1f);
            arm.SetBucketInput(1f);
            Console.WriteLine("Excavator: speed rate 0.5, swing 1 gives " + arm.GetSwingInput() + ", bucket 1 gives " + arm.GetBucketInput());
            // Index 0 is the front bucket collider, with a normal along world +x. With the root
            // turned 180 degrees, that is about -x in the machine's own frame.
            Collide(machine, 0, new Vector3(1f, 0f, 0f));
            arm.CheckCollisions();
            arm.SetSwingInput(1f);
            Console.WriteLine("Excavator: swing into the wall gives " + arm.GetSwingInput() + ", moving " + arm.IsSwingMoving());
            // The machine itself is passed as the blocker object.
            arm.SetBlocked(machine, true);
            arm.SetSwingInput(-1f);
            Console.WriteLine("Excavator: blocked, swing away gives " + arm.GetSwingInput());
        }

        private static void RunDumper()
        {
            Vehicle machine = Prefabs.Dumper();
            machine.VehicleBase.data.Set(Channel.Vehicle, VehicleData.EngineWorking, 1);
            // 2000 rpm is Engine.maxRpm, stored as 2000000 to match Engine.Rpm's division by 1000.
            machine.VehicleBase.data.Set(Channel.Vehicle, VehicleData.EngineRpm, 2000 * 1000);
            IDumper dumper = machine.GetInteriorComponent<IDumper>();
            DumperControl control = machine.VehicleBase.GetComponent<DumperControl>();
            dumper.SetDumpInput(1f);
            Console.WriteLine("Dumper: input 1 at max rpm gives input " + control.input + ", rate " + control.rate + ", position " + dumper.DumpPosition);
        }

        // What the physics reports while a collider touches an obstacle.
        private static void Collide(Vehicle machine, int collider, Vector3 normal)
        {
            // A single contact, so CollisionChecker's mean normal equals this normal.
            ContactPoint contact = new ContactPoint();
            contact.normal = normal;
            Collision collision = new Collision();
            collision.contacts = new[] { contact };
            // SendMessage also finds the private OnCollisionStay handler. Colliders are listed
            // depth-first from the physics object, so 0 is the front bucket collider and 1 the
            // rear.
            machine.VehicleBase.GetComponentsInChildren<CollisionChecker>()[collider].gameObject.SendMessage("OnCollisionStay", collision);
        }
    }
}
