/*
 * Tests AICar speed control and WheelRotation by building cars with a Rigidbody, stepping frames
 * through Engine and reading currentSpeed and the body's velocity. A single Engine.Step call
 * checks the change made in one frame. Run turns seconds into a count of steps, so Run(2) is used
 * to bring a car up to its maximum speed.
 */
using System;
using UnityEngine;
using Xunit;

public class CarTests : SceneTest
{
    static AICar Car(bool canMove, float maxSpeed)
    {
        return Build<AICar>("AICar", car =>
        {
            car.gameObject.AddComponent<Rigidbody>();
            car.canMove = canMove;
            car.maxSpeed = maxSpeed;
        });
    }

    [Fact]
    public void SpeedRampsUpToMaxSpeedOnlyWhileTheCarCanMove()
    {
        AICar car = Car(true, 1f);
        AICar parked = Car(false, 1f);
        // A downward velocity is set first, so the test can see which velocity components the car
        // rewrites.
        car.GetComponent<Rigidbody>().velocity = new Vector3(0f, -2f, 0f);
        Engine.Step();
        // One step raises the speed from 0 to 0.1.
        Assert.Equal(0.1f, car.currentSpeed, 3);
        Run(0.1);
        Assert.Equal(0.2f, car.currentSpeed, 3);
        Run(2);
        Assert.Equal(1f, car.currentSpeed);
        // Once the speed reaches 1, y keeps its -2 and z becomes -1, the negated speed.
        Assert.Equal("(0.00, -2.00, -1.00)", car.GetComponent<Rigidbody>().velocity.ToString());
        // The parked car, with canMove false, gains no speed.
        Assert.Equal(0f, parked.currentSpeed);
    }

    [Fact]
    public void BoostGoesToMaxSpeedPlusTwentyThenBackToMaxSpeed()
    {
        AICar car = Car(true, 1f);
        Run(2);
        // The car is already at its maximum of 1, so the boost is expected to peak at 1 + 20 = 21
        // within 60 steps and then settle back to 1.
        car.OnSpeedUp();
        float peak = 0f;
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            peak = Math.Max(peak, car.currentSpeed);
        }
        Assert.Equal(21f, peak, 3);
        Assert.Equal(1f, car.currentSpeed);
    }

    [Fact]
    public void SlowDownLowersSpeedByStepsDownToTheFloorSetAtTheCall()
    {
        AICar car = Car(true, 30f);
        // The speed starts at the maximum of 30. After OnSlowDown, one step lowers it by 0.2 to
        // 29.8, and the lowest value over the next 300 steps is 10.
        car.currentSpeed = 30f;
        Engine.Step();
        car.OnSlowDown();
        Engine.Step();
        Assert.Equal(29.8f, car.currentSpeed, 3);
        float low = 30f;
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            low = Math.Min(low, car.currentSpeed);
        }
        Assert.Equal(10f, low, 2);

        AICar slow = Car(true, 1f);
        Run(2);
        // For a car at maximum speed 1, slowing down must never push the velocity's z above zero.
        slow.OnSlowDown();
        for (int i = 0; i < 100; i++)
        {
            Engine.Step();
            Assert.True(slow.GetComponent<Rigidbody>().velocity.z <= 0f);
        }
    }

    [Fact]
    public void ResetCarSpeedStopsTheCarAndRampsUpAgain()
    {
        AICar car = Car(true, 1f);
        Run(2);
        // The reset stops the car at once, and after it the same ramp of 0.1 per step applies.
        car.ResetCarSpeed();
        Assert.Equal(0f, car.currentSpeed);
        Engine.Step();
        Assert.Equal(0.1f, car.currentSpeed, 3);
        Run(2);
        Assert.Equal(1f, car.currentSpeed);
    }

    [Fact]
    public void WheelTurnsByTheTruncatedSpeedPlusOneEachFrame()
    {
        AICar car = Car(false, 10f);
        WheelRotation wheel = Build<WheelRotation>("Wheel", w => w.myCar = car);
        Engine.Step();
        Assert.Equal("(0.00, 0.00, 0.00)", wheel.transform.eulerAngles.ToString());
        car.currentSpeed = 3.7f;
        Engine.Step();
        Engine.Step();
        // Two frames at speed 3.7 turn the wheel by (3 + 1) * 2 = 8 degrees on x, read back
        // through eulerAngles as shown.
        Assert.Equal("(8.00, 180.00, 0.00)", wheel.transform.eulerAngles.ToString());
    }
}
