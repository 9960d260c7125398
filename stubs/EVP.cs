// Stand-in for the EVP vehicle physics package: there is no physics here, so the vehicle controller
// only holds the inputs it is given, and the camera controller puts the camera on its target.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float throttleInput, steerInput, brakeInput, handbrakeInput;
        public override string ToString() =>
            $"VehicleController throttle={throttleInput} steer={steerInput} brake={brakeInput} handbrake={handbrakeInput}";
    }

    public class VehicleCameraController : MonoBehaviour
    {
        public class SmoothFollowSettings
        {
            public bool followVelocity = true;
        }

        public Transform target;
        public SmoothFollowSettings smoothFollowSettings = new SmoothFollowSettings();

        /// <summary>Puts the camera's pose on its target's.</summary>
        public void DoSmoothFollow()
        {
            if (target == null) return;
            transform.position = target.position;
            transform.rotation = target.rotation;
        }

        void Update() => DoSmoothFollow();

        public override string ToString() =>
            $"{base.ToString()} target={target?.gameObject.name} followVelocity={smoothFollowSettings.followVelocity}";
    }
}
