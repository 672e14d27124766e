/*
 * Drives the HUD of a timed match-3D game whose state lives in GameDataMgr. Awake subscribes to
 * the restart, score and time messages and sizes the combo bar. OnShow zeroes the score and starts
 * a level; OnReset refreshes the best score, the skill buttons and the combo multiplier. Update
 * drains the combo timer, holds the game clock while freeze time remains, and opens
 * FormMatch3DResult when the clock runs out. Each match refills the combo timer, shows a floating
 * bonus and raises the multiplier.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using Tool.Database;

public class FormGame : Form
{
    public GameObject mObjFreeze;
    public Text mTxtGameCountDown;
    public Text mTxt_CurScoreValue;
    public Text mTxt_MaxScoreValue;
    public Transform mBottomPanel;
    public skillBtn[] mSkillBtn;

    public Slider mComboProgress;
    public Text mTxtComboProp;

    public GameObject mObjFlyStar;

    private GameObjectPool mFlyStarPool;
    public Text txt_AddValue;
    int mAddValue;
    IDisposable dispAddValue;
    
    
    void Awake()
    {
        // Runs OnShow then OnReset, the same order as a normal showing, so the score is zeroed
        // before the labels refresh.
        Singleton<MsgMgr>.Ins.Subscribe (GameMsg.UPDATE_GAME_RESTART, () =>
        {
            OnShow ();
            OnReset ();
        }).AddTo (this);
        
        Singleton<MsgMgr>.Ins.Subscribe (GameMsg.DO_GAME_SCORE, () =>
        {
            NumberRoll ();
            MatchSuc ();
        }).AddTo (this);
        
        // A time match goes through MatchSuc with bScore false and does not roll the score label.
        Singleton<MsgMgr>.Ins.Subscribe (GameMsg.DO_GAME_TIME, () =>
        {
            MatchSuc (false);
        }).AddTo (this);

        // The slider's maximum equals comboLastTime, the value MatchSuc refills ComboLast to, so a
        // fresh combo shows a full bar.
        mComboProgress.maxValue = ConfigDataMgr.GlobalData.comboLastTime;
        mFlyStarPool = new GameObjectPool(mObjFlyStar);

        // Enlarges the bottom panel on every axis by 0.3 times the aspect delta.
        mBottomPanel.localScale += Vector3.one * Singleton<GameDataMgr>.Ins.mAspectDelta * 0.3f;

        txt_AddValue.gameObject.SetActive(false);
    }
    
    

    protected override void OnShow()
    {
        Singleton<GameDataMgr>.Ins.dbCurScore = 0;
        Singleton<GameDataMgr>.Ins.startGameByLv ();

        mTxtGameCountDown.text = ToolsMgr.getDeltaTimeStr (TimeHandler.Now,
            TimeHandler.Now.AddSeconds (Singleton<GameDataMgr>.Ins.mGameEndCountDown));
        mTxt_CurScoreValue.text = Singleton<GameDataMgr>.Ins.dbCurScore.ToString ();
        mComboProgress.value = Singleton<GameDataMgr>.Ins.ComboLast;
        UnitySingleton<GameMgr>.Ins.mGameMatchScene.mGround.SetActive(true);
        UnitySingleton<GameMgr>.Ins.mGameMatchScene.mSkillMag.SetActive(false);
        mObjFreeze.SetActive (false);
    }

    protected override void OnReset()
    {
        mTxt_MaxScoreValue.text = Singleton<GameDataMgr>.Ins.Match3DMaxScore.ToString ();
        foreach (var skillBtn in mSkillBtn)
        {
            skillBtn.Init ();
            skillBtn.OnReset ();
        }

        mTxtComboProp.text = "X" + Singleton<GameDataMgr>.Ins.mComboRate;
    }

    private void Update()
    {
        if (Singleton<GameDataMgr>.Ins.ComboLast > 0)
        {
            // The drain scales with the multiplier: a full bar of T seconds empties in T/3 seconds
            // at rate 3.
            Singleton<GameDataMgr>.Ins.ComboLast -= Time.deltaTime * Singleton<GameDataMgr>.Ins.mComboRate;
            mComboProgress.value = Singleton<GameDataMgr>.Ins.ComboLast;
        }
        else
        {
            // Once the bar is empty, the multiplier returns to 1, and OnReset runs every frame for
            // as long as it stays empty.
            Singleton<GameDataMgr>.Ins.mComboRate = 1;
            OnReset ();
        }

        // While freeze time remains, only the freeze counts down. The return skips the clock text
        // and the game countdown.
        if (Singleton<GameDataMgr>.Ins.mFreezeCountDown > 0)
        {
            mObjFreeze.SetActive (true);
            Singleton<GameDataMgr>.Ins.mFreezeCountDown -= Time.deltaTime;
            return;
        }

        mObjFreeze.SetActive (false);
        mTxtGameCountDown.text = ToolsMgr.getDeltaTimeStr (TimeHandler.Now,
            TimeHandler.Now.AddSeconds (Singleton<GameDataMgr>.Ins.mGameEndCountDown));
        // This is the last frame when the time left is no more than this frame's delta. Setting it
        // to 0 makes later frames fail the > 0 test, so the result form is pushed once per run of
        // the clock.
        if (Singleton<GameDataMgr>.Ins.mGameEndCountDown > 0 &&
            Singleton<GameDataMgr>.Ins.mGameEndCountDown <= Time.deltaTime)
        {
            Singleton<GameDataMgr>.Ins.mGameEndCountDown = 0;
            UnitySingleton<FormMgr>.Ins.pushPopForm <FormMatch3DResult> ();
            return;
        }

        else
            Singleton<GameDataMgr>.Ins.mGameEndCountDown -= Time.deltaTime;
    }

    public void OnClickPause()
    {
    }

    /// <summary>
    /// Plays a pooled star animation from its start at normal speed. After the clip's length, it
    /// returns the object to the pool, adds one star and refreshes the HUD.
    /// </summary>
    public void doStarFly()
    {
        GameObject goEff = mFlyStarPool.GetPool ();
        Animation anim = goEff.GetComponent<Animation> ();
        anim[anim.clip.name].time = 0;
        anim[anim.clip.name].speed = 1;
        anim.Play (anim.clip.name);

        Observable.Timer (TimeSpan.FromSeconds (anim[anim.clip.name].length))
            .Subscribe (_ =>
            {
                mFlyStarPool.Recycle (goEff);
                Singleton<GameDataMgr>.Ins.mStarCount++;
                OnReset ();
            }).AddTo (this);
    }
    
    /// <summary>
    /// The bonus is addBase[0] for a score match or addBase[1] for a time match, times the current
    /// rate before it is raised. For example, 10 at rate 3 shows "+30", or "+30s" for time, and the
    /// rate then becomes 4.
    /// </summary>
    private void MatchSuc(bool bScore = true)
    {
        Singleton<GameDataMgr>.Ins.ComboLast = ConfigDataMgr.GlobalData.comboLastTime;

        txt_AddValue.gameObject.SetActive(true);
        mAddValue = (bScore ? ConfigDataMgr.GlobalData.addBase[0] : ConfigDataMgr.GlobalData.addBase[1]) *
                                Singleton<GameDataMgr>.Ins.mComboRate;
        txt_AddValue.text = "+"+mAddValue + (bScore ? "" : "s");
        // Disposing the previous timer stops an older match from hiding a newer label before its
        // full second has passed.
        dispAddValue?.Dispose();
        dispAddValue = Observable.Timer(TimeSpan.FromSeconds(1))
            .Subscribe(_ =>
            {
                txt_AddValue.gameObject.SetActive(false);
            }).AddTo(this);
        
        Singleton<GameDataMgr>.Ins.mComboRate++;
        if(Singleton<GameDataMgr>.Ins.IsGameSuc())
            Singleton<GameDataMgr>.Ins.restartGame();
        
        OnReset();
    }

    
    private void NumberRoll()
    {
        // Starts from the number currently on the label, so the label must hold an integer.
        // Killing any running tween keeps two tweens from writing the label. The tween rolls to
        // the score cast to int over 0.4 s, and OnComplete writes the exact score.
        int nScore = Convert.ToInt32(mTxt_CurScoreValue.text);
        _tweenScroll?.Kill ();
        _tweenScroll = DOTween.To(()=>nScore, (a) =>
        {
            nScore = a;
            mTxt_CurScoreValue.text = a.ToString();
        }, (int)Singleton<GameDataMgr>.Ins.dbCurScore, 0.4f).OnComplete(() =>
        {
            mTxt_CurScoreValue.text = Singleton<GameDataMgr>.Ins.dbCurScore.ToString();
        });
    }
    
    private Tween _tweenScroll;

    /// <summary>
    /// Adds 100 seconds to the game clock.
    /// </summary>
    public void Temp()
    {
        Singleton<GameDataMgr>.Ins.mGameEndCountDown += 100;
    }
    
    /// <summary>
    /// Removes 100 seconds but never takes the clock to zero this way: at 100 or less it becomes 2.
    /// </summary>
    public void Temp1()
    {
        if (Singleton<GameDataMgr>.Ins.mGameEndCountDown <= 100)
        {
            Singleton<GameDataMgr>.Ins.mGameEndCountDown = 2;
        }
        else
            Singleton<GameDataMgr>.Ins.mGameEndCountDown -= 100;
    }

    

}
