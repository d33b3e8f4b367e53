// Stand-in for the RCC car controller package: only the members the game calls. Driving, physics,
// the car's sound and the camera's following are not rebuilt.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;

    public void StopCarSound() { }

    public void ResumeCarSound() { }
}

public class RCC_Camera : MonoBehaviour
{
    /// <summary>
    /// Takes the car under control to follow; the following is not rebuilt.
    /// </summary>
    public void SetCar() { }
}

public class RCC_Settings
{
    public static readonly RCC_Settings Instance = new RCC_Settings();
    public ControllerType controllerType;

    public enum ControllerType { Keyboard, Mobile }
}
