// Stand-in of the VehicleControl car asset (and its CarDamage, an enable flag): while enabled,
// setInputs drives the car's Rigidbody: throttle along its forward with carPower, capped at
// LimitForwardSpeed (km/h), steering turns it, brake and handbrake slow it with brakePower.
using System;
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
    [Serializable]
    public class CarSetting
    {
        public float LimitForwardSpeed = 60f;
        public float LimitBackwardSpeed = 30f;
        public float carPower = 120f;
        public float brakePower = 8000f;
        public float steerSpeed = 60f;
    }

    [Serializable]
    public class CarSounds
    {
        public AudioSource IdleEngine;
    }

    public CarSetting carSetting = new CarSetting();
    public CarSounds carSounds = new CarSounds();
    public float accel, steer, brake, handbrake;
    /// <summary>The slowing of a rolling car with no throttle, m/s².</summary>
    public float rollingResistance = 2f;

    /// <summary>Throttle first, as the car asset takes them: throttle and steer -1..1, brakes 0..1.</summary>
    public void setInputs(float throttleInput, float steerInput, float brakeInput, float handbrakeInput)
    {
        accel = throttleInput;
        steer = steerInput;
        brake = brakeInput;
        handbrake = handbrakeInput;
    }

    void FixedUpdate()
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (!rb || rb.isKinematic)
            return;
        float dt = Time.deltaTime;
        Vector3 forward = transform.forward;
        float along = Vector3.Dot(rb.velocity, forward);
        float limit = (accel >= 0 ? carSetting.LimitForwardSpeed : carSetting.LimitBackwardSpeed) / 3.6f;
        if (accel != 0 && (Mathf.Abs(along) < limit || Mathf.Sign(along) != Mathf.Sign(accel)))
            along += accel * carSetting.carPower / 10f * dt;
        float stopping = ((brake + handbrake) * carSetting.brakePower / Mathf.Max(rb.mass, 1f) + (accel == 0 ? rollingResistance : 0)) * dt;
        along = Mathf.MoveTowards(along, 0, stopping);
        along = Mathf.Clamp(along, -carSetting.LimitBackwardSpeed / 3.6f, carSetting.LimitForwardSpeed / 3.6f);
        Vector3 velocity = rb.velocity - forward * Vector3.Dot(rb.velocity, forward);
        velocity.x *= 0.9f;
        velocity.z *= 0.9f;
        rb.velocity = velocity + forward * along;
        if (steer != 0 && Mathf.Abs(along) > 0.1f)
            transform.Rotate(0, steer * carSetting.steerSpeed * dt * Mathf.Clamp(along / 5f, -1f, 1f), 0);
    }
}

public class CarDamage : MonoBehaviour { }
