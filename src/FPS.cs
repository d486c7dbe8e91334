/*
 * Shows an averaged frame rate on the attached UILabel, refreshed every updateInterval seconds.
 * The text is red below 20, yellow below 30 and green otherwise.
 */
using System;
using UnityEngine;

public class FPS : MonoBehaviour {
    public float updateInterval = 0.5f;
    private float accum;
    private int frames;
    private float timeleft;
    private UILabel label;

    private void Start() {
        this.label = base.GetComponent<UILabel>();
        this.timeleft = this.updateInterval;
    }
    private void setFpsText(float fps) {
        this.label.text = "FPS:" + String.Format("{0:F2}", fps);
    }

    private void Update() {
        this.timeleft -= Time.deltaTime;
        // Adds instantaneous frames-per-second scaled by timeScale; a paused frame, in which no
        // time passes, adds 0.
        this.accum += Time.deltaTime > 0f ? (Time.timeScale / Time.deltaTime) : 0f;
        this.frames++;
        if (this.timeleft <= 0.0) {
            // This is the mean of the per-frame rates. For example, 30 frames that each added 60
            // give 60.00.
            float fps = this.accum / this.frames;
            this.setFpsText(fps);
            if (fps < 20.0f) {
                this.label.color = Color.red;
            } else if (fps < 30.0) {
                this.label.color = Color.yellow;
            } else {
                this.label.color = Color.green;
            }
            // Restarts the window at the full interval, so any time that overshot below zero is
            // dropped.
            this.timeleft = this.updateInterval;
            this.accum = 0f;
            this.frames = 0;
        }
    }
}
