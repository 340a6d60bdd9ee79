using UnityEngine;
// - ReSharper disable All
namespace CarDerby2017{
#pragma warning disable 0649
/// <summary>
/// FreeWalk is 0 and the default; append new modes to keep saved values valid.
/// </summary>
[System.Serializable]
public enum PersonMode{FreeWalk, WalkTowardsCar, Drive, Busy, Combat};//what i will be carrying out
}
// - ReSharper restore All
