/*
 * UI form tests open game forms, send them messages, click or tap their controls and advance
 * frames, then read back texts, sprites, visibility, slider values and recorded messages. Rec
 * stores each message of a key as "Key:value", with V flattening the payload: strings as they are,
 * maze tiles as "X,Y", sequences joined with commas, and anything else in invariant culture. The
 * small helpers look objects up by name through Find and read one component or child from them.
 * Hero, play, desk or mode settings are changed before a form is shown whenever they must shape
 * how it fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WELRINOR;
using Xunit;
using K = WELRINOR.Enum_EvenKey;

public class FormTests : GameTest
{
    static HeroSaveData Hero => Game.C_PlayerData.Hero.heroSaveData;
    static PlaySaveData Play => Game.C_PlayerData.Play.playSaveData;

    /// <summary>Records the messages of a key as "Key:value".</summary>
    static List<string> Rec(K key)
    {
        var list = new List<string>();
        Game.C_MsgEvent.AddMsgListener(key, p => list.Add(p.Key + ":" + V(p.Values)));
        return list;
    }

    /// <summary>
    /// The string case must come before the IEnumerable case, because a string is enumerable and
    /// would otherwise be joined one character at a time; a List&lt;int&gt; of 4 and 5 becomes
    /// "4,5".
    /// </summary>
    static string V(object v) => v switch
    {
        string s => s,
        MazeTile t => t.X + "," + t.Y,
        IEnumerable e => string.Join(",", e.Cast<object>()),
        _ => Convert.ToString(v, CultureInfo.InvariantCulture),
    };

    static string T(string name) => Find(name).GetComponent<Text>().text;
    static string Sp(string name) => Find(name).GetComponent<Image>().sprite.name;
    static bool On(string name) => Find(name).activeInHierarchy;
    static float Val(string name) => Find(name).GetComponent<Slider>().value;
    /// <summary>A button's label, or "-" when the button is hidden.</summary>
    static string BT(string name) => On(name) ? Find(name).transform.Find("Text").GetComponent<Text>().text : "-";
    /// <summary>
    /// One digit per named button, in the order given, 1 when it is interactable, e.g. "110111".
    /// </summary>
    static string Ok(params string[] names) => string.Concat(names.Select(n => Find(n).GetComponent<Button>().interactable ? "1" : "0"));
    /// <summary>
    /// Direct children only, in sibling order.
    /// </summary>
    static Transform[] Kids(string name) => Enumerable.Range(0, Find(name).transform.childCount).Select(Find(name).transform.GetChild).ToArray();
    static string Sub(Transform t, string child) => t.Find(child).GetComponent<Text>().text;
    static bool SubOn(Transform t, string child) => t.Find(child).gameObject.activeSelf;

    /// <summary>
    /// Sends a pointer click straight to the object, which Button and Toggle handle, then advances
    /// one frame.
    /// </summary>
    static void Tap(Transform t)
    {
        ExecuteEvents.PointerClick(t.gameObject);
        Frames(1);
    }

    /// <summary>MazeIni builds strips and rooms, scrolls to NowLayer/20; a room tap sends IntoArea, btn_Enter loads scene 1; layer 0 plays the 6 s intro; a new MazeIni replaces the strips; a destroyed map hears no more.</summary>
    [Fact]
    public void MapBuildsRoomsAndTaps()
    {
        Boot();
        var ev = Rec(K.MazeEven);
        Show<UIMaze_Map>();
        MazeMapData map = Game.C_PlayerData.Maze.mazeMapData;
        Send(K.UI, "MazeIni", map);
        Frames(1);
        Assert.Equal(7, Find("MazeLayerCanvas").transform.childCount);
        // The bar sits at 0.1, which is 2/20 for the saved layer 2.
        Assert.Equal(0.1f, Find("MazeMapBar").GetComponent<Scrollbar>().value, 4);
        Assert.Equal(-150f, Find("Bg_3").GetComponent<RectTransform>().anchoredPosition.y, 2);
        Transform[] rooms = Kids("MazeAreaCanvas");
        // Each room reads as interactable flag, then its name or "-", then "F" when finished; only
        // the fourth and fifth rooms can be tapped.
        Assert.Equal(new[] { "0|-|F", "0|-|F", "0|-|-", "1|Shrine|-", "1|Elite: Bandit chief|-", "0|Boss: Old dragon|-" }, rooms.Select(r =>
            (r.GetComponent<Button>().interactable ? "1|" : "0|") + (SubOn(r, "Name") ? Sub(r, "Name") : "-") + (SubOn(r, "Finish") ? "|F" : "|-")));
        Assert.Equal("MazeItemAt_Elite", rooms[4].GetComponent<UIMazeAreaItem>().Item.sprite.name);
        Tap(rooms[2]);
        Tap(rooms[4]);
        // The tap on the third room, which is not interactable, sent nothing; the elite room sent
        // IntoArea with its tile 1,2.
        Assert.Equal(new[] { "IntoArea:1,2" }, ev);
        Click("btn_Enter");
        Assert.Equal(1, Game.C_Scene.SceneId);

        map.NowLayer = 0;
        Send(K.UI, "MazeIni", map);
        Assert.Equal("Dark forest", T("MazeName"));
        // At 5.9 s the intro still runs: the name shows, scrolling is off and the bar's animator
        // is on; 0.2 s more passes 6 s and undoes all three.
        Frames(1, 5.9f);
        // The count stays 7, so the new MazeIni replaced the strips instead of adding to them.
        Assert.Equal(7, Find("MazeLayerCanvas").transform.childCount);
        Assert.True(On("MazeName"));
        Assert.False(Find("UIMaze_Map(Clone)").GetComponent<ScrollRect>().enabled);
        Assert.True(Find("MazeMapBar").GetComponent<Animator>().enabled);
        Frames(1, 0.2f);
        Assert.False(On("MazeName"));
        Assert.True(Find("UIMaze_Map(Clone)").GetComponent<ScrollRect>().enabled);
        Assert.False(Find("MazeMapBar").GetComponent<Animator>().enabled);
        Scrollbar bar = Find("MazeMapBar").GetComponent<Scrollbar>();
        UnityEngine.Object.Destroy(Find("UIMaze_Map(Clone)"));
        Frames(1);
        map.NowLayer = 4;
        Send(K.UI, "MazeIni", map);
        // Layer 4 would move the bar to 0.2, so the kept bar still reading 0.1 shows that the
        // destroyed map no longer listens.
        Assert.Equal(0.1f, bar.value, 4);
    }

    /// <summary>Room X even right / odd left 240 apart, Y*200+200 (+200 boss); big non-boss rooms 700x130, others native 100x100.</summary>
    [Fact]
    public void MapRoomPositionsAndSizes()
    {
        Boot();
        Show<UIMaze_Map>();
        MazeArea[][] a = Game.C_PlayerData.Maze.mazeMapData.Array_MazeArea;
        // Removing room [1][0] and moving two tiles shows that positions follow each room's tile,
        // not its slot in the array.
        a[1][0] = null;
        a[1][1].Tile.X = 3;
        a[2][1].Tile.X = 2;
        Send(K.UI, "MazeIni", Game.C_PlayerData.Maze.mazeMapData);
        // Tile X 3 is odd, so that room sits left at 320, while X 2 is even and sits right at
        // 1040; rows step 200 in y, with the boss a further 200 up at 1000.
        Assert.Equal(new[] { "800,200,700x130", "320,400,100x100", "800,600,700x130", "1040,600,100x100", "800,1000,100x100" }, Kids("MazeAreaCanvas").Select(r =>
        {
            Vector2 s = r.GetComponent<UIMazeAreaItem>().BG.GetComponent<RectTransform>().sizeDelta;
            return $"{r.localPosition.x},{r.localPosition.y},{s.x}x{s.y}";
        }));
    }

    /// <summary>UpData shows an event's texts and choices; taps send outcomes (Rand rolled on the seed) and a camera shake.</summary>
    [Fact]
    public void EventShowsChoicesAndPlaysThem()
    {
        Boot();
        var call = Rec(K.MazeEvenCall);
        var cam = Rec(K.Camera);
        Show<UIMaze_MazeEven>();
        // The seed is fixed so the Rand outcome rolled by each tap below repeats.
        Game.C_RandSeed.Seed = 1;
        Send(K.MazeEven, "UpData", 1);
        Assert.Equal("Roadside altar|An old altar; its candles still burn.|MazeEven_1|HeroBG_2", $"{T("MazeEvenName")}|{T("MazeEvenDes")}|{Sp("Bg")}|{Sp("HeroBg")}");
        // Event 1 has three choices, so Bnt_4 is hidden and reads "-".
        Assert.Equal(new[] { "Rest", "Offer gold (needs 50 gold)", "Push through (needs HP above 10)", "-" }, new[] { "Bnt_1", "Bnt_2", "Bnt_3", "Bnt_4" }.Select(BT));
        Click("Bnt_1");
        Click("Bnt_3");
        Game.C_RandSeed.Seed = 3;
        Click("Bnt_2");
        Game.C_RandSeed.Seed = 1;
        Click("Bnt_2");
        // Bnt_1 gave 3:10 and Bnt_3 gave 6:-10 then 1:30; Bnt_2 under seed 3 adds the rolled 1:100
        // before 5:-50, and under seed 1 gives 5:-50 alone.
        Assert.Equal(new[] { "3:10", "6:-10", "1:30", "1:100", "5:-50", "5:-50" }, call);
        // Every choice tap, four in all, also shakes the UI camera by 0.5.
        Assert.Equal(Enumerable.Repeat("ShakeUICamera:0.5", 4), cam);
        Send(K.MazeEven, "UpData", 2);
        Assert.Equal("Card_1001|Use keys (needs 2 keys)", Sp("Bg") + "|" + BT("Bnt_4"));
    }

    /// <summary>Choice conditions (card types 1-4, UpCard 0 when the value is not 0, every card pair must hold; gold at least; HP above) in both event and work forms.</summary>
    [Theory]
    [InlineData(80, 40, 0, 0, "111011")]
    [InlineData(50, 11, 0, 0, "111011")]
    [InlineData(49, 10, 0, 0, "001011")]
    [InlineData(80, 40, 1, 1010, "110111")]
    [InlineData(80, 40, 3, 0, "111001")]
    [InlineData(80, 40, 5, 0, "111001")]
    public void ChoiceConditions(int gold, int hp, int dropUid, int addCard, string expect)
    {
        Boot();
        Hero.m_HeroGold = gold;
        Hero.m_HeroHp = hp;
        // The desk card with this uid is removed, and a nonzero addCard puts that card under uid
        // 9, changing which card conditions hold.
        Game.C_PlayerData.Desk.Dic_CardsDeskData.Remove(dropUid);
        if (addCard != 0)
        {
            Game.C_PlayerData.Desk.Dic_CardsDeskData[9] = new CardData { CardCfgId = addCard };
        }
        Show<UIMaze_MazeEven>();
        Show<UIMaze_Work>();
        // Work ids 103 to 108 stand for event 1's Bnt_2 and Bnt_3 and event 2's four buttons, so
        // both forms must give the same six digits.
        Send(K.MazeEven, "IniWork", new List<int> { 103, 104, 105, 106, 107, 108 });
        Send(K.MazeEven, "UpData", 1);
        // E.g. gold 49 and HP 10 give "00" here: gold must be at least 50 and HP above 10.
        string even = Ok("Bnt_2", "Bnt_3");
        Send(K.MazeEven, "UpData", 2);
        even += Ok("Bnt_1", "Bnt_2", "Bnt_3", "Bnt_4");
        Assert.Equal(expect, even);
        Assert.Equal(expect, Ok("Btn_1", "Btn_2", "Btn_3", "Btn_4", "Btn_5", "Btn_6"));
    }

    /// <summary>Mod 1 (set before Start) opens the work form with "96", mod 0 the shop with "98"+area id; GoOn sends "0"; ShopExit hides Btn_Into.</summary>
    [Fact]
    public void NpcEntersWorkOrShop()
    {
        Boot();
        var call = Rec(K.MazeEvenCall);
        // Area id 3 appears in the shop call as "98:3".
        Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaId = 3;
        Game.C_UI.ShowUIForms("UIMaze_NPC");
        // NpcMod is sent before the first frame, so the form's start sees mode 1.
        Send(K.UI, "NpcMod", 1);
        Frames(1);
        Assert.Equal("Npc_Work|HeroBG_2|Enter", $"{Sp("BG")}|{Sp("HeroBG")}|{BT("Btn_Into")}");
        Click("Btn_Into");
        Assert.True(On("UIMaze_Work(Clone)"));
        Send(K.UI, "NpcMod", 0);
        Click("Btn_Into");
        Click("Btn_GoOn");
        Assert.Equal(new[] { "96:0", "98:3", "0:0" }, call);
        Assert.True(On("Btn_Into"));
        Send(K.UI, "ShopExit", 0);
        Assert.False(On("Btn_Into"));
    }

    /// <summary>HUD readouts from the saves and on messages, the adventure skill (cooldown reached, scene 3, not while picking cards; then reset), the achievement pop-up.</summary>
    [Fact]
    public void HudReadoutsSkillAndAchieve()
    {
        Boot();
        var call = Rec(K.MazeEvenCall);
        Show<UIMaze_UI>();
        // Gold, HP as current/max, the name and four attributes come from the saves as soon as the
        // form is shown.
        Assert.Equal("80|40/70|Ada|3|2|1|0|Nation_1", string.Join("|", new[] { "GoldVal", "HPVal", "btn_Name", "Att_1_Val", "Att_2_Val", "Att_3_Val", "Att_4_Val" }.Select(T)) + "|" + Sp("Nation"));
        Assert.False(On("PetReady"));
        // The pet is not ready yet; its cooldown slider stands at 5/7.
        Assert.Equal(5 / 7f, Val("PetCoolDown"), 4);
        Assert.Equal("True|MzSk_2|Pick a card", $"{On("MzSkReady")}|{Sp("MazeSkShow")}|{T("MzSkName")}");
        Assert.Equal(0f, Val("MzSkCoolDown"));
        Hero.m_HeroGold = 95;
        Hero.m_HeroHp = 12;
        Send(K.UI, "GoldUpData", 0);
        Send(K.UI, "HpUpData", 0);
        Assert.Equal("95|12/70", T("GoldVal") + "|" + T("HPVal"));

        Click("MazeSkShow");
        Game.C_Scene.LoadScene(3);
        Send(K.UI, "SeletCards", 0);
        // The click outside scene 3 and the click while picking cards both sent nothing and kept
        // the cooldown at 4.
        Click("MazeSkShow");
        Assert.Empty(call);
        Assert.Equal(4, Hero.m_MzSkill_CoolDown);
        Send(K.UI, "SeletCardsEnd", 0);
        Click("MazeSkShow");
        // After SeletCardsEnd a click sends 97 with the cooldown value 4 and then resets it to 0.
        Assert.Equal(new[] { "97:4" }, call);
        Assert.Null(Find("TextShow(Clone)"));
        Assert.Equal(0, Hero.m_MzSkill_CoolDown);
        Assert.Equal("False|1|True", $"{On("MzSkReady")}|{Val("MzSkCoolDown")}|{Find("MazeSkShow").GetComponent<TouchShowItem>().enabled}");
        Click("MazeSkShow");
        // Once used, the skill is not ready: a click shows the hint text and sends nothing more.
        Assert.Equal("Adventure skill: tap to use once charged|1", T("TextShow(Clone)") + "|" + call.Count);

        Send(K.Achieve, "Achieve", 7);
        Assert.Equal("Sea of mana", Find("AchieveShow(Clone)").GetComponent<AchieveShowItem>().Name.text);
        // The achievement pop-up is still there at 1.9 s and gone at 2.1 s.
        Frames(1, 1.9f);
        Assert.NotNull(Find("AchieveShow(Clone)"));
        Frames(1, 0.2f);
        Assert.Null(Find("AchieveShow(Clone)"));
    }

    /// <summary>Queued pop-ups play newest first, one per 0.3 s.</summary>
    [Fact]
    public void HudPopupsPlayNewestFirst()
    {
        Boot();
        Show<UIMaze_UI>();
        Send(K.UI, "CardAward", new CardData { CardCfgId = 1001 });
        Send(K.UI, "ShowText", 151);
        Send(K.UI, "CardRemove", new CardData { CardCfgId = 1003 });
        // Frame times add up to 0.31, 0.62 and 0.93 s; checks just before and after each 0.3 s
        // step show CardRemove, then ShowText, then CardAward, the reverse of the order sent.
        Frames(1, 0.29f);
        Assert.Null(Find("CardRemove(Clone)"));
        Frames(1, 0.02f);
        Assert.Equal("Shield wall", Find("CardRemove(Clone)").GetComponentsInChildren<CardItem>()[0].Name.text);
        Frames(1, 0.29f);
        Assert.Null(Find("TextShow(Clone)"));
        Frames(1, 0.02f);
        Assert.Equal("Victory", T("TextShow(Clone)"));
        Assert.Null(Find("CardAward(Clone)"));
        Frames(1, 0.31f);
        Assert.Equal("Charge", Find("CardAward(Clone)").GetComponentsInChildren<CardItem>()[0].Name.text);
    }

    /// <summary>IniWork fills the buttons (text, cardBg colour, conditions) and hides the rest; a tap plays the choice, closes the form and sends ShopExit.</summary>
    [Fact]
    public void WorkFillsAndPlaysChoice()
    {
        Boot();
        var call = Rec(K.MazeEvenCall);
        var ui = Rec(K.UI);
        var cam = Rec(K.Camera);
        Show<UIMaze_Work>();
        Send(K.MazeEven, "IniWork", new List<int> { 107, 108 });
        // Two ids fill only Btn_1 and Btn_2; Btn_3 and the rest are hidden.
        Assert.Equal("True|False", $"{On("Btn_2")}|{On("Btn_3")}");
        Send(K.MazeEven, "IniWork", new List<int> { 103, 104, 105, 106, 107, 108 });
        string[] b = { "Btn_1", "Btn_2", "Btn_3", "Btn_4", "Btn_5", "Btn_6" };
        Assert.Equal(new[] { "Offer gold (needs 50 gold)", "Push through (needs HP above 10)", "Give a valor card", "Give a wisdom card", "Trade cards", "Use keys (needs 2 keys)" }, b.Select(BT));
        Assert.Equal("WorkCard_2 WorkCard_3 WorkCard_1 WorkCard_2 WorkCard_3 WorkCard_0", string.Join(" ", b.Select(Sp)));
        Send(K.MazeEven, "IniWork", new List<int> { 103, 104, 105 });
        // A shorter list hides buttons that a longer list had shown.
        Assert.False(On("Btn_6"));
        Click("Btn_4");
        // Btn_4 is hidden after three ids, so clicking it sends nothing.
        Assert.Empty(call);
        Click("Btn_2");
        // Btn_2 (id 104) plays 6:-10 then 1:30, as event 1's Bnt_3 does, and closes the form with
        // one ShopExit.
        Assert.Equal(new[] { "6:-10", "1:30" }, call);
        Assert.Equal(new[] { "ShopExit:0" }, ui);
        Assert.Equal(new[] { "ShakeUICamera:0.5" }, cam);
        Assert.False(On("UIMaze_Work(Clone)"));
    }

    /// <summary>
    /// One log row as hero, map, result, score and date.
    /// </summary>
    static string Row(Transform r) => string.Join("|", new[] { "Hero", "Map", "Result", "Score", "Date" }.Select(c => Sub(r, c)));
    /// <summary>
    /// The "x " mark shows that the entry's Lock child is active.
    /// </summary>
    static string Named(Transform r) => (SubOn(r, "Lock") ? "x " : "") + Sub(r, "Name");

    /// <summary>Logs newest first, text 147 when empty, scroll height; achievements and monsters tabs with unlocked ones first, team 999 skipped.</summary>
    [Fact]
    public void RecordsListsTabs()
    {
        Boot();
        Show<UIRecordDesk>();
        // The later date comes first.
        Assert.Equal(new[] { "Knight|3 Old mine|Defeat|400|2026-12-05 21:40", "Mage|5 Dark forest|Victory|900|2026-12-01 20:15" }, Kids("LogsPanel").Select(Row));
        Assert.False(On("LogText"));
        Click("Btn_Achieve");
        Assert.Equal(new[] { "Close call", "x Collector", "x Lean", "x Sea of mana", "x Untouched" }, Kids("LogsPanel").Select(Named));
        Play.UnLockTeam.Add(3);
        // Team 3 is unlocked before the monster tab is built, so the tab shows it.
        Click("Btn_Monster");
        Assert.Equal(new[] { "Old dragon", "Slime band", "x ???" }, Kids("LogsPanel").Select(Named));

        List<LogRecordData> logs = Game.C_PlayerData.Logs.List_LogRecordData;
        LogRecordData first = logs[0];
        logs.Clear();
        Click("Btn_Logs");
        Assert.Empty(Kids("LogsPanel"));
        // Clearing the logs empties the list and shows text 147 in its place.
        Assert.Equal("True|No runs recorded yet", $"{On("LogText")}|{T("LogText")}");
        logs.AddRange(Enumerable.Repeat(first, 8));
        Click("Btn_Logs");
        Assert.Equal(8, Kids("LogsPanel").Length);
        // Eight rows stretch the scroll panel, moving its bottom offset to -390.
        Assert.Equal(-390f, Find("ScrollPanel").GetComponent<RectTransform>().offsetMin.y);
    }

    /// <summary>SetDeck lists the hero's decks with lock states, first on and announced; a locked tap shows 1112; Btn_Start sends StartGame.</summary>
    [Fact]
    public void DeckPickerListsAndStarts()
    {
        Boot();
        var hs = Rec(K.HeroStart);
        Show<UISeletDeck>();
        Send(K.UI, "SetDeck", 2);
        Transform[] d = Kids("DeckPanel");
        // Each deck reads as name, toggle on, interactable; the advanced deck is locked and off.
        Assert.Equal(new[] { "Mage deck True True", "x Mage advanced deck False False" }, d.Select(r => $"{Named(r)} {r.GetComponent<Toggle>().isOn} {r.GetComponent<Toggle>().interactable}"));
        Tap(d[1]);
        Assert.Equal("This deck is locked", T("TextShow(Clone)"));
        // Tapping the locked deck shows the hint and leaves that toggle off.
        Assert.False(d[1].GetComponent<Toggle>().isOn);
        Tap(d[0]);
        Click("Btn_Start");
        Assert.Equal(new[] { "SeletDeck:21", "SeletDeck:21", "StartGame:0" }, hs);
        Play.UnLockDeck.Add(12);
        Send(K.UI, "SetDeck", 1);
        Frames(1);
        // With deck 12 unlocked, hero 1's advanced deck loses its lock mark, and its first deck,
        // 11, is announced.
        Assert.Equal(new[] { "Knight deck", "Knight advanced deck" }, Kids("DeckPanel").Select(Named));
        Assert.Equal("SeletDeck:11", hs.Last());
    }

    /// <summary>Hero 2 by default (stars, HP, gold, treasure, experience, reward); switching hero; Btn_Start sends [hero, seed, level].</summary>
    [Fact]
    public void HeroPickerShowsAndStarts()
    {
        Boot();
        var hs = Rec(K.HeroStart);
        Show<UISeletHero>();
        Assert.Equal("Mage|70/70|120|Staff|Calls an apprentice|Treasure_3002", string.Join("|", new[] { "Name", "HpVal", "GoldVal", "TreName", "Tredes" }.Select(T)) + "|" + Sp("TreIcon"));
        Assert.NotNull(Find("HeroModel_2(Clone)"));
        Assert.True(Find("Btn_Hero2").GetComponent<Toggle>().isOn);
        Assert.Equal("Difficulty 1|Star_Gold Star_Bg Star_Bg", T("UpLevelText") + "|" + Sp("Star_1") + " " + Sp("Star_2") + " " + Sp("Star_7"));
        Assert.Equal("True|True|1|150/200", $"{On("Btn_UpType")}|{On("Btn_SetSeed")}|{T("Level")}|{T("Exp")}");
        Assert.Equal(0.75f, Val("ExpSlider"));
        Assert.Equal("True|Statue", $"{On("PassName")}|{Find("PassAward").GetComponentsInChildren<TreaShowItem>()[0].Name.text}");
        // Seed 77 goes into the start message as hero 2, seed 77, level 1.
        Send(K.UI, "SetSeed", 77UL);
        Click("Btn_Start");
        Click("Btn_Hero3");
        Assert.Equal("Warden|80/80|80|Iron shield|", string.Join("|", new[] { "Name", "HpVal", "GoldVal", "TreName", "SeedVal" }.Select(T)));
        // Hero 3 hides the type, seed and experience panels, and its start sends seed 0 and level
        // 0.
        Assert.Equal("False|False|False", $"{On("Btn_UpType")}|{On("Btn_SetSeed")}|{On("ExpPlane")}");
        Assert.NotNull(Find("HeroModel_3(Clone)"));
        Click("Btn_Start");
        Assert.Equal(new[] { "SeletHero:2,77,1", "SeletHero:3,0,0" }, hs);
        // Hero 3 starts at level 0: no difficulty stars.
        Assert.False(On("StarPanle") || On("UpLevelText"));
    }

    /// <summary>GameMod 1 locks heroes 1 and 4 (hint 1003, selection kept); hero 3 stays open.</summary>
    [Fact]
    public void HeroPickerModeOneLocks()
    {
        // The mode is set before Boot, so the game booted for this test runs in mode 1.
        Game.GameMod = 1;
        Boot();
        Show<UISeletHero>();
        Assert.Equal("False True True False", string.Join(" ", new[] { "Image_1", "Image_2", "Image_3", "Image_4" }.Select(n => On(n).ToString())));
        Click("Btn_Hero1");
        Click("Btn_Hero4");
        // Clicking a locked hero shows the hint and keeps the earlier pick, so the name still
        // reads Mage.
        Assert.Equal("This hero is locked|Mage", T("TextShow(Clone)") + "|" + T("Name"));
        Click("Btn_Hero3");
        Assert.Equal("Warden", T("Name"));
    }

    /// <summary>Level from setting 10000 thresholds (-1 below the first), progress "a/b" and slider; panel hidden at max level and at 0 exp.</summary>
    [Theory]
    [InlineData(50, "0|50/100|0.5")]
    [InlineData(100, "1|0/200|0")]
    [InlineData(1499, "4|499/500|0.998")]
    [InlineData(1500, "-")]
    [InlineData(0, "-")]
    public void HeroExpLevel(int exp, string expect)
    {
        Boot();
        Play.HeroExp[2] = exp;
        Show<UISeletHero>();
        // 50 exp is level 0 at 50/100 with slider 0.5; 1499 is level 4 at 499/500, so that level
        // starts at 1000; 1500, the maximum, hides the panel.
        Assert.Equal(expect, On("ExpPlane") ? $"{T("Level")}|{T("Exp")}|{Val("ExpSlider").ToString(CultureInfo.InvariantCulture)}" : "-");
    }

    /// <summary>The pass reward preview hides when the level's reward is unlocked (normal: 4002) or a seed is set; up type shows 4003.</summary>
    [Fact]
    public void HeroRewardPreview()
    {
        Boot();
        Show<UISeletHero>();
        Click("Btn_NormalType");
        // The normal type's reward 4002 is already unlocked, so the preview and the stars hide.
        Assert.False(On("PassName"));
        Assert.False(On("StarPanle"));
        Click("Btn_UpType");
        Assert.True(On("PassName"));
        Assert.Equal(new[] { "Statue" }, Find("PassAward").GetComponentsInChildren<TreaShowItem>().Select(t => t.Name.text));
        Send(K.UI, "SetSeed", 5UL);
        // A seed hides the preview even on the up type.
        Assert.Equal("False|5", $"{On("PassName")}|{T("SeedVal")}");
        // The preview's treasure goes with it.
        Assert.Empty(Find("PassAward").GetComponentsInChildren<TreaShowItem>());
    }
}
