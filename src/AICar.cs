/*
 * Drives a car toward negative z at currentSpeed. Coroutines raise or lower currentSpeed step by
 * step, and FixedUpdate clamps it between a floor and a ceiling that depend on whether a boost or
 * a slowdown is running. SpeedIncrementer brings the car back up to maxSpeed. OnSpeedUp and
 * OnSlowDown start the boost and the slowdown. The coroutines only change speed while canMove is
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AICar : MonoBehaviour {

    public bool canMove;

    Rigidbody rigidBody;
    public float currentSpeed;

    bool isSpeedUp;
    bool isSlowDown;

    public float speedUpDuration;
    public float slowDownDuration;

    /// <summary>
    /// Floor for the clamp during a slowdown. OnSlowDown sets it to 20 below the current speed,
    /// never below zero: from 25 the floor is 5.
    /// </summary>
    float minSlowDown;//min speed car will slowdown to

    public float maxSpeed = 1f;

    bool isIncrementingSpeed;

    // Use this for initialization
    void Start ()
    {
        rigidBody = GetComponent<Rigidbody>();
        // Ramps up from zero to maxSpeed. With the default maxSpeed of 1 that takes about ten
        // steps of 0.1, roughly one second.
        StartCoroutine(SpeedIncrementer());
        isSpeedUp = false;
        isSlowDown = false;
    }
	
	void FixedUpdate ()
    {

        if (canMove)
        {
            // The boost check comes first, so if both flags are set the raised ceiling of maxSpeed
            // + 20 applies. Once the boost ends, the next call clamps speed back down to maxSpeed
            // at once.
            if (isSpeedUp)
            {
                currentSpeed = Mathf.Clamp(currentSpeed, 0f, (maxSpeed + 20f));
            }
            else if (isSlowDown)
            {
                currentSpeed = Mathf.Clamp(currentSpeed, minSlowDown, maxSpeed);
            }
            else
            {
                currentSpeed = Mathf.Clamp(currentSpeed, 0f, maxSpeed);
            }

            // Zeroes x and keeps y so gravity still acts on the car.
            rigidBody.velocity = new Vector3(0f,rigidBody.velocity.y, -1f*currentSpeed);
        }    
        
        // Restarts the ramp when the car is nearly stopped, for example after ResetCarSpeed,
        // unless a ramp is already running.
        if( currentSpeed <= 0.5f && ! isIncrementingSpeed)
        {
            StopCoroutine(SpeedIncrementer());
            StartCoroutine(SpeedIncrementer());
        }

    }

    public void ResetCarSpeed()
    {
        currentSpeed = 0f;
    }
    IEnumerator SpeedIncrementer()
    {
        isIncrementingSpeed = true;
        while (currentSpeed < maxSpeed)
        {
            if (canMove)
            {
                currentSpeed += 0.1f;
            }
            yield return new WaitForSeconds(0.1f);
        }
        isIncrementingSpeed = false;
        yield return null;
    }

    IEnumerator SpeedBooster()
    {
        isSpeedUp = true;
        // The target is 20 above maxSpeed, reached in steps of 0.5 every 0.01 s: from a maxSpeed
        // of 1 that takes 40 steps.
        float mymax = maxSpeed + 20f;
        while (currentSpeed < mymax)
        {
            if (canMove)
            {
                currentSpeed += 0.5f;
            }
            yield return new WaitForSeconds(0.01f);
        }
        isSpeedUp = false;
        yield return null;
    }

    IEnumerator SpeedDecreaser()
    {
        isSlowDown = true;
        float mymin = Mathf.Max(currentSpeed - 20f, 0f);
        while (currentSpeed > mymin)
        {
            if (canMove)
            {
                currentSpeed -= 0.1f;
            }
            yield return new WaitForSeconds(0.01f);
        }
        isSlowDown = false;
        yield return null;
    }

    public void OnSpeedUp()
    {
        StopCoroutine("SpeedBooster");
        StartCoroutine("SpeedBooster");
    }

    public void OnSlowDown()
    {
        minSlowDown = Mathf.Max(currentSpeed - 20f, 0f);
        StopCoroutine("SpeedDecreaser");
        StartCoroutine("SpeedDecreaser");
    }
}
