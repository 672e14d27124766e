/*
 * Handles a falling item in the matching game. On hitting the Ground layer, the item snaps into
 * the first ground slot if no item is there. If GameDataMgr reports a pair, it instead moves into
 * the second slot, the ground animation plays while both items slide to the midpoint, and then it
 * scores points or adds time before the animation rewinds. A non-matching item gets physics back
 * and is pushed away. setOnDrug switches between physics and tween movement and keeps
 * mListGroundItem in step.
 */
using DG.Tweening;
using Tool.Database;
using UnityEngine;

public class ItemBehaviour : MonoBehaviour
{
    public Rigidbody mRgd;
    public int mItemID;
    protected LayerMask targetLayerMask;
    private const float itemDownDuring = 0.3f;
    public bool isInGround;
    void Awake()
    {
        mRgd = GetComponent<Rigidbody>();
        mRgd.useGravity = true;

        targetLayerMask = 1 << LayerMask.NameToLayer("Ground");

        isInGround = false;
    }
    void OnCollisionEnter(Collision co)
    {
        if (co.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            doHintGround();
        }
    }

    public void doHintGround()
    {
        // Ignores repeat hits while the item is settled, and any landing while the scene has an
        // item caught.
        if (isInGround)
        {
            return;
        }
        if (UnitySingleton<GameMgr>.Ins.mGameMatchScene.mCatchItem != null)
        {
            return;
        }
        // Physics is turned off before tweening. This also removes the item from mListGroundItem,
        // so the count below never includes the item itself.
        this.setOnDrug(true);
        if (Singleton<GameDataMgr>.Ins.mListGroundItem.Count <= 0)
        {
            this.transform.DORotate(Vector3.zero, itemDownDuring);
            this.transform.DOMove(UnitySingleton<GameMgr>.Ins.mGameMatchScene.mGroundPart[0].position + Vector3.up, itemDownDuring).SetEase(Ease.Linear);
            Singleton<GameDataMgr>.Ins.mListGroundItem.Add(this);
            isInGround = true;
        }
        else
        {
            if (Singleton<GameDataMgr>.Ins.isItemGetPair(mItemID))
            {
                this.transform.DORotate(Vector3.zero, itemDownDuring);

                Singleton<GameDataMgr>.Ins.mListGroundItem.Add(this);

                this.transform.DOMove(UnitySingleton<GameMgr>.Ins.mGameMatchScene.mGroundPart[1].position + Vector3.up, itemDownDuring)
                    .SetEase(Ease.Linear).OnComplete(
                    () =>
                    {
                        Animation groundAnim = UnitySingleton<GameMgr>.Ins.mGameMatchScene.mGroundMoveAnim;
                        var clipTime = groundAnim[groundAnim.clip.name].length;

                        // Midpoint of the two ground slots. Every listed item slides there over
                        // the clip's length.
                        Vector3 toMove = (UnitySingleton<GameMgr>.Ins.mGameMatchScene.mGroundPart[0].position + UnitySingleton<GameMgr>.Ins.mGameMatchScene.mGroundPart[1].position) / 2;
                        foreach (var item in Singleton<GameDataMgr>.Ins.mListGroundItem)
                        {
                            item.transform.DOMove(toMove, clipTime).SetEase(Ease.Linear);
                        }

                        groundAnim[groundAnim.clip.name].time = 0;
                        groundAnim[groundAnim.clip.name].speed = 1f;
                        groundAnim.Play(groundAnim.clip.name);

                        // After the clip, the pair is removed and the list cleared, then the
                        // reward is added. addType 0 adds addBase[0] times mComboRate to the
                        // score, otherwise addBase[1] times mComboRate goes to the countdown.
                        // Example: addBase[0] of 10 with a combo rate of 2 adds 20.
                        ToolsMgr.Timer(clipTime, () =>
                        {
                            Singleton<GameDataMgr>.Ins.removeItem(mItemID);
                            Singleton<GameDataMgr>.Ins.mListGroundItem.Clear();

                            if (Singleton<ConfigDataMgr>.Ins.getItemConfigData(mItemID).addType == 0)
                            {
                                Singleton<GameDataMgr>.Ins.dbCurScore += ConfigDataMgr.GlobalData.addBase[0] * Singleton<GameDataMgr>.Ins.mComboRate;
                                Singleton<MsgMgr>.Ins.Publish(GameMsg.DO_GAME_SCORE);
                            }
                            else
                            {
                                Singleton<GameDataMgr>.Ins.mGameEndCountDown += ConfigDataMgr.GlobalData.addBase[1] * Singleton<GameDataMgr>.Ins.mComboRate;
                                Singleton<MsgMgr>.Ins.Publish(GameMsg.DO_GAME_TIME);
                            }
                            // Starting at the clip's end with speed -1 plays the ground animation
                            // backward to its start.
                            groundAnim[groundAnim.clip.name].time = groundAnim.clip.length;
                            groundAnim[groundAnim.clip.name].speed = -1f;
                            groundAnim.Play(groundAnim.clip.name);
                        });
                    });
            }
            else
            {
                this.setOnDrug(false);
                // Physics is restored and a force of (0, 100, 100) pushes the item up and forward.
                mRgd.AddForce(new Vector3(0, 1, 1) * 100);
            }

        }
    }

    /// <summary>
    /// true makes the body kinematic without gravity, clears isInGround and drops the item from
    /// mListGroundItem. false hands it back to physics and leaves the list unchanged.
    /// </summary>
    public void setOnDrug(bool isOnDrug)
    {
        mRgd.isKinematic = isOnDrug;
        mRgd.useGravity = !isOnDrug;
        if (isOnDrug)
        {
            isInGround = false;
            Singleton<GameDataMgr>.Ins.mListGroundItem.Remove(this);
        }
    }
}
