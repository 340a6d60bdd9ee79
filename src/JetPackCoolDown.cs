/*
 * Drives an energy bar whose value is kept directly in the Image's fillAmount, refilling and
 * draining it on repeating timers about 15 times a second. OnEnable computes each rate as 1 over
 * its configured time, and each tick adds or removes one fifteenth of that rate.
 * StartConsumptionLoop and StopConsumptionLoop switch between draining and refilling.
 */
using UnityEngine;
using UnityEngine.UI;

public class JetPackCoolDown : MonoBehaviour
{

    public float EnergyRestoreTime;
    public float EnergyConsumptionTime;
    public Image RefillBar;
    public float FillRate;
    public float ConsumeRate;
    public bool IsRefillEnabled;
    public float UseableThreshold = 1;
    private void OnEnable()
    {
        IsRefillEnabled = true;
        // With EnergyRestoreTime 2, FillRate is 0.5, and each 0.0667 s tick adds 0.5/15, about
        // 0.033, so an empty bar fills in about 2 s; a time of zero gives an infinite rate.
        FillRate = 1f / EnergyRestoreTime;
        ConsumeRate = 1f / EnergyConsumptionTime;
        RefillBar.enabled = true;
        RefillBar.fillAmount = 1;
        StartNormalRefill();
    }
    public float Energy
    {
        get
        {
            return RefillBar.fillAmount;
        }
    }

    public void StartNormalRefill()
    {
        if (!IsInvoking("AddToBar"))
            InvokeRepeating("AddToBar", 0.0667f, 0.0667f);
    }
    public void UseEnergy()
    {
       
            // Empties the bar at once and pauses refilling; AddToBar keeps ticking but adds
            // nothing until IsRefillEnabled is set again.
            RefillBar.fillAmount = 0;
        IsRefillEnabled = false;
       


    }
    public bool IsEnergyBarEmpty
    {
        get { return RefillBar.fillAmount < 0.01f; }
    }
    public void StartConsumptionLoop()
    {
        if (!IsInvoking("ConsumeEnergy"))
            InvokeRepeating("ConsumeEnergy", 0.0667f, 0.0667f);
    }
    public void StopConsumptionLoop()
    {
        IsRefillEnabled = true;
        if (IsInvoking("ConsumeEnergy"))
        {
            CancelInvoke("ConsumeEnergy");
            StartNormalRefill();
        }
    }
    public void ConsumeEnergy()
    {
        IsRefillEnabled = false;
        RefillBar.fillAmount -= (ConsumeRate/15);
        if (IsEnergyBarEmpty)
        {
            // Draining stops when the bar is nearly empty, but refilling stays off until
            // StopConsumptionLoop runs.
            CancelInvoke("ConsumeEnergy");

           
        }
    }

    public bool CanUseSuperPower()
    {
        // With the default UseableThreshold of 1, only a full bar allows use.
        return RefillBar.fillAmount >= UseableThreshold;
    }
    public void AddToBar()
    {
        if (IsRefillEnabled)
        {
            // Image clamps fillAmount to the range 0 to 1, so ticks on a full bar leave it at 1.
            RefillBar.fillAmount += FillRate/15;
        }
        
    }

}
