/*
 * Scrolls the material's main texture each frame by speed times frame time on each axis. When an
 * axis offset exceeds its maximum, it jumps back to its minimum.
 */
using UnityEngine;

public class background : MonoBehaviour
{
    private MeshRenderer MeshR;
    public float HorSpeed = 1f;
    public float VerSpeed = 1f;

    public float HorMin = 1f;
    public float HorMax = 2f;

    public float VerMin = 1f;
    public float VerMax = 2f;

    void Awake()
    {
        MeshR = GetComponent<MeshRenderer>();
    }

    void LateUpdate()
    {
        // The check uses the offset before adding the step. With HorMin 1, HorMax 2 and speed 1, x
        // climbs just past 2 and then snaps to 1 on the next frame.
        Vector2 offset = new Vector2((MeshR.material.mainTextureOffset.x) > HorMax ? HorMin : MeshR.material.mainTextureOffset.x + (Time.deltaTime * HorSpeed), ((MeshR.material.mainTextureOffset.y) > VerMax ? VerMin : MeshR.material.mainTextureOffset.y + (Time.deltaTime * VerSpeed)));
        MeshR.material.mainTextureOffset = offset;
    }
}
