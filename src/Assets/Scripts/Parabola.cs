/*
 * Moves objectToMove toward targetPoint along a launched arc. Start runs SimulateProjectile, which
 * takes the inspector angle and gravity and derives the launch speed from the straight-line
 * distance with the level-ground range formula R = v² sin(2θ) / g. It splits that speed into x and
 * y parts and moves the object each frame until the flight time is used up. CalculateTrajectory
 * and CalculateAngle solve the reverse problem, an angle from a given speed, with g = 9.81.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Parabola : MonoBehaviour
{
    public Transform objectToMove;
    public Transform targetPoint;
    public float angle;
    public float velocity;
    public float gravity;

    private void Start()
    {
        StartCoroutine(SimulateProjectile());
    }
    IEnumerator CalculateTrajectory()
    {
        float elapsed = 0;
        float g = 9.81f;
        float v = velocity;
        float x = targetPoint.position.x - objectToMove.position.x;
        float y = targetPoint.position.y - objectToMove.position.y;
        // Discriminant of θ = atan((v² + √(v⁴ − g(g x² + 2 y v²))) / (g x)); the + root is the
        // higher arc. A negative value means the target is out of reach at this speed, and Sqrt
        // then returns NaN.
        float values = v * v * v * v - g * (g * (x * x) + 2 * y * (v * v));
        values = Mathf.Sqrt(values);
        angle = Mathf.Atan((v * v + values) / (g * x)) * Mathf.Rad2Deg;

        Vector3 final = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0);
        while (elapsed <= 2f)
        {
            elapsed += Time.deltaTime;
            objectToMove.position = final * elapsed/ 2f;
            yield return null;
        }

    }
    private void CalculateAngle()
    {
        float g = 9.81f;
        // Uses a fixed speed of 50, not the velocity field.
        float v = 50f;
        float x = targetPoint.position.x - objectToMove.position.x;
        float y = targetPoint.position.y - objectToMove.position.y;
        float values = v * v * v * v - g * (g * (x * x) + 2 * y * (v * v));
        values = Mathf.Sqrt(values);
        angle = Mathf.Atan((v * v + values) / (g * x)) * Mathf.Rad2Deg;
    }
    IEnumerator SimulateProjectile()
    {
        float target_Distance = Vector3.Distance(objectToMove.position, targetPoint.position);

        // distance / (sin 2θ / g) equals v², so its square root below is the launch speed.
        // Example: a distance of 10, gravity 9.81 and a 45° angle give v² = 98.1, v ≈ 9.9 and Vx =
        // Vy ≈ 7.0.
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * angle * Mathf.Deg2Rad) / gravity);

        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(angle * Mathf.Deg2Rad);
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(angle * Mathf.Deg2Rad);

        // With the example above the flight lasts 10 / 7.0 ≈ 1.43 s.
        float flightDuration = target_Distance / Vx;

        objectToMove.rotation = Quaternion.LookRotation(new Vector3(targetPoint.position.x, targetPoint.position.y, 0) - new Vector3(objectToMove.position.x, objectToMove.position.y, 0));

        float elapse_time = 0;

        while (elapse_time < flightDuration)
        {
            // Vy − gravity·t is the current vertical velocity, so each frame's world-space step
            // follows the arc.
            objectToMove.Translate(Vx * Time.deltaTime, (Vy - (gravity * elapse_time)) * Time.deltaTime, 0.0f, Space.World);
            elapse_time += Time.deltaTime;
            yield return null;
        }
    }
}
