/*
 * Lets the player pick up and drag scene items with the mouse, and drives two skills that move
 * items. OnGUI catches an item by raycast on MouseDown and turns drag positions into a clamped
 * target in mItemTargetPos. On MouseUp it either calls doHintGround on the item or throws it.
 * LateUpdate pulls the caught item toward the target each frame and keeps the throw force.
 * doSkillHelp reuses the same mCatchItem path, while doSkillMag tweens an item to mSkillMag and
 * then removes it.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;

/// <summary>
/// 包含裂开，内部爆炸，底面升高等效果管理
/// </summary>
public class MatchSceneBehaviour : MonoBehaviour
{
    /// <summary>
    /// 具体用于交互的场景相机
    /// </summary>
    public Camera mSelf;
    /// <summary>
    /// 背景底面
    /// </summary>
    public GameObject mGround;
    /// <summary>
    /// 上升背景组
    /// </summary>
    public Transform[] mGroundPart;
    /// <summary>
    /// 地面的滚动动画
    /// </summary>
    public Animation mGroundMoveAnim;
    /// <summary>
    /// 滑块列表
    /// </summary>
    public Transform[] listBlock;
    /// <summary>
    /// 技能1的吸取点
    /// </summary>
    public GameObject mSkillMag;

    public Transform transParent;

    /// <summary>
    /// 点击道具对应的屏幕位置
    /// </summary>
    Vector3 mScreenPos;
    int isforward;

    /// <summary>
    /// 相机下移时间
    /// </summary>
    const float cCameraScaleDuring = 0.6f;
    /// <summary>
    /// 道具下落指定位置的持续时间
    /// </summary>
    const float itemDownDuring = 0.3f;
    /// <summary>
    /// 道具点击后如何选择的道具
    /// </summary>
    [HideInInspector]
    public ItemBehaviour mCatchItem;
    /// <summary>
    /// 道具要下才的目标位置
    /// </summary>
    Vector3 mItemTargetPos;
    /// <summary>
    /// 道具上浮速度
    /// </summary>
    float mItemUpSpeed;

    Vector3 moveForce;

    LayerMask groundLayerMask;
    LayerMask itemLayerMask;

    void Start()
    {
        Input.multiTouchEnabled = false;
        mCatchItem = null;

        // Each mask holds only the bit of its named layer, so raycasts hit just Ground or just
        // Item colliders.
        groundLayerMask = (LayerMask)(1 << LayerMask.NameToLayer("Ground"));
        itemLayerMask = (LayerMask)(1 << LayerMask.NameToLayer("Item"));

        var delta = Singleton<GameDataMgr>.Ins.mAspectDelta * 1f;
        // The two blocks move apart by the aspect delta, the first to the right and the second to
        // the left.
        listBlock[0].localPosition = listBlock[0].localPosition + Vector3.right * delta;
        listBlock[1].localPosition = listBlock[1].localPosition + Vector3.left * delta;

        mGround.SetActive(false);

        mSkillMag.SetActive(false);
    }
    void LateUpdate()
    {
        if (mCatchItem != null)
        {
            //按压：接近，按住
            moveForce = new Vector3(mItemTargetPos.x - mCatchItem.transform.localPosition.x, 0, mItemTargetPos.z - mCatchItem.transform.localPosition.z) * Tool.Database.ConfigDataMgr.GlobalData.releaseForceProp;//相差距离*拖拽系数
            // Each frame the item closes 40% of the remaining gap to the target, height included.
            // moveForce keeps only the x and z gap, scaled by the config factor, and becomes the
            // push when the item is let go.
            mCatchItem.transform.localPosition = Vector3.Lerp(mCatchItem.transform.localPosition, mItemTargetPos, 0.4f);
        }
    }
    protected void OnGUI()
    {
        if (Event.current.type == EventType.MouseDown)
        {
            mScreenPos = Input.mousePosition;

            Ray ray = mSelf.ScreenPointToRay(mScreenPos);
            //检测点击位置是否ui
            if (EventSystem.current.currentSelectedGameObject)//是ui
                return;//ui地方，区分
            RaycastHit hit;
            // Hits only the Item layer within 1000 units, and the ItemBehaviour is read from the
            // hit collider's parent.
            if (Physics.Raycast(ray.origin, ray.direction, out hit, 1000, itemLayerMask))
            {
                GameObject o = hit.collider.gameObject;
                mCatchItem = o.transform.parent.GetComponent<ItemBehaviour>();
                mCatchItem.setOnDrug(true);
                getItemTargetInfo(o.transform.position);
            }
        }
        else if (Event.current.type == EventType.MouseDrag)
        {
            if (mCatchItem != null)
            {
                // The camera's height is used as the screen-to-world depth, so the pointer maps
                // onto a plane at that distance from the camera.
                float z = mSelf.transform.position.y;

                var vecPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, z);
                Vector3 tWPos = mSelf.ScreenToWorldPoint(vecPos);
                getItemTargetInfo(tWPos);
            }
        }
        else if (Event.current.type == EventType.MouseUp)
        {
            if (mCatchItem == null)
                return;
            RaycastHit hit;
            // The drop check casts from the camera through where the item itself appears on
            // screen, not through the pointer.
            Vector3 tSPos = mSelf.WorldToScreenPoint(mCatchItem.transform.position);
            Ray ray = mSelf.ScreenPointToRay(tSPos);
            //检测如果落在地面上，也放下
            if (EventSystem.current.currentSelectedGameObject)//是ui
                return;//ui地方，区分
            // Over ground, mCatchItem is cleared before doHintGround is called, so LateUpdate no
            // longer pulls the item.
            if (Physics.Raycast(ray.origin, ray.direction, out hit, 1000, groundLayerMask))
            {
                var tmpItem = mCatchItem;
                mCatchItem = null;
                tmpItem.doHintGround();
            }
            else
            {
                if (mCatchItem != null)
                {
                    // Otherwise the item is let go and pushed with the last moveForce from
                    // LateUpdate, which points toward where the pointer was.
                    mCatchItem.setOnDrug(false);
                    mCatchItem.mRgd.AddForce(moveForce);
                }
                mCatchItem = null;
            }
        }
    }
    void getItemTargetInfo(Vector3 inPos)
    {
        //修正边界
        float height = 3f;
        // Height is fixed at 3 and z is shifted by -390, then x is clamped to [-4, 4] and z to
        // [-6, 6]. For input (5, 0, 393) the target becomes (4, 3, 3).
        var tp = new Vector3(inPos.x, height, inPos.z - 390f);
        if (inPos.x > 4f)
        {
            tp = new Vector3(4f, tp.y, tp.z);
        }
        else if (tp.x < -4f)
        {
            tp = new Vector3(-4f, tp.y, tp.z);
        }
        if (tp.z > 6)
        {
            tp = new Vector3(tp.x, tp.y, 6);
        }
        else if (tp.z < -6)
        {
            tp = new Vector3(tp.x, tp.y, -6);
        }

        mItemTargetPos = tp;
        // 3 / 0.3 gives 10.
        mItemUpSpeed = height / itemDownDuring;
    }

    //吸铁石技能逻辑
    public void doSkillHelp(ItemBehaviour inItem,float deltaTime)
    {
        // Takes over mCatchItem and holds the item at height 6. After deltaTime it moves over the
        // ground, and 0.2 s later it lands unless the player has dropped it by then. Both timers
        // end with this object.
        mCatchItem = inItem;
        mCatchItem.setOnDrug(true);
        mItemTargetPos = getMagnetPos(mCatchItem.transform.position);


        //等待 skillTime 时间，令 item 自动跳到地面上
        Observable.Timer(TimeSpan.FromSeconds(deltaTime)).Subscribe(
            _ =>
            {
                // Retargets to the ground's position through the same clamp, still at height 6.
                mItemTargetPos = getMagnetPos(mGround.transform.position);
                Observable.Timer(TimeSpan.FromSeconds(0.2f)).Subscribe(__ =>
                {
                    // The item released is whatever mCatchItem holds when this timer fires, which
                    // need not be inItem.
                    var tmpItem = mCatchItem;
                    mCatchItem = null;
                    if (tmpItem != null)
                        tmpItem.doHintGround();
                }).AddTo(this);
            }).AddTo(this);
    }

    /// <summary>
    /// Same clamp as getItemTargetInfo, but at height 6, and the result is returned instead of
    /// stored.
    /// </summary>
    static Vector3 getMagnetPos(Vector3 inPos)
    {
        float height = 6f;
        var tp = new Vector3(inPos.x, height, inPos.z - 390f);
        if (inPos.x > 4f)
        {
            tp = new Vector3(4f, tp.y, tp.z);
        }
        else if (tp.x < -4f)
        {
            tp = new Vector3(-4f, tp.y, tp.z);
        }
        if (tp.z > 6)
        {
            tp = new Vector3(tp.x, tp.y, 6);
        }
        else if (tp.z < -6)
        {
            tp = new Vector3(tp.x, tp.y, -6);
        }
        return tp;
    }
    //吸铁石技能逻辑
    public void doSkillMag(ItemBehaviour inItem, float deltaTime)
    {
        // The destination is read once, so moving mSkillMag during the tween does not change it.
        var tmpPos = mSkillMag.transform.position;
        inItem.setOnDrug(true);

        //将目标物体移动到指定地点后增加倒计时
        inItem.transform.DOMove(tmpPos, deltaTime).SetEase(Ease.Linear).
            OnComplete(() => {
                // Removal waits a second deltaTime after arrival, so with deltaTime 1 the item
                // goes about 2 s after the call. Only this timer, not the tween, is tied to this
                // object.
                Observable.Timer(TimeSpan.FromSeconds(deltaTime)).Subscribe(
                    _ =>
                    {
                        //退出待机消除
                        Singleton<GameDataMgr>.Ins.removeItem(inItem.mItemID);
                    }).AddTo(this);
            });
    }
}
