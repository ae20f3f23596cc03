// Stand-in for the vehicle physics kit (EVP). No physics: each frame the speed moves toward the top
// speed times the "Vertical" touch axis and the front wheel steers by the top steer angle times the
// "Horizontal" axis; the audio part derives its simulated gear from the speed.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace EVP
{
    public class WheelData
    {
        public float steerAngle;
    }

    public class VehicleController : MonoBehaviour
    {
        public float topSpeed = 100;
        public float acceleration = 20;
        public float topSteerAngle = 30;
        public float speed;
        public WheelData[] wheelData = { new WheelData() };

        void Update()
        {
            speed = Mathf.MoveTowards(speed, topSpeed * Axis("Vertical"), acceleration * Time.deltaTime);
            wheelData[0].steerAngle = topSteerAngle * Axis("Horizontal");
        }

        static float Axis(string name) => CrossPlatformInputManager.VirtualAxisReference(name)?.GetValue ?? 0;
    }

    public class VehicleAudio : MonoBehaviour
    {
        public float gearStep = 10;
        public int simulatedGear;

        void Update() => simulatedGear = (int)(Mathf.Abs(GetComponent<VehicleController>().speed) / gearStep);
    }
}
