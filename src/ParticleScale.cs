/*
 * When the component is added or reset in the editor, every particle system here and below is
 * switched to Local scaling and scaled by psScaleFloat.
 */
using UnityEngine;

public class ParticleScale : MonoBehaviour
{
    ParticleSystem[] ps;

    public float psScaleFloat = 2;

    void Reset()
    {
        foreach (var pss in transform.GetComponentsInChildren<ParticleSystem>())
        {
            var main = pss.main;
            main.scalingMode = ParticleSystemScalingMode.Local;
            pss.transform.localScale = new Vector3(psScaleFloat,psScaleFloat,psScaleFloat);
        }
    }
}
