/*
 * Service spot whose position and rotation come from its transform; Init records the device that
 * owns it.
 */
using UnityEngine;

public class ServicePt : MonoBehaviour
{
    public BaseDevice OwnDevice;
    /// <summary>
    /// 位置
    /// </summary>
    public Vector3 Position => transform.position;
    /// <summary>
    /// 朝向
    /// </summary>
    public Quaternion Rotation => transform.rotation;

    public void Init(BaseDevice device)
    {
        OwnDevice = device;
    }
}
