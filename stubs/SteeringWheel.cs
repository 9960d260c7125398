// Stand-in for the on-screen steering wheel, a touch control: it holds the angle that the player's
// touch turned it to (the console's `wheel` command sets it).
using UnityEngine;

public class SteeringWheel : MonoBehaviour
{
    public float maximumSteeringAngle = 180;
    public float angle;

    public float GetClampedValue() => System.Math.Clamp(angle / maximumSteeringAngle, -1f, 1f);

    public override string ToString() => $"SteeringWheel angle={angle}";
}
