/*
 * Exercises purchases and prices through UImgr. A test opens a panel with its static SetOpenSelf,
 * presets the outcome of the next payment in LPayLogicManager.nextResult or of the next ad in
 * GMGSDK.nextResult, and presses buttons by invoking onClick. It then checks item levels and
 * counts in LItemManager, the price display, the opened-panel and back-action stacks, and saved
 * PlayerPrefs. The outcome must be set before the call that pays; with none set, every payment
 * reports Cancel and grants nothing, as PurchasesGrantOnlyWhenPaid shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameFixture
{
    static UImgr UI => UImgr.instance;
    static LItem Item(int id) => LItemManager.Instance.GetItem(id);
    static LPayItem Price(int id, DealPayReason r = DealPayReason.Upgrade) => LPaymentConfigManager.GetPayConfigItem(id, 0, r, false);
    /// <summary>
    /// Invokes the click event of a direct child Button found by name.
    /// </summary>
    static void Click(Component panel, string button) => panel.transform.Find(button).GetComponent<Button>().onClick.Invoke();
    static int Views(int position) => VideoPlayManager.GetPanelRemainVideoTimes(position);

    // In the main city, above the fight HUD.
    WeaponPanel OpenWeaponPanel()
    {
        Build();
        UImgr.isInFighting = false;
        WeaponPanel.SetOpenSelf();
        return WeaponPanel.instance;
    }

    [Fact]
    public void WeaponPanelShowsPriceAndAPaidOneKeyMaxesTheWeapon()
    {
        var w = OpenWeaponPanel();
        // The panel is expected at local z -800.
        Assert.Equal(-800, w.transform.localPosition.z);
        Assert.Same(w.gameObject, UI.curOpenedPanels.Last());
        // Opening pushes both the panel and a back action whose target is the panel.
        Assert.Same(w, UI.backActions.Last().Target);
        Assert.Equal(new[] { true, false, false, false }, w.playerWeapons.Select(g => g.activeSelf));
        Assert.True(w.btnOneKeyFullLevel.activeSelf && w.buyImgStrict.activeSelf && !w.buyImgLoose.activeSelf);
        // RMB 25 as digit sprites, the RMB icon after them.
        Assert.Equal("icon_rmb", w.oneKeyPriceImg.sprite.name);
        Assert.Equal(new[] { "00002", "00005" }, w.oneKeyPriceNumbers.Select(i => i.sprite.name));
        Assert.False(w.oneKeyPriceText.gameObject.activeSelf);
        Assert.True(w.oneKeyPriceImg.transform.GetSiblingIndex() > w.oneKeyPriceNumbers[0].transform.parent.GetSiblingIndex());

        LPayLogicManager.nextResult = PayResultCode.Fail;
        Click(w, "BtnOneKeyFullLevel");
        // A failed payment leaves the one-key button shown and opens no PowerUpPanel.
        Assert.True(w.btnOneKeyFullLevel.activeSelf && PowerUpPanel.instance == null);
        Click(w, "BtnBack");
        Assert.False(w.gameObject.activeSelf);
        WeaponPanel.SetOpenSelf();
        // Closing only hides the panel; reopening reactivates the same instance.
        Assert.True(w == WeaponPanel.instance && w.gameObject.activeSelf);

        LPayLogicManager.nextResult = PayResultCode.Success;
        Click(w, "BtnOneKeyFullLevel");
        Assert.Equal(5, Item(401).Level);
        // A paid one-key raises item 401 to level 5, hides the button and leaves the SDK overlay
        // inactive afterwards.
        Assert.False(w.btnOneKeyFullLevel.activeSelf || UI.backImgForSDK.activeSelf);
        Assert.Equal("2200", PowerUpPanel.instance.powerText.text);
        Click(PowerUpPanel.instance, "BtnBack");
        Click(w, "BtnBack");
        WeaponPanel.SetOpenSelf();
        // After closing and reopening, neither the power panel nor the one-key button comes back,
        // so the maxed level is remembered.
        Assert.False(PowerUpPanel.instance.gameObject.activeSelf || w.btnOneKeyFullLevel.activeSelf);
        Assert.Empty(errors);
    }

    [Fact]
    public void SpecialUsersConfirmWithThePriceInChinese()
    {
        var w = OpenWeaponPanel();
        int yes = 0, no = 0;
        UI.tempBuyItemId = 1002;
        SpecialSecondConfirmPanel p = null;
        // Each row gives the billing type, item id, expected content and tip text, and the
        // tempBuyItemId expected afterwards: 1002 for the Role purchase, -1 for the others.
        foreach (var (type, id, content, tip, kept) in new[]
        {
            (SpecialBillintType.Role, 1002, "阿莱", "是否花费六元购买阿莱", 1002),
            (SpecialBillintType.Shop, 1, "10钻石", "是否花费六元购买10钻石", -1),
            (SpecialBillintType.SuperAwake, 1001, "超级觉醒", "是否花费三十元购买超级觉醒", -1),
        })
        {
            UI.SetSpecialBuyThing(id, 1, type, () => yes++, () => no++);
            p = SpecialSecondConfirmPanel.instance;
            Assert.Equal((content, tip, kept), (p.contentText.text, p.tipText.text, UI.tempBuyItemId));
        }
        Click(p, "BtnYes");
        Assert.Equal((1, 0), (yes, no));
        // Yes runs only its own callback, once, hides the dialog and leaves the weapon panel on
        // top again.
        Assert.True(!p.gameObject.activeSelf && UI.curOpenedPanels.Last() == w.gameObject);
        UI.SetSpecialBuyThing(1, 1, SpecialBillintType.Shop, () => yes++, () => no++);
        Click(p, "BtnNo");
        p.SetBtnNo();
        // A direct SetBtnNo after the click adds nothing, so no stays at 1.
        Assert.Equal((1, 1), (yes, no));

        // A special user's one-key button asks first; only yes goes to billing.
        UI.isSpecialUser = true;
        Click(w, "BtnOneKeyFullLevel");
        Assert.Equal(("武器觉醒", "是否花费二十五元购买武器觉醒"), (p.contentText.text, p.tipText.text));
        // No SDK overlay exists yet: billing waits for the confirmation.
        Assert.True(UI.backImgForSDK == null);
        LPayLogicManager.nextResult = PayResultCode.Success;
        Click(p, "BtnYes");
        Assert.Equal(5, Item(401).Level);
        Assert.True(PowerUpPanel.instance.gameObject.activeSelf && !w.btnOneKeyFullLevel.activeSelf);
        Assert.Empty(errors);
    }

    [Fact]
    public void PricesShowRmbOverDiamondOverCoinOverFragments()
    {
        var w = OpenWeaponPanel();
        var img = w.oneKeyPriceImg;
        var text = w.oneKeyPriceText;
        var digits = w.oneKeyPriceNumbers;
        UI.SetShowThingPrice(img, text, Price(102), digits);
        // Item 102's price appears as plain text "5".
        Assert.Equal("5", text.text);
        foreach (var (id, icon, number) in new[] { (201, "icon_coin", "300"), (301, "icon_diamond", "40") })
        {
            UI.SetShowThingPrice(img, text, Price(id), digits);
            Assert.Equal((icon, number, 0), (img.sprite.name, text.text, img.transform.GetSiblingIndex()));
            // Coin and diamond prices use the text field with the icon first, and hide the digit
            // row.
            Assert.True(text.gameObject.activeSelf && !digits[0].transform.parent.gameObject.activeSelf);
        }
        UI.SetShowThingPrice(img, text, Price(1001));
        // Without digit images an RMB price falls back to text, with the icon moved after it to
        // sibling 1.
        Assert.Equal(("icon_rmb", "30", 1), (img.sprite.name, text.text, img.transform.GetSiblingIndex()));
        UI.SetShowThingPrice(img, text, Price(1002, DealPayReason.Buy), digits);
        // A one-digit RMB price hides the text and the leading digit image, and shows only the
        // second.
        Assert.True(!text.gameObject.activeSelf && !digits[0].gameObject.activeSelf && digits[1].gameObject.activeSelf);
        UI.SetShowThingPrice(img, text, null, digits);
        // A null price leaves the display from the previous call untouched.
        Assert.Equal(("00006", "icon_rmb"), (digits[1].sprite.name, img.sprite.name));

        Assert.Equal("500金币", UI.GetCurThingPrice(Price(101)));
        Assert.Equal("40钻石", UI.GetCurThingPrice(new LPayItem { priceInDiamond = 40 }));
        // RMB text wraps the number in rich-text size and colour tags; a null item gives an empty
        // string.
        Assert.Equal("<size=44><color=#ffff00>25</color></size>元", UI.GetCurThingPrice(Price(401, DealPayReason.一键满级)));
        Assert.Equal("", UI.GetCurThingPrice(null));
    }

    [Fact]
    public void PurchasesGrantOnlyWhenPaid()
    {
        Build();
        var heard = new List<(PayResultCode, bool)>();
        // Records each result code together with whether the SDK overlay is active at callback
        // time.
        Action<PayResult, int, int> cb = (r, id, type) => heard.Add((r.code, UI.backImgForSDK.activeSelf));
        Action[] buys = { () => UI.SetBuyThingPassSDK(1, 10, false, cb), () => UI.SetUpgrade(101, 3, cb), () => UI.SetOneKeyFullLevel(401, 5, cb) };
        // Captures the consume type, item id and overlay state right after each call returns.
        var recorded = buys.Select(buy => { buy(); return (UI.consumeType, UI.consumeItemId, UI.backImgForSDK.activeSelf); }).ToList();
        Assert.Equal(new[] { (ConsumeType.Buy, 1, false), (ConsumeType.Upgrade, 101, false), (ConsumeType.OnKeyFullLevel, 401, false) }, recorded);
        // With no preset outcome, all three payments report Cancel. The overlay is active during
        // each callback but inactive once the call returns.
        Assert.Equal(Enumerable.Repeat((PayResultCode.Cancel, true), 3), heard);
        Assert.Equal((0, 0, 0), (Item(1).Count, Item(101).Level, Item(401).Level));
        GameObject overlay = UI.backImgForSDK;
        // The overlay sits under UImgr, and later payments reuse this same object.
        Assert.Same(UI.transform, overlay.transform.parent);

        foreach (Action buy in buys)
        {
            LPayLogicManager.nextResult = PayResultCode.Success;
            buy();
        }
        Assert.Equal(Enumerable.Repeat((PayResultCode.Success, true), 3), heard.Skip(3));
        // Once paid, item 1 gains 10, item 101 reaches level 3 and item 401 level 5, matching the
        // amounts passed in.
        Assert.Equal((10, 3, 5), (Item(1).Count, Item(101).Level, Item(401).Level));
        Assert.Same(overlay, UI.backImgForSDK);

        // Above the max grade is lowered and saved; below is kept.
        Item(402).Level = 7;
        UI.SetThingCurLevel(402, 5);
        UI.SetThingCurLevel(101, 5);
        Assert.Equal((5, 3), (PlayerPrefs.GetInt("item_402_level"), Item(101).Level));
    }

    [Fact]
    public void TotalPowerPerType()
    {
        Build();
        // The levels set here feed the per-type totals checked below.
        foreach (var (id, level) in new[] { (1001, 1), (102, 2), (301, 1), (201, 3), (401, 2) })
            Item(id).Level = level;
        PetDataMgr.instance.curPetId = 1;
        PlayerDataMgr.instance.curTempPlayerId = 2;
        // 1000 + hero 550 + pet 200 + wing 115 + mount 160 + weapon 280; previews: hero 2 700, +25, +15, +20.
        Assert.Equal(new[] { 2305, 2455, 2330, 2320, 2325, 2365 }, Enum.GetValues<CurTypeOfPower>().Select(t => UI.GetCurTotalPower(t)));
    }

    [Fact]
    public void PauseAsksToLeaveAndTheDialogClosesBeforeEachCallbackRunsOnce()
    {
        Build();
        Click(FightUIPanelMgr.instance, "BtnPause");
        var d = WhetherContinuePanel.instance;
        // The pause button stops time and shows whetherBackToMainCity at z -500, on top of the
        // stack.
        Assert.Equal((0f, ConstString.whetherBackToMainCity), (Time.timeScale, d.tipText.text));
        Assert.Equal(-500, d.transform.localPosition.z);
        Assert.Same(d.gameObject, UI.curOpenedPanels.Last());
        Click(d, "BtnNo");
        Assert.False(d.gameObject.activeSelf);
        // No hides the dialog and restores time to 1.
        Assert.Equal(1, Time.timeScale);
        // Over the weapon panel in the main city, then in a fight (only hides).
        UImgr.isInFighting = false;
        WeaponPanel.SetOpenSelf();
        GameObject w = WeaponPanel.instance.gameObject;
        int yes = 0, no = 0;
        bool closedFirst = false;
        // The yes callback records whether, at the moment it runs, the dialog is already hidden
        // and the weapon panel is back on top.
        WhetherContinuePanel.SetOpenSelf(() => { yes++; closedFirst = !d.gameObject.activeSelf && UI.curOpenedPanels.Last() == w; }, () => no++, "Leave?");
        Assert.Same(d, UI.backActions.Last().Target);
        Click(d, "BtnYes");
        Assert.True(closedFirst && w.activeSelf);
        d.SetBtnYes();
        // A second, direct SetBtnYes runs nothing, so yes stays at 1.
        Assert.Equal((1, 0), (yes, no));

        UImgr.isInFighting = true;
        WhetherContinuePanel.SetOpenSelf(() => yes++, () => no++, "Again?");
        int panels = UI.curOpenedPanels.Count, actions = UI.backActions.Count;
        Click(d, "BtnNo");
        Assert.False(d.gameObject.activeSelf);
        // In a fight No only hides the dialog: the stack sizes taken after opening are unchanged.
        Assert.Equal((panels, actions, 1, 1), (UI.curOpenedPanels.Count, UI.backActions.Count, yes, no));
        // A callback that opens the dialog again keeps the pair it gives.
        WhetherContinuePanel.SetOpenSelf(() => WhetherContinuePanel.SetOpenSelf(() => yes++, null, "Sure?"), null, "Leave?");
        Click(d, "BtnYes");
        Click(d, "BtnYes");
        WhetherContinuePanel.SetOpenSelf(null, () => WhetherContinuePanel.SetOpenSelf(null, () => no++, "Sure?"), "Leave?");
        Click(d, "BtnNo");
        Click(d, "BtnNo");
        // Each outer press opens the inner dialog from its callback, and the second press runs the
        // inner pair, so yes and no each go from 1 to 2.
        Assert.Equal((2, 2), (yes, no));
        Assert.Empty(errors);
    }

    [Fact]
    public void OnlyAWatchedVideoRewardsAndUsesAView()
    {
        Build();
        var music = MusicMgr.instance.audioSource[0];
        var seen = new List<(float, float)>();
        // The reward records time scale and music volume at the moment it runs.
        UnityEngine.Events.UnityAction reward = () => seen.Add((Time.timeScale, music.volume));
        VideoPlayManager.PlayVideo(1, reward);
        Assert.Empty(seen);
        Assert.Equal("看完视频才能领取钻石！", UI.tipsText.text);
        // With no preset ad result nothing is paid, the tip is shown and position 1 keeps its 10
        // views.
        Assert.Equal(10, Views(1));

        GMGSDK.nextResult = AdPlayResultCode.Succ;
        VideoPlayManager.PlayVideo(1, reward);
        Assert.Equal(new[] { (0f, 0f) }, seen);
        // A watched ad pays once while time and music are both at 0. It then restores both to 1
        // and spends one view, from 10 to 9.
        Assert.Equal((9, 1f, 1f), (Views(1), Time.timeScale, music.volume));
        Assert.Empty(errors);
    }

    [Fact]
    public void VideoViewsAreSavedReadBackAndCleared()
    {
        Build();
        int rewards = 0;
        var tips = new List<string>();
        foreach (AdPlayResultCode code in new[] { AdPlayResultCode.Limted, AdPlayResultCode.Fail })
        {
            GMGSDK.nextResult = code;
            VideoPlayManager.PlayVideo(2, () => rewards++);
            tips.Add(UI.tipsText.text);
        }
        // The limit and failure results each show their own tip and pay nothing.
        Assert.Equal(new[] { "今天观看视频次数已达上限，请明天再来！", "当前视频播放失败，请稍后再试！" }, tips);
        Assert.Single(errors);

        EngineHost.SetPlatform(RuntimePlatform.WindowsEditor, true);
        VideoPlayManager.PlayVideo(-2, () => rewards++);
        VideoPlayManager.PlayVideo(0, () => rewards++);
        Assert.Equal("今日观看次数已达上限!", UI.tipsText.text);
        Assert.Equal(1, rewards);
        // Exactly one reward has been paid, and position 0 shows the daily-limit tip. The saved
        // string holds ten comma-separated counts, one per position, with 0 at position 0 and 9 at
        // position 2.
        Assert.Equal("0,10,9,10,10,10,10,10,10,10", PlayerPrefs.GetString("video"));

        GameScene.Build();
        // A rebuilt scene reads the counts back from PlayerPrefs.
        Assert.Equal((10, 9), (Views(1), Views(2)));
        // Each clear gives the full count again.
        VideoPlayManager.ClearData();
        EngineHost.SetPlatform(RuntimePlatform.WindowsEditor, true);
        VideoPlayManager.PlayVideo(2, () => rewards++);
        VideoPlayManager.ClearData();
        // Clearing resets every position to 10 except position 0, which stays 0.
        Assert.Equal("0,10,10,10,10,10,10,10,10,10", PlayerPrefs.GetString("video"));
    }
}
