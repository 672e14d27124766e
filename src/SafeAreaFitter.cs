using UnityEngine;

/// <summary>
/// Holds two Inspector values; Start does nothing.
/// </summary>
public class SafeAreaFitter : MonoBehaviour
{
    public bool drag = false;
    public float offset = 0;

    // Start is called before the first frame update
    void Start()
    {
    }
}
