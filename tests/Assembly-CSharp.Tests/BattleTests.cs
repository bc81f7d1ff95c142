/*
 * Battle tests boot the game through the inherited Boot, Send and Frames helpers, put a
 * BootstrapManager on a new GameObject, drive it with messages and frames, and then check the
 * battle data, the saved JSON files and the messages sent. Tests change hero, maze or play fields
 * between Boot and Battle when those fields must shape the battle start. Units, Added and Evens
 * read M, so they work only after Battle has run. Watch collects message keys in arrival order,
 * and several tests compare that list as one joined string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WELRINOR;
using Xunit;
using K = WELRINOR.Enum_EvenKey;

public class BattleTests : GameTest
{
    /// <summary>
    /// Set by Battle; it stays null until then, so every shortcut that reads it throws before a
    /// battle starts.
    /// </summary>
    BootstrapManager M;
    static BattleTempData B => Game.C_TempData.Battle;
    /// <summary>
    /// Index 1 is the side whose hero HP matches the saved hero (40 at start), and index 0 is the
    /// AI side, as the start test shows.
    /// </summary>
    static BattlePlayerData P => B.List_Player[1];
    static HeroSaveData Hero => Game.C_PlayerData.Hero.heroSaveData;
    static MazeMapData Maze => Game.C_PlayerData.Maze.mazeMapData;
    static PlaySaveData Play => Game.C_PlayerData.Play.playSaveData;
    static List<LogRecordData> Logs => Game.C_PlayerData.Logs.List_LogRecordData;
    List<UnitIniData> Units => M.UnitSpawnData.List_UnitSpawn;
    /// <summary>
    /// The battle start spawns exactly ten units (see the start test), so skipping them leaves only
    /// the units added later in the test.
    /// </summary>
    IEnumerable<int> Added => Units.Skip(10).Select(u => u.UnitId_Cfg);
    Dictionary<int, List<EvenData>> Evens => M.EvenTriggerData.Dic_EvenTrigger;
    /// <summary>
    /// Save file names without extension, sorted ordinally and joined with commas, so tests can see
    /// which saves a battle end wrote or wiped.
    /// </summary>
    string Files => string.Join(",", Directory.GetFiles(SaveDir).Select(Path.GetFileNameWithoutExtension).OrderBy(f => f, StringComparer.Ordinal));

    /// <summary>
    /// First is the root object's first property and First again is that property's value, so
    /// checks read inside a save's single top-level property.
    /// </summary>
    JToken Saved(string name) => JObject.Parse(File.ReadAllText(Path.Combine(SaveDir, name + ".json"))).First.First;

    void Battle()
    {
        M = new GameObject("Battle").AddComponent<BootstrapManager>();
        // One frame lets the new manager's start work run before any spawn, save or event is
        // checked.
        Frames(1);
    }

    static List<string> Watch(params K[] keys)
    {
        // One list is shared by all the keys, so messages from different keys stay in the order
        // they arrived.
        List<string> l = new List<string>();
        foreach (K k in keys)
        {
            // An int payload is appended to the key, so "Win" with 0 is recorded as "Win0"; other
            // payloads record the key alone.
            Game.C_MsgEvent.AddMsgListener(k, p => l.Add(p.Values is int i ? p.Key + i : p.Key));
        }
        return l;
    }

    static BattleCardIniData Hand(int cfg, int type, int uid, int frist = 0)
    {
        // Carp 1 puts the card on the player's side; callers may set more fields afterwards,
        // because the hand holds this same object.
        BattleCardIniData c = new BattleCardIniData { UId = uid, CfgId = cfg, Type = type, Carp = 1, Frist = frist };
        P.M_List_Cards_Hand.Add(c);
        return c;
    }

    static void Cast(BattleCardIniData c) => Send(K.Player, "CastSkill", c);

    /// <summary>Start saves desk, maze and hero, builds both sides from saves and tables, lists the spawns in order, queues event 1.</summary>
    [Fact]
    public void BattleStartSavesAndSpawnsBothSides()
    {
        Boot();
        foreach (string f in new[] { "Desk", "Maze", "Hero" })
        {
            // With these three saves deleted first, the files checked below can only have been
            // written by the battle start.
            File.Delete(Path.Combine(SaveDir, f + ".json"));
        }
        Battle();
        Assert.Equal(5, Saved("Desk").Count());
        Assert.Equal(2, (int)Saved("Maze")["NowIntoTeam"]);
        Assert.Equal(40, (int)Saved("Hero")["m_HeroHp"]);
        Assert.Equal(new[] { 203, 290, 102, 190, 601, 602, 703, 705, 712, 711 }, Units.Select(u => u.UnitId_Cfg));
        // Enemy units carry Carp -1 and player units 1, interleaved in the fixed spawn order shown
        // above.
        Assert.Equal(new[] { -1, -1, 1, 1, 1, -1, 1, 1, 1, -1 }, Units.Select(u => u.Carp));
        Assert.Equal((50, 40, 70), (Units[1].AddHp, Units[3].AddHp, Units[3].AddHpMax));
        BattlePlayerData ai = B.List_Player[0];
        Assert.Equal((10, 2, 2, 50), (ai.M_Mana, ai.M_Class, ai.M_Pet, ai.M_HeroUnderFireData.Hp));
        Assert.Equal((10, 2, 1, 40, 70, 1), (P.M_Mana, P.M_Class, P.M_Pet, P.M_HeroUnderFireData.Hp, P.M_HeroUnderFireData.HpMax, P.M_Dic_AttBatle[Enum_HeroBattleAtt.CoolHeart]));
        Assert.Single(Evens[1]);
    }

    /// <summary>A played card spawns its units, pays its cost, leaves the hand, queues event 6 and raises the counters; its and its bless card's 0 entities are skipped.</summary>
    [Fact]
    public void CastSkill()
    {
        Boot();
        Battle();
        BattleCardIniData c = Hand(1004, 4, 7);
        // These bonuses and the position must reach every unit the card spawns; below, AddHpMax is
        // checked to equal AddHp at 3, and x to be 1.
        c.AddAttack = 2;
        c.AddHp = 3;
        c.pos = new Vector3(1, 0, 2);
        // The second card carries bless 1010 and stays in the hand until the second cast.
        Hand(1001, 1, 8).Bless = 1010;
        Cast(c);
        Assert.Equal(new[] { 504, 505 }, Added);
        Assert.All(Units.Skip(10), u => Assert.Equal((1, 2, 3, 3, true, true, 1f), (u.Carp, u.AddAttack, u.AddHp, u.AddHpMax, u.World, u.NoTargetAttack, u.pos.x)));
        // Mana starts at 10, so the 1004 card cost 6 here.
        Assert.Equal(4, P.M_Mana);
        Assert.Equal(new[] { 8 }, P.M_List_Cards_Hand.Select(h => h.UId));
        EvenData e = Assert.Single(Evens[6]);
        Assert.Equal((1, 1004, Enum_UnitType.Agility, 3), (e._Carp, e._CfgId, e._UnitType, e._UnitClass));
        Assert.False(Evens.ContainsKey(11));
        // A type 4 card raised counters 4, 5 and 6 by one each.
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 1 }, P.M_UesCard);
        Cast(P.M_List_Cards_Hand[0]);
        // The blessed 1001 card adds 501 and 506 after the first card's units.
        Assert.Equal(new[] { 504, 505, 501, 506 }, Added);
    }

    /// <summary>Cost: each CostAddType branch (counters 1,2,1,3,0,1,2, hand size, CoolHeart 1), AddCost, banner, bless average, Frist 9, floor 0.</summary>
    [Theory]
    [InlineData(1001, 1, 0, 0, 0, 1, 4)]
    [InlineData(1002, 2, 0, 0, 0, 1, 3)]
    [InlineData(1003, 3, 0, 0, 0, 1, 2)]
    [InlineData(1004, 4, 0, 0, 0, 1, 3)]
    [InlineData(1005, 1, 0, 0, 0, 1, 2)]
    [InlineData(1006, 2, 0, 0, 0, 1, 5)]
    [InlineData(1007, 3, 0, 0, 0, 1, 2)]
    [InlineData(1008, 4, 0, 0, 0, 4, 2)]
    [InlineData(1009, 1, 0, 0, 0, 1, 6)]
    [InlineData(1001, 1, 0, 0, 2, 1, 6)]
    [InlineData(1002, 2, 1003, 0, 0, 1, 2)]
    [InlineData(1006, 2, 0, 9, 0, 1, 3)]
    [InlineData(1011, 4, 0, 0, 0, 1, 0)]
    public void Cost(int cfg, int type, int bless, int frist, int addCost, int hand, int pay)
    {
        Boot();
        Battle();
        // Preset counters give each CostAddType branch a different value to read; mana starts at
        // 10, so pay is 10 minus the mana left, e.g. the plain 1001 row pays 4 and the same card
        // with AddCost 2 pays 6.
        P.M_UesCard = new[] { 1, 2, 1, 3, 0, 1, 2 };
        BattleCardIniData c = Hand(cfg, type, 1, frist);
        c.Bless = bless;
        c.AddCost = addCost;
        // Filler cards with uids 2 to hand pad the hand, so the hand-size row (1008, hand 4) sees
        // four cards, the cast one included.
        for (int i = 2; i <= hand; i++)
        {
            Hand(1001, 1, i);
        }
        Cast(c);
        // In the last row card 1011 pays 0, so mana stays at 10; the Frist 9 row shows 1006
        // dropping from 5 to 3.
        Assert.Equal(10 - pay, P.M_Mana);
    }

    /// <summary>A Nothingness card pays and leaves the hand without event 6; a Trigger card spawns but pays, removes and counts nothing.</summary>
    [Fact]
    public void NothingnessAndTrigger()
    {
        Boot();
        Battle();
        BattleCardIniData n = Hand(1003, 3, 1), t = Hand(1001, 1, 2);
        Cast(n);
        // With fresh counters the Nothingness card paid 3 (10 - 7).
        Assert.Equal(7, P.M_Mana);
        Assert.False(Evens.ContainsKey(6));
        // Trigger is set on the same object that is still in the hand, after the first cast.
        t.Trigger = true;
        Cast(t);
        Assert.Equal(new[] { 503, 501 }, Added);
        // The Trigger cast spends nothing, and its card (uid 2) stays in the hand.
        Assert.Equal(7, P.M_Mana);
        Assert.Equal(new[] { 2 }, P.M_List_Cards_Hand.Select(h => h.UId));
        Assert.False(Evens.ContainsKey(6));
        // Only the Nothingness cast moved counters, slots 3 and 5; the Trigger cast added none.
        Assert.Equal(new[] { 0, 0, 0, 1, 0, 1, 0 }, P.M_UesCard);
    }

    /// <summary>Frist buffs every unit of the card: type 1 gets the larger chances, 10-20 read setting 20000.</summary>
    [Theory]
    [InlineData(2, 1, "100,0,0,0,0,")]
    [InlineData(2, 4, "20,0,0,0,0,")]
    [InlineData(3, 4, "0,1,0,0,0,")]
    [InlineData(4, 4, "0,0,40,0,0,")]
    [InlineData(5, 4, "0,0,0,100,0,")]
    [InlineData(6, 1, "0,0,0,0,0,2:100")]
    [InlineData(6, 4, "0,0,0,0,0,2:20")]
    [InlineData(7, 1, "0,0,0,0,0,1:100")]
    [InlineData(7, 4, "0,0,0,0,0,1:20")]
    [InlineData(8, 1, "0,0,0,0,0,3:25")]
    [InlineData(8, 4, "0,0,0,0,0,3:5")]
    [InlineData(10, 4, "0,0,0,0,1,")]
    [InlineData(20, 4, "0,0,0,0,11,")]
    public void Frist(int frist, int type, string buff)
    {
        Boot();
        Battle();
        // Type 1 uses card 1001, which spawns one unit, and type 4 uses 1004, which spawns two,
        // hence the one or two expected rows.
        Cast(Hand(type == 1 ? 1001 : 1004, type, 1, frist));
        Assert.Equal(Enumerable.Repeat(buff, type == 1 ? 1 : 2), Units.Skip(10).Select(u =>
            $"{u.AddSteal},{u.AddAmmo},{u.AddCrit},{u.AddTime},{u.AddUnitSub},{string.Join(";", u.Add_Effect_Rand.Select(r => r.Key + ":" + r.Value))}"));
    }

    /// <summary>A discard spawns the discard units and queues event 14, then 11 once the hand is empty, paying nothing.</summary>
    [Fact]
    public void Discard()
    {
        Boot();
        Battle();
        BattleCardIniData c = Hand(1002, 2, 4);
        Hand(1001, 1, 5);
        Send(K.Player, "DiscardCard", c);
        // Discarding 1002 spawns 511 and removes uid 4, leaving uid 5.
        Assert.Equal(new[] { 511 }, Added);
        Assert.Equal(new[] { 5 }, P.M_List_Cards_Hand.Select(h => h.UId));
        Assert.Equal(2, Assert.Single(Evens[14])._UnitClass);
        Assert.False(Evens.ContainsKey(11));
        // This discard empties the hand, so event 11 appears beside a second event 14.
        Send(K.Player, "DiscardCard", P.M_List_Cards_Hand[0]);
        Assert.Empty(P.M_List_Cards_Hand);
        Assert.Equal(2, Evens[14].Count);
        Assert.Single(Evens[11]);
        // Neither discard spent mana or changed the play counters.
        Assert.Equal(10, P.M_Mana);
        Assert.Equal(new int[7], P.M_UesCard);
    }

    /// <summary>Pet card units scale with pet level; the player's pet resets cooldown and counts, the AI's clears AiPlayPet.</summary>
    [Fact]
    public void Pet()
    {
        Boot();
        // Level 3 is set before Battle; the pet units below get attack 15 and HP 30 on the player
        // side, and 9 and 60 on the AI side.
        Hero.m_GameHeroLevel = 3;
        Battle();
        // AiPlayPet starts true so the test can see the player's pet (1) leave it set and the AI's
        // pet (-1) clear it.
        B.AiPlayPet = true;
        Send(K.Player, "UesPetCard", 1);
        Assert.Equal((0, 4, true), (Hero.m_PetCoolDown, Hero.m_SumUesPet, B.AiPlayPet));
        Send(K.Player, "UesPetCard", -1);
        // The AI pet leaves the hero's use count at 4, as the player pet had set it.
        Assert.Equal((4, false), (Hero.m_SumUesPet, B.AiPlayPet));
        Assert.Equal(new[] { "507,1,15,30,30", "507,-1,9,60,60" }, Units.Skip(10).Select(u => $"{u.UnitId_Cfg},{u.Carp},{u.AddAttack},{u.AddHp},{u.AddHpMax}"));
        // Event 17 is queued once for each pet, carrying the caster's side.
        Assert.Equal(new[] { 1, -1 }, Evens[17].Select(e => e._Carp));
    }

    /// <summary>Bullet, unit, effect, event and camera requests reach the battle data; a running shake is not restarted.</summary>
    [Fact]
    public void Relays()
    {
        Boot();
        Battle();
        UnitIniData b = new UnitIniData(), u = new UnitIniData();
        EffectIniData fx = new EffectIniData();
        EvenData ev = new EvenData(9);
        // Each key is its own relay; the manager stores the payload object itself, which the Same
        // and Equal checks below confirm.
        Send(K.Bullet, "CreateBullet", b);
        Send(K.Unit, "CreateUnit", u);
        Send(K.Effect, "Effect", fx);
        Send(K.BattleEven, "BattleEven", ev);
        Send(K.Camera, "ShakeCamera", 2);
        // The second shake arrives while the first runs, so Num 10 and Level 2 come from the first
        // request, not from level 3.
        Send(K.Camera, "ShakeCamera", 3);
        Assert.Equal(new[] { b, u }, Units.Skip(10));
        Assert.Same(fx, Assert.Single(M.EffectSpawnData.List_EffectSpawn));
        Assert.Same(ev, Assert.Single(Evens[9]));
        Assert.Equal((10, 2), (M.ShakeCameraData.Num, M.ShakeCameraData.Level));
        // A destroyed manager hears no more requests.
        UnityEngine.Object.Destroy(M.gameObject);
        // Unity destroys an object at the end of the frame, so one frame must pass before the next
        // message.
        Frames(1);
        Send(K.Unit, "CreateUnit", u);
        // The count stays 12: the ten start units plus b and u.
        Assert.Equal(12, Units.Count);
    }

    /// <summary>The clock sends draw progress, raises AiPlayCard each second, queues event 2 each 10 s, and stops while paused.</summary>
    [Fact]
    public void Clock()
    {
        Boot();
        float draw = -1;
        // The listener is added before Battle so the first DrawCardTime message is caught; draw
        // stays -1 while none arrives.
        Game.C_MsgEvent.AddMsgListener(K.DrawCardTime, p => draw = (float)p.Values);
        Battle();
        // Cleared here so the test can see the clock raise it at the one-second mark and not at
        // 0.5 s.
        B.AiPlayCard = false;
        Frames(1, 0.5f);
        Assert.False(B.AiPlayCard);
        Assert.Equal(0.052f, draw, 3);
        Frames(1, 0.5f);
        Assert.True(B.AiPlayCard);
        // After 0.5 + 0.5 + 8 = 9 s there is still no event 2; the next second, the tenth, adds
        // the first.
        Frames(8, 1f);
        Assert.Equal(0.902f, draw, 3);
        Assert.False(Evens.ContainsKey(2));
        Frames(1, 1f);
        Assert.Single(Evens[2]);
        B.Pause = true;
        B.AiPlayCard = false;
        draw = -1;
        // Twenty paused seconds send no draw progress, leave AiPlayCard false and add no event 2.
        Frames(20, 1f);
        Assert.Equal((-1f, false, 1), (draw, B.AiPlayCard, Evens[2].Count));
        B.Pause = false;
        // After unpausing, 9 more seconds add nothing and the 10th adds the second event, so
        // paused time did not count toward the 10 s.
        Frames(9, 1f);
        Assert.Single(Evens[2]);
        Frames(1, 1f);
        Assert.Equal(2, Evens[2].Count);
    }

    /// <summary>A won battle saves the hero and goes back to the maze after its delay, or on the last row ends the run (layer 3) or the arena (layer 4).</summary>
    [Theory]
    [InlineData(1, 2, 0, 1, "Maze", "Win0")]
    [InlineData(1, 5, -1, 3, "Maze", "WinShow0")]
    [InlineData(3, 7, 0, 1, "Maze", "Win0")]
    [InlineData(4, 9, 0, 1, "Maze", "Win0")]
    [InlineData(3, 8, 0, 0, "Run", "Win0,HeroExp,GameEndWin,TreaLockAward4003")]
    [InlineData(4, 10, 0, 3, "Arena", "Win0,WinShow0,MyRankShow0")]
    public void Won(int map, int row, int node, int delay, string end, string msgs)
    {
        Boot();
        // The last-row cases are map 3 row 8, which ends the run, and map 4 row 10, which ends the
        // arena.
        Maze.MapId = map;
        Maze.NowLayer = row;
        List<string> l = Watch(K.UI, K.BattleWin, K.Rank);
        Battle();
        P.M_HeroUnderFireData.Hp = 35;
        if (node == -1)
        {
            // Row node -1 ends through the GameEnd key with -1 instead of a UI Win; this path also
            // shakes the camera with Num 90, Level 2.
            Send(K.GameEnd, "", -1);
            Assert.Equal((90, 2), (M.ShakeCameraData.Num, M.ShakeCameraData.Level));
        }
        else
        {
            Send(K.UI, "Win", 0);
        }
        Assert.True(B.GameEnd && B.Pause);
        // GameSumBattle reaches 15 at the win itself, before any delay has passed.
        Assert.Equal(15, Play.GameSumBattle);
        // Runs ten frames fewer than delay * 50 (140 for delay 3, none for delay 0), so the scene
        // must still be 0 and no rank message sent yet.
        Frames(Math.Max(delay * 50 - 10, 0));
        Assert.Equal(0, Game.C_Scene.SceneId);
        Assert.DoesNotContain("MyRankShow0", l);
        // Twenty more frames pass the delay; scene 3 means a return to the maze, while run and
        // arena ends leave the scene at 0.
        Frames(20);
        Assert.Equal(msgs, string.Join(",", l));
        Assert.Equal(end == "Maze" ? 3 : 0, Game.C_Scene.SceneId);
        if (end == "Arena")
        {
            // An arena end keeps only the logs, play and settings saves, so there is no hero save
            // to read.
            Assert.Equal("Logs,Play,SetData", Files);
            return;
        }
        Assert.Equal(35, (int)Saved("Hero")["m_HeroHp"]);
        if (end == "Maze")
        {
            // The return to the maze saves NowIntoTeam as 0, where the battle start had saved 2.
            Assert.Equal(0, (int)Saved("Maze")["NowIntoTeam"]);
            Assert.Equal(15, (int)Saved("Play")["GameSumBattle"]);
        }
        else
        {
            // A finished run keeps city, desk, hero, logs, play, settings and treasure saves, and
            // drops the maze save.
            Assert.Equal("City,Desk,Hero,Logs,Play,SetData,Trea", Files);
            Assert.Equal(3, (int)Saved("City")["FinishIsLand"].Single());
            Assert.Equal(2, (int)Saved("Play")["GameSumWin"]);
        }
    }

    /// <summary>A lost run on map 1 sends the score lines and experience, appends the log and wipes the run's saves.</summary>
    [Fact]
    public void Lost()
    {
        Boot();
        List<ScoreData> lines = null;
        ExpData exp = null;
        // Keeps the payloads of the two UI messages the loss sends, by key.
        Game.C_MsgEvent.AddMsgListener(K.UI, p =>
        {
            if (p.Key == "GameEndLose") lines = (List<ScoreData>)p.Values;
            if (p.Key == "HeroExp") exp = (ExpData)p.Values;
        });
        Battle();
        Send(K.UI, "Lose", 0);
        Assert.True(B.GameEnd && B.Pause);
        Assert.Equal("2001:11,2002:6,2003:2,2004:0,2005:1,2010:450,2020:2,2030:5,2040:3,2050:3", string.Join(",", lines.Select(s => s.id + ":" + s.Count)));
        // Hero 2 is asked for 974 experience; the play save grows from 250 to 1224 (250 + 974).
        Assert.Equal((2, 250, 974), (exp.HeroId, exp.Exp, exp.AddExp));
        Assert.Equal((1224, 3), ((int)Saved("Play")["HeroExp"][2], (int)Saved("Play")["GameSumLose"]));
        LogRecordData r = Logs[2];
        // The new log entry is at index 2 because the saves start with two.
        Assert.Equal((false, 974, 1, 1, 2, 1200), (r.Win, r.Exp, r.HeroLevel, r.MapId, r.Layer, r.Score));
        Assert.Equal(3, Saved("Logs").Count());
        // A lost run wipes every save except logs, play and settings.
        Assert.Equal("Logs,Play,SetData", Files);
    }

    /// <summary>Score lines give min(cap, count/step); experience = score*(1+money/100) goes only with an auto seed and under the max.</summary>
    [Theory]
    [InlineData(true, true, 250, 4233, 1500)]
    [InlineData(false, false, 250, 974, 250)]
    [InlineData(false, true, 1500, 974, 1500)]
    public void Experience(bool caps, bool auto, int before, int req, int after)
    {
        Boot();
        if (caps)
        {
            // These area counts and 2000 gold push the score lines to their caps, which raises the
            // request from 974 to 4233.
            Hero.m_FinishAreaCount = new[] { 0, 12, 2, 7, 0, 0, 0, 3 };
            Hero.m_SumGold = 2000;
        }
        // Without an auto seed the request is still logged, but HeroExp stays at 250; at 1500 it
        // is already at the maximum and does not grow.
        Hero.m_AutoIniSeed = auto;
        Play.HeroExp[2] = before;
        List<string> l = Watch(K.UI);
        Battle();
        Send(K.UI, "Lose", 0);
        Assert.Equal(req, Logs[2].Exp);
        Assert.Equal(after, Play.HeroExp[2]);
        // The HeroExp message goes out only when the stored experience changed.
        Assert.Equal(before != after, l.Contains("HeroExp"));
    }

    /// <summary>Loss branches: map 2 keeps the city and moves to island 4, layer 4 ends the arena unlogged, GameEnd below layer 4 only asks.</summary>
    [Theory]
    [InlineData("Lose", 2, 4, 3, "City,Desk,Hero,Logs,Play,SetData,Trea", "Lose0,HeroExp,GameEndLoseIntoArea")]
    [InlineData("Lose", 4, 0, 2, "Logs,Play,SetData", "Lose0,MyRankShow0")]
    [InlineData("End", 4, 0, 2, "Logs,Play,SetData", "MyRankShow0")]
    [InlineData("End", 1, 1, 2, "City,Desk,Hero,Logs,Maze,Play,SetData,Trea", "")]
    public void LossBranches(string via, int map, int island, int logs, string files, string msgs)
    {
        Boot();
        Maze.MapId = map;
        List<string> l = Watch(K.UI, K.Rank);
        Battle();
        if (via == "Lose") Send(K.UI, "Lose", 0);
        else Send(K.GameEnd, "", 0);
        // Ten frames let any delayed end steps run before files and messages are checked.
        Frames(10);
        Assert.Equal(files, Files);
        Assert.Equal(msgs, string.Join(",", l));
        // NowIsLand is read only when the city save survives: 4 after map 2's loss, and 1 after
        // GameEnd below layer 4.
        Assert.Equal(island, files.StartsWith("City") ? (int)Saved("City")["NowIsLand"] : 0);
        // Three logs mean the loss was logged; two, the starting count, mean it was not.
        Assert.Equal(logs, Logs.Count);
    }

    /// <summary>A won run raises the hero's level and unlocks its reward only with an auto seed, run level equal to the saved one and under 7.</summary>
    [Theory]
    [InlineData(1, 1, true, 2, 4003)]
    [InlineData(6, 6, true, 7, 4001)]
    [InlineData(2, 1, true, 1, 0)]
    [InlineData(7, 7, true, 7, 0)]
    [InlineData(1, 1, false, 1, 0)]
    public void LevelReward(int run, int saved, bool auto, int after, int trea)
    {
        Boot();
        Hero.m_GameHeroLevel = run;
        Hero.m_AutoIniSeed = auto;
        Play.HeroGameLevel[2] = saved;
        Maze.MapId = 3;
        // Map 3 row 8 is the run's last row, as in the Won theory, so a win there ends the run.
        Maze.NowLayer = 8;
        List<string> l = Watch(K.UI);
        Battle();
        Send(K.UI, "Win", 0);
        // The level rises by one only when run and saved levels match, the seed is auto and the
        // level is under 7; going from 6 to 7 still unlocks 4001.
        Assert.Equal(after, (int)Saved("Play")["HeroGameLevel"][2]);
        // 4002 is unlocked from the start; a reward's id is appended after it.
        Assert.Equal(trea == 0 ? new[] { 4002 } : new[] { 4002, trea }, Play.UnLockTrea);
        Assert.Equal(trea == 0 ? "" : "TreaLockAward" + trea, string.Join("", l.Where(m => m.StartsWith("Trea"))));
        Assert.Contains(auto ? "GameEndWin" : "GameEndWinUesSeed", l);
    }

    /// <summary>Treasure 2001's enemy units join at run level 5 in Boss, 6 in Elite, 7 in Monster rooms, never in others.</summary>
    [Theory]
    [InlineData(MazeAreaType.Boss, 5, true)]
    [InlineData(MazeAreaType.Boss, 4, false)]
    [InlineData(MazeAreaType.Elite, 6, true)]
    [InlineData(MazeAreaType.Elite, 5, false)]
    [InlineData(MazeAreaType.Monster, 7, true)]
    [InlineData(MazeAreaType.Monster, 6, false)]
    [InlineData(MazeAreaType.Even, 7, false)]
    public void LevelTreasure(MazeAreaType room, int level, bool shown)
    {
        Boot();
        Maze.NowIntoArea.AreaType = room;
        Hero.m_GameHeroLevel = level;
        Battle();
        // After the first six units, 701 and 702 join between 705 and 712 when the treasure
        // applies.
        Assert.Equal(shown ? new[] { 703, 705, 701, 702, 712, 711 } : new[] { 703, 705, 712, 711 }, Units.Skip(6).Select(u => u.UnitId_Cfg));
        // The treasure's extra units always fight on the enemy side.
        Assert.All(Units.Where(u => u.UnitId_Cfg is 701 or 702), u => Assert.Equal(-1, u.Carp));
    }

    /// <summary>Battle achievements unlock once by their rule: 6 HP at most 5; in Boss rooms only, 7 max mana at least 12 and 8 no damage.</summary>
    [Theory]
    [InlineData(MazeAreaType.Elite, 5, 10, false, "6", "")]
    [InlineData(MazeAreaType.Elite, 5, 10, true, "6", "Achieve6")]
    [InlineData(MazeAreaType.Elite, 70, 12, true, "", "")]
    [InlineData(MazeAreaType.Boss, 70, 12, false, "6,7,8", "Achieve7,Achieve8")]
    [InlineData(MazeAreaType.Boss, 69, 11, false, "6", "")]
    public void Achievements(MazeAreaType room, int hp, int mana, bool clear, string unlocked, string msgs)
    {
        Boot();
        Maze.NowIntoArea.AreaType = room;
        // Achievement 6 starts unlocked, so without clearing it stays listed but sends no message.
        if (clear) Play.UnLockAchieve.Clear();
        List<string> l = Watch(K.Achieve);
        Battle();
        // HP 70 equals the player's starting maximum, which the Boss rows count as taking no
        // damage; 69 HP and 11 mana miss both rules.
        P.M_HeroUnderFireData.Hp = hp;
        P.M_ManaMax = mana;
        Send(K.UI, "Win", 0);
        Assert.Equal(unlocked, string.Join(",", Play.UnLockAchieve));
        Assert.Equal(msgs, string.Join(",", l));
    }

    /// <summary>An arena win, mid-run or on the last row, posts the player's score to the rank server.</summary>
    [Theory]
    [InlineData(9)]
    [InlineData(10)]
    public void RankUpload(int row)
    {
        // Port 0 lets the system pick a free port; the listener is stopped so RankServer can bind
        // that port.
        TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        string url = $"http://127.0.0.1:{((IPEndPoint)tcp.LocalEndpoint).Port}/";
        tcp.Stop();
        // Background threads do not keep the process alive, so the server ends with the test run.
        new Thread(new RankServer(new Uri(url).Port).Run) { IsBackground = true }.Start();
        using HttpClient http = new HttpClient();
        JArray Get()
        {
            try { return JArray.Parse(http.GetStringAsync(url).Result); }
            catch (AggregateException) { return null; }
        }
        JArray got = null;
        // Polls up to 100 times, 50 ms apart, until the server answers; a failed request gives
        // null and the loop goes on.
        for (int i = 0; i < 100 && got == null; i++, Thread.Sleep(50)) got = Get();
        string set = Path.Combine(SaveDir, "SetData.json");
        JObject j = JObject.Parse(File.ReadAllText(set));
        // The rank URL goes into the settings save before Boot, so the booted game posts its
        // scores there.
        j["RankUrl"] = url;
        File.WriteAllText(set, j.ToString());
        Boot();
        Maze.MapId = 4;
        Maze.NowLayer = row;
        Battle();
        Send(K.UI, "Win", 0);
        // The server first answers an empty array; polling waits until the win's upload appears.
        for (int i = 0; i < 100 && got.Count == 0; i++, Thread.Sleep(50)) got = Get();
        JToken s = Assert.Single(got);
        // 1200 is the same score the loss tests log for this battle.
        Assert.Equal(("Ada", 1200), ((string)s["name"], (int)s["score"]));
    }
}
