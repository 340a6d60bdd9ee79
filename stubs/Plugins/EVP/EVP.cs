// Stand-in of the EVP vehicle asset: the controller holds its inputs, drives its Rigidbody by them and
// reports its speed from it; the audio and visuals hold their state and derive gear and RPM from the speed; the manager
// cycles its vehicles and camera modes. Written from the scripts' calls.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float throttleInput, brakeInput, steerInput;
        public bool sportsMode;
        public float maxSpeed = 30f, acceleration = 6f, brakeDeceleration = 12f, steerRate = 60f;

        /// <summary>Throttle pushes along the car's forward (a sports mode a third harder), brake slows it, steer turns it.</summary>
        void FixedUpdate()
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            if (!rb || rb.isKinematic)
                return;
            float dt = Time.deltaTime;
            float along = Vector3.Dot(rb.velocity, transform.forward);
            along += Mathf.Clamp(throttleInput, -1f, 1f) * acceleration * (sportsMode ? 1.33f : 1f) * dt;
            along = Mathf.MoveTowards(along, 0, Mathf.Clamp01(brakeInput) * brakeDeceleration * dt);
            along = Mathf.Clamp(along, -maxSpeed / 3, maxSpeed);
            rb.velocity = transform.forward * along + Vector3.up * rb.velocity.y;
            if (Mathf.Abs(along) > 0.1f)
                transform.Rotate(0, steerInput * steerRate * dt * Mathf.Clamp(along / 5f, -1f, 1f), 0);
        }

        /// <summary>Forward speed in m/s.</summary>
        public float speed
        {
            get
            {
                Rigidbody rb = GetComponent<Rigidbody>();
                return rb ? Vector3.Dot(rb.velocity, transform.forward) : 0f;
            }
        }

        public void SportsModeStatus(bool status)
        {
            sportsMode = status;
        }
    }

    public class VehicleAudio : MonoBehaviour
    {
        public float gearSpeed = 8f;
        public int gearCount = 5;

        public void MuteSound(bool mute)
        {
            foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
                source.mute = mute;
        }

        /// <summary>1 to gearCount, one gear each gearSpeed m/s; 0 when standing, -1 reversing.</summary>
        public int simulatedGear
        {
            get
            {
                VehicleController vehicle = GetComponent<VehicleController>();
                float v = vehicle ? vehicle.speed : 0f;
                if (v < -0.5f)
                    return -1;
                if (v < 0.5f)
                    return 0;
                return Mathf.Min(gearCount, 1 + (int)(v / gearSpeed));
            }
        }
    }

    public class VehicleVisuals : MonoBehaviour
    {
        public float idleRpm = 800f, maxRpm = 6500f;
        public bool wipers, headLights, hazard, leftIndicator, rightIndicator;
        public int headLightsMode;

        /// <summary>Idle plus the share of the current gear's speed band.</summary>
        public float getRPM()
        {
            VehicleController vehicle = GetComponent<VehicleController>();
            VehicleAudio audio = GetComponent<VehicleAudio>();
            float v = vehicle ? Mathf.Abs(vehicle.speed) : 0f;
            float band = audio ? audio.gearSpeed : 8f;
            float within = v < 0.5f ? 0f : (v % band) / band;
            return idleRpm + within * (maxRpm - idleRpm);
        }

        public void EnableWipers(bool enable) => wipers = enable;

        public void EnableHeadLights(bool enable, int mode)
        {
            headLights = enable;
            headLightsMode = mode;
        }

        public void SetHazardIndicators(bool enable) => hazard = enable;
        public void SetLeftIndicator(bool enable) => leftIndicator = enable;
        public void SetRightIndicator(bool enable) => rightIndicator = enable;
    }

    public class VehicleCameraController : MonoBehaviour
    {
        public int cameraMode;
        public int modeCount = 3;

        public void NextCameraMode()
        {
            cameraMode = (cameraMode + 1) % modeCount;
        }
    }

    public class VehicleManager : MonoBehaviour
    {
        public VehicleController[] vehicles = new VehicleController[0];
        public int defaultVehicle;
        public VehicleCameraController cameraController;

        /// <summary>Activates the next vehicle of the list and deactivates the others.</summary>
        public void SelectNextVehicle()
        {
            if (vehicles.Length == 0)
                return;
            defaultVehicle = (defaultVehicle + 1) % vehicles.Length;
            for (int i = 0; i < vehicles.Length; i++)
                if (vehicles[i])
                    vehicles[i].gameObject.SetActive(i == defaultVehicle);
        }
    }
}
