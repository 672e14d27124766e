/*
 * Shows a reward popup for gold or diamonds. OnShow reads the item type, amount, triple flag and
 * auto-grant flag from params 0 to 3, fills the icon and text, picks which button group is
 * visible, plays a sound, and may grant at once. GetItem credits at most once per showing through
 * bGetted, so an auto-grant followed by a button or a close pays only once.
 */
using Tool.Database;
using UnityEngine;
using UnityEngine.UI;

public class FormGetItem : Form
{
    public GameObject goGetNormal, goGetx3;
    public Image imgIcon;
    public Text txtDesc;

    private eItemType itemType;
    private double dbCount;
    private bool bShowx3Get;
    private bool bGetted;

    protected override void OnShow()
    {
        itemType = (eItemType)param[0];
        dbCount = (double)param[1];
        bShowx3Get = (bool)param[2];
        bGetted = false;

        // The icon name comes from the enum name, for example Gold gives "icon_Gold".
        imgIcon.sprite = UnitySingleton<ResMgr>.Ins.GetSpriteResource("icon_" + itemType.ToString(), ResouceType.Icon);
        imgIcon.SetNativeSize();

        string txt = null;
        switch (itemType)
        {
            case eItemType.Gold:
                txt = Localization.Get("str_gold");
                break;
            case eItemType.Diamond:
                txt = Localization.Get("str_diamond");
                break;
        }

        // With triple shown the text reads three times the amount, as GetItem grants.
        txtDesc.text = txt + string.Format(ConstHandler.FmtMultiply, ToolsMgr.CountToKorM(bShowx3Get ? dbCount * 3 : dbCount));

        goGetNormal.SetActive(!bShowx3Get);
        goGetx3.SetActive(bShowx3Get);

        // Sound 6 is played through the sound manager with true as its second argument.
        UnitySingleton<GameSoundMgr>.Ins.PlaySound(6, true);

        if ((bool)param[3])
        {
            GetItem();
        }
    }

    public void OnClickGetItem()
    {
        GetItem();
        CloseSelf();
    }

    public override void OnClickClose()
    {
        GetItem();
        CloseSelf();
        // Only the close button may trigger an interstitial ad; OnClickGetItem does not.
        ToolsMgr.RandomShowInterstitial("ad_interstital_close_getitempanel");
    }

    private void GetItem()
    {
        if (bGetted)
        {
            return;
        }
        // With the triple flag the amount is tripled, so 50 becomes 150, the same figure shown in
        // OnShow.
        double dbGetCount = bShowx3Get ? dbCount * 3 : dbCount;

        switch (itemType)
        {
            case eItemType.Gold:
                Singleton<GameDataMgr>.Ins.Gold += dbGetCount;
                ToolsMgr.ShowGetGoldFlyEff(dbGetCount);
                break;
            case eItemType.Diamond:
                Singleton<GameDataMgr>.Ins.Diamond += dbGetCount;
                ToolsMgr.ShowGetDiamondFlyEff(dbGetCount);
                break;
        }

        bGetted = true;
    }
}
