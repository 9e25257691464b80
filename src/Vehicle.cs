/*
 * Gathers a machine's interior components into one list that GetInteriorComponent<T> searches by
 * type. The list holds every MonoBehaviour in the object tree plus the plain objects Awake creates
 * for the machine. Awake must run after all parts are attached, since it collects only once.
 * VehicleBase is looked up anew in the tree on each access; if there is none, Awake fails on its
 * first use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class Vehicle : MonoBehaviour
    {
        public ExcavatorLoaderSettings excavatorLoaderSettings;
        private List<object> interiorComponents = new List<object>();

        public VehicleBase VehicleBase
        {
            get { return GetComponentInChildren<VehicleBase>(); }
        }

        void Awake()
        {
            // Lists the root's components first, then the children depth-first, so FirstOrDefault
            // prefers the root's.
            interiorComponents.AddRange(GetComponentsInChildren<MonoBehaviour>(true));
            if (VehicleBase.GetComponent<ExcavatorLoaderControl>() != null)
            {
                interiorComponents.Add(excavatorLoaderSettings != null ? new ExcavatorLoader(excavatorLoaderSettings) : new Excavator());
            }
            if (VehicleBase is VPHydraulicTrackedVehicleController)
            {
                interiorComponents.Add(new HydraulicRPMControl());
            }
            // Physics-reliant objects get the VehicleBase first, then vehicle-reliant objects get
            // this Vehicle; an object implementing both gets both.
            foreach (IVehiclePhysicsReliant reliant in interiorComponents.OfType<IVehiclePhysicsReliant>())
            {
                reliant.SetVehiclePhysics(VehicleBase);
            }
            foreach (IVehicleReliant reliant in interiorComponents.OfType<IVehicleReliant>())
            {
                reliant.SetVehicle(this);
            }
            // These run after the two wiring loops, so whatever they return is not passed through
            // SetVehiclePhysics or SetVehicle here. A null result is not added.
            AddIfNotNull(Dumper.CreateIfDumper(this));
            AddIfNotNull(BackhoeLoader.CreateIfBackhoeLoader(this));
        }

        private void AddIfNotNull(object component)
        {
            if (component != null)
            {
                interiorComponents.Add(component);
            }
        }

        public T GetInteriorComponent<T>()
        {
            // Returns the first match in list order, or default(T), which is null for interfaces,
            // when nothing matches.
            return interiorComponents.OfType<T>().FirstOrDefault();
        }
    }
}
