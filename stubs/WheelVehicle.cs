// Stand-in for the third-party car controller VehicleBehaviour.WheelVehicle: only the member the game calls.
using UnityEngine;

namespace VehicleBehaviour
{
    public class WheelVehicle : MonoBehaviour
    {
        public bool IsPlayer = true;
    }
}
