/*
 * Shows a progress bar and spark particles over a block being dug. ResetPosition projects the
 * block's center from the main camera's viewport into the UI camera's world space, then into
 * trParent's local space, so the bar sits over the block on screen. The particles go to the given
 * world position. Start caches both transforms, so it must run before ResetPosition.
 */
using UnityEngine;

public class DiggingProgress : MonoBehaviour {

    public UISprite imgBackground;
    public UISprite imgForeground;
    public ParticleSystem particleSpark;

    public Camera mainCamera;
    public Camera uiCamera;
    public Transform trParent;

    private Transform trProgress;
    private Transform trParticle;

    void Start()
    {
        trProgress = imgBackground.transform;
        trParticle = particleSpark.transform;
    }

    public bool IsPlaying()
    {
        return imgBackground.enabled || particleSpark.isPlaying;
    }

    public void SetProgress(float progress)
    {
        imgForeground.fillAmount = progress;
    }

    public void Play()
    {
        imgForeground.enabled = imgBackground.enabled = true;
        particleSpark.Play();
    }

    public void Stop()
    {
        imgForeground.enabled = imgBackground.enabled = false;
        particleSpark.Stop();
    }

    public void ResetPosition(Vector3i blockPosition, Vector3 position)
    {
        // Adding 0.5 to each integer coordinate gives the center of the unit block, so (2,3,4)
        // becomes (2.5,3.5,4.5).
        Vector3 smallBlockCenter = new Vector3(blockPosition.x + 0.5f, blockPosition.y + 0.5f, blockPosition.z + 0.5f);
        smallBlockCenter = mainCamera.WorldToViewportPoint(smallBlockCenter);
        smallBlockCenter = uiCamera.ViewportToWorldPoint(smallBlockCenter);

        trProgress.localPosition = trParent.InverseTransformPoint(smallBlockCenter);
        trParticle.position = position;
    }

}
