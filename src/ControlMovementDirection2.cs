/*
 * Bit-flag movement axes; Both sets both bits, giving the value 3.
 */
using UnityEngine;

[System.Flags]
 public enum ControlMovementDirection2 
{ 
 Horizontal = 1 << 0,
 Vertical= 1 << 1,
 Both = Horizontal|Vertical,
  
  
  
}
