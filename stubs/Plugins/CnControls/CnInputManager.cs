// Stand-in of the CnControls on-screen controls: the axes and buttons that the on-screen stick and
// buttons set, here set by the host. GetButtonDown is true only in the frame of the press.
using System.Collections.Generic;
using UnityEngine;

public static class CnInputManager
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static readonly Dictionary<string, int> pressedInFrame = new Dictionary<string, int>();

    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

    public static bool GetButtonDown(string buttonName) => pressedInFrame.TryGetValue(buttonName, out int frame) && frame == Time.frameCount;

    /// <summary>The host's setters: the stick's axis, and a button pressed for the next frame.</summary>
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;

    public static void PressButton(string buttonName) => pressedInFrame[buttonName] = Time.frameCount + 1;

    /// <summary>Lets go of the stick and every button, as at the player's start.</summary>
    public static void Clear()
    {
        axes.Clear();
        pressedInFrame.Clear();
    }
}
