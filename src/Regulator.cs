/*
 * Fixed-period timer. IsReady adds the elapsed time and returns true once the total reaches the
 * period, then starts over from zero.
 */
using UnityEngine;

public class Regulator
{
    private float timeStep;

    private float timePeriod;

    private float timePeriodInverse;

    public Regulator() {
        this.timePeriod = 1f;
        this.timePeriodInverse = 1f;
        this.timeStep = 0f;
    }
    public Regulator(float timePeriod) {
        this.timePeriod = timePeriod;
        this.timePeriodInverse = 1f / timePeriod;
        this.timeStep = 0f;
    }
    public void Reset() {
        this.timeStep = 0f;
    }
    public void ForceReady() {
        // Goes past the period, so the next IsReady call returns true whatever delta it is given.
        this.timeStep = this.timePeriod + 1f;
    }

    public void SetTimePeriod(float timePeriod) {
        this.timePeriod = timePeriod;
        this.timePeriodInverse = 1f / timePeriod;
    }
    public float GetNormalizedTime() {
        return (this.timeStep * this.timePeriodInverse);
    }
    public float GetTime() {
        return this.timeStep;
    }
    public bool IsReady(float deltaTime) {
        this.timeStep += deltaTime;
        if (this.timeStep >= this.timePeriod) {
            // The overshoot is dropped. With period 1 and steps of 0.6, the second call fires and
            // leaves 0 instead of 0.2.
            this.timeStep = 0f;
            return true;
        }
        return false;
    }
}
