/*
 * Drives an orthographic camera: one-pointer drags pan it with inertia, two-finger pinches change
 * orthographicSize, and Focus tweens position and size with DOTween. Each Update first skips input
 * that lands on UI, then pans or pinches, then ClampCam keeps the size within [8, the size the
 * camera had at Awake] and moves the camera so the viewport centre stays inside the four-corner
 * area of GameMgr's current bath.
 */
using UnityEngine;
using DG.Tweening;

public class GameMainCamera : MonoBehaviour
{
    private static float fInitOrthographicSize = 21;
    private static Vector3 vecFocusOffset = new Vector3(33.8f, 36f, 35.9f);

    public Camera m_camera;

    Vector2 prevMousePos = Vector3.zero;
    Vector3 Speed = Vector3.zero;
    Vector3 offSet = Vector3.zero;
    public float decelerationRate = 0.1f;

    /// <summary>
    /// Upper bound for ClampCam, captured from the camera in Awake before the size is overwritten.
    /// </summary>
    float farestOrthographicSize;
    const float focusOrthographicSize = 8f;

    public float fCamSizeRate
    {
        // Ratio of widest size to current size; for example, with a widest size of 24 and a
        // current size of 8 it is 3, and it is 1 at full zoom-out.
        get { return farestOrthographicSize / m_camera.orthographicSize; }
    }

    private void Awake()
    {
        farestOrthographicSize = m_camera.orthographicSize;
        // The start size of 21 is only brought into range by the first ClampCam, so with a widest
        // size below 21 the camera starts at that widest size.
        m_camera.orthographicSize = fInitOrthographicSize;
        preCamLocalPos = m_camera.transform.localPosition;
    }

    void Update()
    {
        if (Application.isEditor && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            return;
        if (Input.touchCount > 0 && UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            return;
        // With fewer than two touches the pinch baseline is reset, so the next pinch measures from
        // its own first frame.
        if (Input.touchCount < 2)
        {
            DragMove();
            scalePrePos1 = Vector2.zero;
            scalePrePos2 = Vector2.zero;
            preOrthographicSize = m_camera.orthographicSize;
        }
        else
        {
            // Clearing the drag anchor stops a pan after a pinch from jumping by the distance the
            // finger moved during the pinch.
            prevMousePos = Vector2.zero;
            DragScale();
        }
        ClampCam();
    }

    Vector2 scalePrePos1;
    Vector2 scalePrePos2;
    float preOrthographicSize;
    void DragScale()
    {
        Vector2 nowPos1 = Input.GetTouch(0).position;
        Vector2 nowPos2 = Input.GetTouch(1).position;
        // A zero vector acts as "no baseline"; the first pinch frame only records finger positions
        // and the starting size.
        if (scalePrePos1 != Vector2.zero && scalePrePos2 != Vector2.zero)
        {
            float fTouchDistance = Vector2.Distance(nowPos1, nowPos2);
            float fPrevTouchDistance = Vector2.Distance(scalePrePos1, scalePrePos2);
            float fChange = fTouchDistance - fPrevTouchDistance;
            if (Mathf.Abs(fChange) > 2)
            {
                // The size is computed from the baseline at pinch start, not added up each frame;
                // fingers moving from 200 to 300 pixels apart give 100, so the size drops by 3
                // (zoom in), and changes of 2 pixels or less are ignored.
                m_camera.orthographicSize = preOrthographicSize - fChange * 0.03f;
            }
        }
        else
        {
            scalePrePos1 = nowPos1;
            scalePrePos2 = nowPos2;
            preOrthographicSize = m_camera.orthographicSize;
        }
    }

    void ScrollScale()
    {
        m_camera.orthographicSize -= Input.mouseScrollDelta.y;
    }

    void DragMove()
    {
        if (Input.GetMouseButtonDown(0) || prevMousePos == Vector2.zero)
            //每次鼠标按下推算速度前，要先记下鼠标按下前的位置
            prevMousePos = Input.mousePosition;
        //按下鼠标，根据鼠标移动的位移，推算速度
        if (Input.GetMouseButton(0))
        {
            Vector3 mousePos = Input.mousePosition;
            // The offset is in world units, so a drag covers the same ground at any zoom level.
            offSet = m_camera.ScreenToWorldPoint(mousePos) - m_camera.ScreenToWorldPoint(prevMousePos);
            //记录鼠标位置
            prevMousePos = mousePos;
            // Move subtracts the speed, so the camera moves against the drag and the scene follows
            // the pointer.
            Speed = offSet / Time.deltaTime * 0.9f;
        }
        else
        {
            //鼠标没有按下的情况下，计算出当前帧的速度，并且推算下一帧的速度
            Speed *= Mathf.Pow(decelerationRate, Time.deltaTime);
            //设置速度值为0的条件，不然这个过程将持续下去
            if (Mathf.Abs(Vector3.Magnitude(Speed)) < 1f)
                Speed = Vector3.zero;
        }
        Move(Speed);
    }

    public void Move(Vector3 speed)
    {
        preCamLocalPos = transform.localPosition;
        if (Vector3.Magnitude(Speed) == 0)
            return;
        transform.localPosition -= speed * Time.deltaTime;
    }

    Vector3 preCamLocalPos;
    Vector3 posTarget;
    float fOrthographicSizeBeforeFocus;
    public void Focus(Vector3 targetPos, bool bScale = true)
    {
        float fTime = 0.2f;
        posTarget = targetPos;
        if (targetPos != Vector3.zero)
        {
            Vector3 posToMove = targetPos + vecFocusOffset;
            transform.DOMove(posToMove, fTime);
        }
        if (bScale)
        {
            float toOrthographicSize;
            // A zero target means unfocus: the size saved before focusing is restored and then
            // cleared, and the position is left alone.
            if (targetPos == Vector3.zero)
            {
                toOrthographicSize = fOrthographicSizeBeforeFocus;
                fOrthographicSizeBeforeFocus = 0f;
            }
            else
            {
                // The size is saved only on the first focus, so focusing again before unfocusing
                // keeps the original size to return to.
                if (fOrthographicSizeBeforeFocus == 0f)
                {
                    fOrthographicSizeBeforeFocus = m_camera.orthographicSize;
                }
                toOrthographicSize = focusOrthographicSize;
            }
            // Tweening through ChangeAllOrthographic clamps the size and position on every tween
            // step.
            DOTween.To(ChangeAllOrthographic, m_camera.orthographicSize, toOrthographicSize, fTime);
        }
    }

    void ChangeAllOrthographic(float fValue)
    {
        m_camera.orthographicSize = fValue;
        ClampCam();
    }

    //将镜头限制在场景范围内
    void ClampCam()
    {
        m_camera.orthographicSize = Mathf.Clamp(m_camera.orthographicSize, focusOrthographicSize, farestOrthographicSize);
        if (UnitySingleton<GameMgr>.Ins.CurBath)
        {
            Vector3[] areaWorldPos = UnitySingleton<GameMgr>.Ins.CurBath.rectWorldPos;
            // The four area corners are projected into viewport space, and posChecker_4 is the
            // viewport centre that must stay inside the area.
            Vector2 posChecker_0 = m_camera.WorldToViewportPoint(areaWorldPos[0]);
            Vector2 posChecker_1 = m_camera.WorldToViewportPoint(areaWorldPos[1]);
            Vector2 posChecker_2 = m_camera.WorldToViewportPoint(areaWorldPos[2]);
            Vector2 posChecker_3 = m_camera.WorldToViewportPoint(areaWorldPos[3]);
            Vector2 posChecker_4 = new Vector2(0.5f, 0.5f);
            Vector2 vec1_0 = posChecker_0 - posChecker_1;
            Vector2 vec1_1 = posChecker_2 - posChecker_1;
            Vector2 vec1_2 = posChecker_4 - posChecker_1;
            Vector2 vec2_0 = posChecker_0 - posChecker_3;
            Vector2 vec2_1 = posChecker_2 - posChecker_3;
            Vector2 vec2_2 = posChecker_4 - posChecker_3;
            Vector2 posResult = posChecker_4;
            //计算是否能够满足中心在菱形两条边向量之间
            //法线叉乘法线
            if (Vector3.Cross(vec1_0, vec1_2).z * Vector3.Cross(vec1_1, vec1_2).z >= 0)
            {
                //计算出投影向量
                Vector2 vecNormalized = posChecker_4.y > posChecker_1.y ? vec1_0.normalized : vec1_1.normalized;
                //用投影向量更新结果
                posResult = posChecker_1 + vecNormalized * Vector2.Dot(vec1_2, vecNormalized);
            }
            //计算是否能够满足中心在菱形两条边向量之间
            //法线叉乘法线
            if (Vector3.Cross(vec2_0, vec2_2).z * Vector3.Cross(vec2_1, vec2_2).z >= 0)
            {
                //计算出投影向量
                Vector2 vecNormalized = posChecker_4.y > posChecker_3.y ? vec2_0.normalized : vec2_1.normalized;
                //用投影向量更新结果
                posResult = posChecker_3 + vecNormalized * Vector2.Dot(vec2_2, vecNormalized);
            }
            //做截断处理
            if (posResult.x > posChecker_1.x)
            {
                posResult = posChecker_1;
            }
            if (posResult.x < posChecker_3.x)
            {
                posResult = posChecker_3;
            }
            if (posResult.y > posChecker_0.y)
            {
                posResult = posChecker_0;
            }
            if (posResult.y < posChecker_2.y)
            {
                posResult = posChecker_2;
            }
            //转换为世界坐标
            transform.position = m_camera.ViewportToWorldPoint(posResult);
        }
    }
}
