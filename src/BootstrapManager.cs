/*
 * Runs one battle scene. On start it saves the run's deck, maze and hero data, builds the battle
 * setup, and queues the starting units and an opening event. While the battle runs, it turns
 * message-bus events into entries on four shared holders: UnitSpawnData, EffectSpawnData,
 * EvenTriggerData and ShakeCameraData. The events are card plays, discards, pet use, bullets,
 * units, effects, camera shakes and win or lose, and other code consumes the holders. Update runs
 * a ten-second draw timer and a one-second AI play flag, and both stop while the battle is paused.
 * A battle end either returns to the maze, ends a regular run with scoring and save changes, or
 * ends an arena run with a rank upload and rank screen.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Game;
using UnityEngine.UI;
//专门被每场战斗调用的初始化管理器，只用来产生信息，战斗信息由 C_TempData 提供，ECS组件数据和CSharp沟通的方式是尽量简单的（标准）数据单元,
namespace WELRINOR
{
    /// <summary>
    /// The four public holders are not created in this class, only read and appended to. Each must
    /// be assigned before Awake's listeners fire or Start queues the opening lineup.
    /// </summary>
    public class BootstrapManager : MonoBehaviour
    {
        //定义EvenData
        public UnitSpawnData UnitSpawnData; //添加定义
        public EffectSpawnData EffectSpawnData;//添加定义
        /// <summary>
        /// AddEven groups queued events by their _Type in Dic_EvenTrigger, one list per type.
        /// </summary>
        public EvenTriggerData EvenTriggerData;
        /// <summary>
        /// Num acts as a shake budget. Listeners add to it only while it is 3 or less, so a shake
        /// already above that ignores further requests.
        /// </summary>
        public ShakeCameraData ShakeCameraData;

        /// <summary>
        /// Unity runs Awake before Start on the same object, so every listener below is already
        /// registered when the opening data is queued.
        /// </summary>
        void Start()
        {
            // These saves happen before the battle setup is built, so the stored deck, maze and
            // hero data match the state this fight starts from.
            C_PlayerData.Desk.SaveCardsDeskData();
            C_PlayerData.Maze.SaveMazeData();
            C_PlayerData.Hero.SaveHeroSaveData();
            Debug.Log("当前种子=" + C_RandSeed.Seed + " 战场队伍Id=" + C_PlayerData.Maze.mazeMapData.NowIntoTeam);
            // A NowIntoTeam of 999 picks the arena setup, and any other value picks the regular
            // one. Both fill _InstanceBattle, which ShowAllBattleUnit reads next, so this call
            // must come first.
            if (C_PlayerData.Maze.mazeMapData.NowIntoTeam == 999)//=999证明是异域
            {
                _InstanceBattle.IniArenaData();
            }
            else
            {
                _InstanceBattle.IniBattleData();
            }
            ShowAllBattleUnit();
            //开局事件
            AddEven(new EvenData(1));
        }

        /// <summary>
        /// One listener is registered per channel. Each handler casts p.Values to the type its key
        /// expects, so a payload of another type throws an InvalidCastException inside that
        /// handler.
        /// </summary>
        void Awake()
        {
            //UI事件监听
            C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, (KeyValuesUpdate p) =>
            {


                // Win passes a one-second delay to BattleEnd. If this was the last layer of the
                // map, BattleEnd can still end the run or the arena instead of reloading the maze.
                if (p.Key == "Win")
                {
                    BattleEnd(1);
                }
                if (p.Key == "Lose")
                {
                    // Maps whose level Layer is above 3 send a loss to ArenaEnd, and all others to
                    // GameEnd with win set to false.
                    if (C_CfgData.DataCfg_Level[C_PlayerData.Maze.mazeMapData.MapId].Layer > 3)
                    {
                        ArenaEnd(false);
                    }
                    else
                    {
                        GameEnd(false);
                    }
                }
            });
            C_MsgEvent.AddMsgListener(Enum_EvenKey.GameEnd, (KeyValuesUpdate p) =>
            {
                // A payload of -1 is handled as a win. It adds a large shake (90 instead of the
                // usual 10), sends the win effect message, then ends the battle with a 3-second
                // delay. Any other value is handled as a loss.
                if ((int)p.Values == -1)//自己节点被摧毁
                {
                    // Example: with Num at 2, Num becomes 92 and Level becomes 2. With Num at 50
                    // nothing changes and the running shake continues.
                    if (ShakeCameraData.Num <= 3)
                    {
                        ShakeCameraData.Num += 90;
                        ShakeCameraData.Level = 2;
                    }

                    C_MsgEvent.SendMessage(Enum_EvenKey.BattleWin, new KeyValuesUpdate("WinShow", 0));
                    BattleEnd(3);
                }
                else
                {
                    // Only the layer-above-3 case ends the arena run here.
                    if (C_CfgData.DataCfg_Level[C_PlayerData.Maze.mazeMapData.MapId].Layer > 3)
                    {
                        ArenaEnd(false);
                    }
                    else
                    {
                        // Outside the arena, a loss on this channel only opens a selection form
                        // and does not call GameEnd.
                        C_UI.ShowUIForms("UIGameEndSelet");
                    }
                }
            });
            //玩家出牌事件监听
            C_MsgEvent.AddMsgListener(Enum_EvenKey.Player, (KeyValuesUpdate p) =>
            {
                // Once GameEnd is set, card, discard and pet messages are dropped, so input
                // arriving after a battle end changes nothing.
                if (C_TempData.Battle.GameEnd)//游戏结束发动的不接受
                {
                    return;
                }
                if (p.Key == "CastSkill")
                {
                    UesCard((BattleCardIniData)p.Values);
                }
                if (p.Key == "DiscardCard")
                {
                    DiscardCard((BattleCardIniData)p.Values);
                }
                if (p.Key == "UesPetCard")
                {
                    UesPet((int)p.Values);
                }
            });
            C_MsgEvent.AddMsgListener(Enum_EvenKey.Bullet, (KeyValuesUpdate p) =>
            {
                if (p.Key == "CreateBullet")
                {
                    // Bullets and units go into the same spawn list as UnitIniData, so nothing
                    // here tells them apart.
                    UnitSpawnData.List_UnitSpawn.Add((UnitIniData)p.Values);
                }
            });
            C_MsgEvent.AddMsgListener(Enum_EvenKey.Unit, (KeyValuesUpdate p) =>
            {
                if (p.Key == "CreateUnit")
                {
                    UnitSpawnData.List_UnitSpawn.Add((UnitIniData)p.Values);
                }
            });
            C_MsgEvent.AddMsgListener(Enum_EvenKey.Camera, (KeyValuesUpdate p) =>
            {
                if (p.Key == "ShakeCamera")
                {
                    // Each request adds 10 only while Num is 3 or less. The payload's level
                    // replaces the old level only in that case.
                    if (ShakeCameraData.Num <= 3)
                    {
                        ShakeCameraData.Num += 10;
                        ShakeCameraData.Level = (int)p.Values;
                    }
                }
            });
            C_MsgEvent.AddMsgListener(Enum_EvenKey.Effect, (KeyValuesUpdate p) =>
            {
                // The key is not checked, so any message on the Effect channel has its payload
                // queued as an EffectIniData.
                EffectSpawnData.List_EffectSpawn.Add((EffectIniData)p.Values);
            });
            C_MsgEvent.AddMsgListener(Enum_EvenKey.BattleEven, (KeyValuesUpdate p) =>
            {
                // Other code can queue battle events through the same AddEven grouping used here.
                AddEven((EvenData)p.Values);
            });
        }
        // The listeners go with the manager, so a later battle's manager alone handles its messages.
        void OnDestroy()
        {
            C_MsgEvent.RemoveMsgListener(this);
        }
        /// <summary>
        /// Seconds left in the current draw window. It restarts at 10 after each timed draw event
        /// and is reported to the UI as progress.
        /// </summary>
        float cardDrawTime = 10;
        /// <summary>
        /// Seconds until the AI play flag is raised again, cycling once per second.
        /// </summary>
        float AiPlayCardTime = 1;
        /// <summary>
        /// Filled by IniArenaData or IniBattleData in Start. ShowAllBattleUnit, TreaTeamsEntityShow
        /// and BattleEnd read it afterwards.
        /// </summary>
        BattleIniData _InstanceBattle = new BattleIniData();
        void Update()
        {
            float DeltaTime = Time.deltaTime;
            // Pause is checked before either timer is decreased, so both timers freeze while the
            // battle is paused.
            if (C_TempData.Battle.Pause) return;
            cardDrawTime -= DeltaTime;
            AiPlayCardTime -= DeltaTime;
            // This class only sets the flag and never clears it.
            if (AiPlayCardTime <= 0)
            {
                C_TempData.Battle.AiPlayCard = true;
                AiPlayCardTime = 1;
            }

            // Progress runs from 0 to 1 over the ten-second window: with 4 s left it sends (10 -
            // 4) / 10 = 0.6. On the frame the timer drops below zero it slightly exceeds 1,
            // because this message is sent before the reset.
            C_MsgEvent.SendMessage(Enum_EvenKey.DrawCardTime, new KeyValuesUpdate("DrawCardTime", (10 - cardDrawTime) / 10));
            if (cardDrawTime > 0)
            {
                return;
            }
            // Queues event type 2 and restarts the window at exactly 10. Any time past zero is not
            // carried into the next window.
            AddEven(new EvenData(2));
            cardDrawTime = 10;
        }
        /// <summary>
        /// Turns a played card into spawn entries. Unless the play is flagged as Trigger, it then
        /// raises the play event, charges mana, removes the card from the hand and updates the play
        /// counters.
        /// </summary>
        void UesCard(BattleCardIniData skillData)
        {
            Cfg_Card CardCfg = C_CfgData.DataCfg_Card[skillData.CfgId];
            List<int> cards = new List<int>();
            // A zero in Entity is an empty slot and is skipped.
            for (int i = 0; i < CardCfg.Entity.Length; i++)
            {
                if (CardCfg.Entity[i] != 0)
                {
                    cards.Add(CardCfg.Entity[i]);
                }
            }
            // Bless entities get the same zero filter as the base card's.
            if (skillData.Bless > 0)
            {
                Cfg_Card CardCfgBless = C_CfgData.DataCfg_Card[skillData.Bless];
                for (int i = 0; i < CardCfgBless.Entity.Length; i++)
                {
                    if (CardCfgBless.Entity[i] != 0)
                    {
                        cards.Add(CardCfgBless.Entity[i]);
                    }
                }
            }

            // Each collected entity id yields one spawn entry that shares the card's bonuses,
            // position and side. With no ids nothing spawns, but the rest of the play still runs.
            if (cards.Count != 0)
            {
                for (int i = 0; i < cards.Count; i++)
                {
                    UnitIniData unitData = new UnitIniData();
                    unitData.AddAttack = skillData.AddAttack;
                    unitData.AddHp = skillData.AddHp;
                    // AddHpMax takes the AddHp bonus, so the added health also raises the maximum
                    // by the same amount.
                    unitData.AddHpMax = skillData.AddHp;
                    unitData.NoTargetAttack = true;
                    unitData.pos = skillData.pos;
                    unitData.UnitId_Cfg = cards[i];
                    unitData.Carp = skillData.Carp;
                    unitData.UnitBattle = Enum_UnitBattle.Attack;
                    unitData.UnitSpawnType = Enum_UnitSpawnType.Skill;
                    unitData.World = true;
                    // Frist chooses one extra modifier for every unit of this card. Where a case
                    // checks Type, Type 1 gets the larger value: case 2 gives AddSteal 100 for
                    // Type 1 and 20 otherwise. Frist 9 and unlisted values add nothing here, and 9
                    // is used later as a cost reduction.
                    switch (skillData.Frist)
                    {
                        case 2:
                            if (skillData.Type == 1)
                            {
                                unitData.AddSteal = 100;
                            }
                            else
                            {
                                unitData.AddSteal = 20;
                            }
                            break;
                        case 3:
                            unitData.AddAmmo = 1;
                            break;
                        case 4:
                            unitData.AddCrit = 40;
                            break;
                        case 5:
                            unitData.AddTime = 100;
                            break;
                        case 6:
                            if (skillData.Type == 1)
                            {
                                unitData.Add_Effect_Rand.Add(2, 100);
                            }
                            else
                            {
                                unitData.Add_Effect_Rand.Add(2, 20);
                            }
                            break;
                        case 7:
                            if (skillData.Type == 1)
                            {
                                unitData.Add_Effect_Rand.Add(1, 100);
                            }
                            else
                            {
                                unitData.Add_Effect_Rand.Add(1, 20);
                            }
                            break;
                        case 8:
                            if (skillData.Type == 1)
                            {
                                unitData.Add_Effect_Rand.Add(3, 25);
                            }
                            else
                            {
                                unitData.Add_Effect_Rand.Add(3, 5);
                            }
                            break;
                        // Cases 10 to 20 map in order onto ValArray indices 0 to 10 of setting
                        // 20000, so Frist 13 reads index 3. Case 20 needs that array to have at
                        // least 11 entries.
                        case 10:
                            unitData.AddUnitSub = C_CfgData.DataCfg_Setting[20000].ValArray[0];
                            break;
                        case 11:
                            unitData.AddUnitSub = C_CfgData.DataCfg_Setting[20000].ValArray[1];
                            break;
                        case 12:
                            unitData.AddUnitSub = C_CfgData.DataCfg_Setting[20000].ValArray[2];
                            break;
                        case 13:
                            unitData.AddUnitSub = C_CfgData.DataCfg_Setting[20000].ValArray[3];
                            break;
                        case 14:
                            unitData.AddUnitSub = C_CfgData.DataCfg_Setting[20000].ValArray[4];
                            break;
                        case 15:
                            unitData.AddUnitSub = C_CfgData.DataCfg_Setting[20000].ValArray[5];
                            break;
                        case 16:
                            unitData.AddUnitSub = C_CfgData.DataCfg_Setting[20000].ValArray[6];
                            break;
                        case 17:
                            unitData.AddUnitSub = C_CfgData.DataCfg_Setting[20000].ValArray[7];
                            break;
                        case 18:
                            unitData.AddUnitSub = C_CfgData.DataCfg_Setting[20000].ValArray[8];
                            break;
                        case 19:
                            unitData.AddUnitSub = C_CfgData.DataCfg_Setting[20000].ValArray[9];
                            break;
                        case 20:
                            unitData.AddUnitSub = C_CfgData.DataCfg_Setting[20000].ValArray[10];
                            break;
                        default: break;
                    }
                    UnitSpawnData.List_UnitSpawn.Add(unitData);
                }
            }

            // The side is clamped to at least 0 only for indexing List_Player. A negative side
            // reads entry 0, while the events and UI still receive the raw Carp.
            int Carp = Mathf.Max(skillData.Carp, 0);
            // A triggered play only spawns its units. It raises no play event, costs no mana, and
            // leaves both the hand and the counters untouched.
            if (!skillData.Trigger)
            {
                if (C_CfgData.DataCfg_Card[skillData.CfgId].Nothingness == 0)//如果无视印记 就不触发
                {
                    // Event 6 carries the card's type, class, config id and the full play data.
                    EvenData evenData = new EvenData(6);
                    evenData._Carp = skillData.Carp;
                    evenData._UnitType = (Enum_UnitType)CardCfg.Type;
                    evenData._UnitClass = CardCfg.Class;
                    evenData._CfgId = CardCfg.Id;
                    evenData._CardIniData = skillData;
                    AddEven(evenData);
                }
                int ManaPay = 0;
                int CardCost = CardCfg.Cost;
                int Frist = 0;
                // Frist 9 lowers the cost by 2 before the floor at zero is applied.
                if (skillData.Frist == 9)
                {
                    Frist = -2;
                }
                // With a bless card the cost is the integer average of both costs, so costs 3 and
                // 4 give (3 + 4) / 2 = 3.
                if (skillData.Bless > 0)
                {
                    Cfg_Card CardCfgBless = C_CfgData.DataCfg_Card[skillData.Bless];
                    CardCost = (CardCost + CardCfgBless.Cost) / 2;
                }

                // The card's own cost modifier is looked up by UId here, before the card is
                // removed from the hand further down. Doing the removal first would look up a card
                // no longer in the hand.
                int CardAddCost = C_TempData.Battle.List_Player[Carp].Cards_Hand_Uid(skillData.UId).AddCost;
                // Reads the hero attribute at index 10 + Type - 1, so Type 1 reads attribute 10
                // and Type 2 reads attribute 11.
                int BannerAddCost = C_TempData.Battle.List_Player[Carp].M_Dic_AttBatle[(Enum_HeroBattleAtt)(10 + skillData.Type - 1)];
                int CardAddCostType = C_CfgData.DataCfg_Card[skillData.CfgId].CostAddType;
                int AddCostCard = 0;//技能卡减少消耗
                // CostAddType up to 6 lowers the cost by the matching M_UesCard counter, 7 by hand
                // size minus 1, and 8 by the CoolHeart attribute. Higher types change nothing.
                if (CardAddCostType <= 6)
                {
                    AddCostCard = -C_TempData.Battle.List_Player[Carp].M_UesCard[CardAddCostType];
                }
                else if (CardAddCostType == 7)
                {
                    // The played card is still in the hand at this point, so with 4 cards in hand
                    // the change is 1 - 4 = -3.
                    AddCostCard = 1 - C_TempData.Battle.List_Player[Carp].M_List_Cards_Hand.Count;
                }
                else if (CardAddCostType == 8)
                {
                    AddCostCard = -C_TempData.Battle.List_Player[Carp].M_Dic_AttBatle[Enum_HeroBattleAtt.CoolHeart];
                }

                // Example: cost 5, card modifier +1, attribute 0, reduction -3 and Frist 9 (-2)
                // give 5 + 1 + 0 - 3 - 2 = 1 mana. A total below zero is charged as 0.
                ManaPay = Mathf.Max(CardCost + CardAddCost + BannerAddCost + AddCostCard + Frist, 0);

                C_TempData.Battle.List_Player[Carp].M_Mana -= ManaPay;
                C_TempData.Battle.List_Player[Carp].Cards_Hand_Uid_Remove(skillData.UId);

                // Side 1 sends UseCard with just the UId. Every other side sends AIUseCard with
                // the full card data.
                if (skillData.Carp == 1)
                {
                    C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("UseCard", skillData.UId));
                }
                else
                {
                    C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("AIUseCard", skillData));

                }
                // If this play empties the hand, event 11 is raised for that side, as DiscardCard
                // also does.
                if (C_TempData.Battle.List_Player[Carp].M_List_Cards_Hand.Count == 0)
                {
                    EvenData evenData = new EvenData(11);
                    evenData._Carp = skillData.Carp;
                    AddEven(evenData);
                }

                // The card's Type indexes its own counter, slot 5 counts every paid play, and slot
                // 6 counts cards whose non-zero Class differs from M_Class. CostAddType reads
                // these same counters when pricing later cards.
                C_TempData.Battle.List_Player[Carp].M_UesCard[skillData.Type]++;
                C_TempData.Battle.List_Player[Carp].M_UesCard[5]++;
                int ClassCardNow = C_CfgData.DataCfg_Card[skillData.CfgId].Class;
                if (ClassCardNow != 0 && ClassCardNow != C_TempData.Battle.List_Player[Carp].M_Class)
                {
                    C_TempData.Battle.List_Player[Carp].M_UesCard[6]++;//当前语系打出次数增加
                }
                // Sent after the counters change, so a UI refresh of card attributes reads the
                // updated counts.
                C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("CardUpAtt", 0));
            }
        }

        /// <summary>
        /// Spawns from DiscardEntity the way UesCard spawns from Entity, but without
        /// NoTargetAttack, Frist modifiers, bless entities or any mana cost.
        /// </summary>
        void DiscardCard(BattleCardIniData CardData)
        {
            int Carp = Mathf.Max(CardData.Carp, 0);
            Cfg_Card CardCfg = C_CfgData.DataCfg_Card[CardData.CfgId];
            List<int> cards = new List<int>();
            for (int i = 0; i < CardCfg.DiscardEntity.Length; i++)
            {
                if (CardCfg.DiscardEntity[i] != 0)
                {
                    cards.Add(CardCfg.DiscardEntity[i]);
                }
            }

            if (cards.Count != 0)
            {
                for (int i = 0; i < cards.Count; i++)
                {
                    UnitIniData unitData = new UnitIniData();
                    unitData.AddAttack = CardData.AddAttack;
                    unitData.AddHp = CardData.AddHp;
                    unitData.AddHpMax = CardData.AddHp;
                    unitData.pos = CardData.pos;
                    unitData.UnitId_Cfg = cards[i];
                    unitData.Carp = CardData.Carp;
                    unitData.UnitBattle = Enum_UnitBattle.Attack;
                    unitData.UnitSpawnType = Enum_UnitSpawnType.Skill;
                    unitData.World = true;
                    UnitSpawnData.List_UnitSpawn.Add(unitData);
                }
            }


            // Event 14 is raised for every discard, before the card leaves the hand.
            EvenData evenData = new EvenData(14);
            evenData._Carp = CardData.Carp;
            evenData._UnitType =(Enum_UnitType)C_CfgData.DataCfg_Card[CardData.CfgId].Type;
            evenData._UnitClass = C_CfgData.DataCfg_Card[CardData.CfgId].Class;
            evenData._CardIniData = CardData;
            AddEven(evenData);

            // Removal comes after the event is queued, and the empty-hand check uses the count
            // after removal.
            C_TempData.Battle.List_Player[Carp].Cards_Hand_Uid_Remove(CardData.UId);
            if (C_TempData.Battle.List_Player[Carp].M_List_Cards_Hand.Count == 0)
            {
                EvenData evenData1 = new EvenData(11);
                evenData1._Carp = CardData.Carp;
                AddEven(evenData1);
            }

            // The UI receives the full card data whichever side discarded.
            C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("DiscardCard", CardData));
        }
        /// <summary>
        /// Summons a side's pet through the card that its pet config names in ShowCard, scaling the
        /// pet's attack and health bonuses by M_PetLevel.
        /// </summary>
        void UesPet(int Carp)
        {
            // The clamped index is used only for reading player data. The spawned units, event 17
            // and the UI message keep the raw Carp.
            int CarpIndex = Mathf.Max(Carp, 0);
            Debug.Log(Carp + "  " + C_TempData.Battle.List_Player[CarpIndex].M_Pet);
            int PetId = C_TempData.Battle.List_Player[CarpIndex].M_Pet;
            Cfg_Pets PetsCfg = C_CfgData.DataCfg_Pets[PetId];
            int CardPet = PetsCfg.ShowCard;
            Cfg_Card CardCfg = C_CfgData.DataCfg_Card[CardPet];//宠物对应的卡牌，从卡牌召唤
            int Level = C_TempData.Battle.List_Player[CarpIndex].M_PetLevel;//卡牌等级
            List<int> cards = new List<int>();
            for (int i = 0; i < CardCfg.Entity.Length; i++)
            {
                if (CardCfg.Entity[i] != 0)
                {
                    cards.Add(CardCfg.Entity[i]);
                }
            }

            if (cards.Count != 0)
            {
                for (int i = 0; i < cards.Count; i++)
                {
                    UnitIniData unitData = new UnitIniData();
                    unitData.NoTargetAttack = true;
                    if (Carp == 1)
                    {
                        unitData.pos = new Vector3(0, 0, 2.5f);
                    }
                    else
                    {
                        unitData.pos = new Vector3(0, 0, 2.5f);
                    }
                    unitData.UnitId_Cfg = cards[i];
                    unitData.Carp = Carp;
                    unitData.UnitBattle = Enum_UnitBattle.Attack;
                    unitData.UnitSpawnType = Enum_UnitSpawnType.Skill;
                    // Example: a pet AddAttack of 3 at level 2 gives +6 attack, and level 0 gives
                    // no bonus. Health uses the same rule for both AddHp and AddHpMax.
                    unitData.AddAttack = PetsCfg.AddAttack * Level;
                    unitData.AddHpMax = PetsCfg.AddHp * Level;
                    unitData.AddHp = PetsCfg.AddHp * Level;
                    unitData.World = true;
                    UnitSpawnData.List_UnitSpawn.Add(unitData);
                }
            }

            EvenData evenData = new EvenData(17);
            evenData._Carp = Carp;
            AddEven(evenData);
            // For side 1, the saved pet cooldown resets to 0 and the lifetime pet-use count grows.
            // Any other side clears the AI pet flag instead.
            if (Carp == 1)
            {

                C_PlayerData.Hero.heroSaveData.m_PetCoolDown = 0;
                C_PlayerData.Hero.heroSaveData.m_SumUesPet++;
            }
            else
            {
                C_TempData.Battle.AiPlayPet = false;
            }

            C_MsgEvent.SendMessage(Enum_EvenKey.UICard, new KeyValuesUpdate("UesPet", Carp));
        }

        /// <summary>
        /// Queues the opening lineup in a fixed order: monster team, monster wall, player team,
        /// player wall, pets with a non-zero config id, then treasure units. Both walls are queued
        /// without any check.
        /// </summary>
        void ShowAllBattleUnit()
        {
            foreach(var item in _InstanceBattle.Teams_Monster)
            {
                UnitSpawnData.List_UnitSpawn.Add(item);
            }
            UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.WallHp_Monster);
            foreach (var item in _InstanceBattle.Teams_Player)
            {
                UnitSpawnData.List_UnitSpawn.Add(item);
            }
            UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.WallHp_Player);

            if (_InstanceBattle.Pet_Player.UnitId_Cfg != 0)
            {
                UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.Pet_Player);
            }   
            if (_InstanceBattle.Pet_Monster.UnitId_Cfg != 0)
            {
                UnitSpawnData.List_UnitSpawn.Add(_InstanceBattle.Pet_Monster);
            }
            //初始化宝物召唤的单位
            TreaEntityShow();
            //初始化宝物召唤的单位
            TreaLevelEntityShow();
            // Adds units only in arena battles, where NowIntoTeam is 999.
            TreaArenaEntityShow();
            TreaTeamsEntityShow();


        }
        //游戏结束
        void BattleEnd(float time)
        {
            // GameEnd blocks further card, discard and pet input in the Player listener, and Pause
            // freezes Update's timers.
            C_TempData.Battle.GameEnd = true;
            C_TempData.Battle.Pause = true;
            //更新玩家英雄数据
            C_PlayerData.Hero.heroSaveData.m_HeroHp = C_TempData.Battle.List_Player[1].M_HeroUnderFireData.Hp;
            C_PlayerData.Hero.heroSaveData.m_HeroHpMax =C_TempData.Battle.List_Player[1].M_HeroUnderFireData.HpMax;
            // Compared with NowLayer below to detect the final layer of the map.
            int MapMaxYLayer = C_CfgData.DataCfg_MazeMap[C_PlayerData.Maze.mazeMapData.MapId].MapMaxYLayer;
            int Maplayer = C_CfgData.DataCfg_Level[C_PlayerData.Maze.mazeMapData.MapId].Layer;
            C_PlayerData.Play.playSaveData.GameSumBattle++;
            C_PlayerData.Play.TryAchieve(6, C_TempData.Battle.List_Player[1].M_HeroUnderFireData.Hp);
            C_PlayerData.Play.FristTeam(_InstanceBattle.BattleId);
            // Boss areas record two more achievement values: max mana and the hero's missing
            // health, HpMax - Hp.
            if (C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaType == MazeAreaType.Boss)
            {
                C_PlayerData.Play.TryAchieve(7, C_TempData.Battle.List_Player[1].M_ManaMax);
                C_PlayerData.Play.TryAchieve(8, C_TempData.Battle.List_Player[1].M_HeroUnderFireData.HpMax - C_TempData.Battle.List_Player[1].M_HeroUnderFireData.Hp);
            }

            Debug.Log(" NowLayer" + C_PlayerData.Maze.mazeMapData.NowLayer + "  Maplayer" + Maplayer);
            // On the final layer of a map with Layer 3 or more, the fight ends the whole run:
            // Layer 3 exactly goes to GameEnd(true), higher layers to ArenaEnd(true). The return
            // skips the maze reload, so time is not used on this path.
            if (C_PlayerData.Maze.mazeMapData.NowLayer >= MapMaxYLayer && Maplayer >= 3)//打完了的最后一层 
            {
                if (Maplayer == 3)//塔1.2
                {
                    GameEnd(true);
                }
                else//塔3
                {
                    ArenaEnd(true);
                }
                return;
            }
            // Non-final fights on maps above layer 3 upload the latest log as rank data before
            // returning to the maze.
            if (Maplayer > 3)
            {
                AreaUpData();
            }
            // The coroutine waits the given number of seconds, then saves and reloads the maze map
            // scene.
            StartCoroutine(BattleEndWin(time));
        }
        void AreaUpData()
        {
            // Both callbacks only log the returned text, so the upload result does not change game
            // state.
            Action<string> SuccessBack = s => { Debug.Log(s); };
            Action<string> FailBack = s => { Debug.Log(s); };
            UpRankData upRankData = new UpRankData();
            // [^1] takes the last log record, and an empty log list throws
            // ArgumentOutOfRangeException here.
            upRankData.data = C_PlayerData.Logs.List_LogRecordData[^1].ChangeToRankData();
            // The converted record's score is overwritten with the hero's total fight score.
            upRankData.data.score = C_PlayerData.Hero.heroSaveData.m_SumFightScore;
            Debug.Log(upRankData.data.score);
            C_Network.RequestPost(upRankData, SuccessBack, FailBack);
        }
        /// <summary>
        /// Ends a regular run. It scores the run, grants hero experience, reports the result to the
        /// UI, writes a log and the play record, then deletes or keeps save data depending on the
        /// outcome and the map.
        /// </summary>
        void GameEnd(bool win)
        {
            C_TempData.Battle.GameEnd = true;
            C_TempData.Battle.Pause = true;
            C_UI.ShowUIForms("UIGameEnd");
            List<ScoreData> scoreData = new List<ScoreData>();

            int BattleSum = 0;
            // BattleSum adds every slot of m_FinishAreaCount, including the slots that are also
            // reported on their own below.
            foreach (var item in C_PlayerData.Hero.heroSaveData.m_FinishAreaCount)
            {
                BattleSum += item;
            }

            scoreData.Add(new ScoreData(2001, BattleSum)); //战斗次数 
            scoreData.Add(new ScoreData(2002, C_PlayerData.Hero.heroSaveData.m_FinishAreaCount[1])); //常规击破 
            scoreData.Add(new ScoreData(2003, C_PlayerData.Hero.heroSaveData.m_FinishAreaCount[2])); //精英击破 
            scoreData.Add(new ScoreData(2004, C_PlayerData.Hero.heroSaveData.m_FinishAreaCount[3])); //Boss击破 
            scoreData.Add(new ScoreData(2005, C_PlayerData.Hero.heroSaveData.m_GameHeroLevel));//宝物循环
            scoreData.Add(new ScoreData(2010, C_PlayerData.Hero.heroSaveData.m_SumGold));//金币获取 
            scoreData.Add(new ScoreData(2020, C_PlayerData.Trea.Dic_TreasureDeskData.Count));//教条诸法 
            scoreData.Add(new ScoreData(2030, C_PlayerData.Desk.Dic_CardsDeskData.Count));//卡组入典 
            scoreData.Add(new ScoreData(2040, C_PlayerData.Hero.heroSaveData.m_FinishAreaCount[7]));//异域币获取 
            scoreData.Add(new ScoreData(2050, C_PlayerData.Hero.heroSaveData.m_SumUesPet));//精灵召唤 
            int SumScoreData = 0;
            int GetMoney = 0;
            int HeroId = C_PlayerData.Hero.heroSaveData.m_HeroId;
            // HeroExpMax is the last entry of setting 10000's array and serves as the experience
            // cap in the check below.
            int HeroExpMax = C_CfgData.DataCfg_Setting[10000].ValArray[C_CfgData.DataCfg_Setting[10000].ValArray.Length - 1];
            int ReqExp = 0;
            foreach (var item in scoreData)
            {
                Cfg_Setting Settingcfg = C_CfgData.DataCfg_Setting[item.id];
                // Each line turns a count into capped units: ValArray[0] is the cap and
                // ValArray[1] the count per unit. Count 7, per-unit 2 and cap 3 give min(3, 7 / 2
                // = 3) = 3 units. ValArray[2] and [3] are then the score and money per unit. A
                // ValArray[1] of 0 throws DivideByZeroException.
                int SumSetting = Mathf.Min(Settingcfg.ValArray[0], item.Count / Settingcfg.ValArray[1]);//上限除以每一个的数量取最小值
                SumScoreData += SumSetting * Settingcfg.ValArray[2];
                GetMoney += SumSetting * Settingcfg.ValArray[3];//计算金币数量
            }
            //完成所需经验换角色等级
            ReqExp = (int)(SumScoreData * (1 + GetMoney / 100f));//评分增加经验

            // Experience is the score raised by GetMoney percent, so score 200 with money 25 gives
            // 200 * 1.25 = 250. It is granted only with m_AutoIniSeed set and the hero still below
            // the cap.
            if (C_PlayerData.Hero.heroSaveData.m_AutoIniSeed && C_PlayerData.Play.playSaveData.HeroExp[HeroId] < HeroExpMax)//英雄没满级就结算经验
            {
                // The UI receives the experience before the change, and AddHeroExp applies it
                // right after.
                ExpData expData = new ExpData(HeroId, C_PlayerData.Play.playSaveData.HeroExp[HeroId], ReqExp);
                C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("HeroExp", expData));
                C_PlayerData.Play.AddHeroExp(HeroId, ReqExp);//加经验
            }


            // Read before GameEndWin can raise the level, so the log below stores the level from
            // before this result.
            int HeroLevel = C_PlayerData.Play.playSaveData.HeroGameLevel[C_PlayerData.Hero.heroSaveData.m_HeroId];
            if (win)
            {
                C_PlayerData.Play.playSaveData.GameSumWin++;
                Debug.Log("win");
                // The win message key depends on the seed mode. GameEndWin then handles the
                // achievements and the treasure unlock.
                if (C_PlayerData.Hero.heroSaveData.m_AutoIniSeed)
                {
                    C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GameEndWin", scoreData));
                }
                else
                {
                    C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GameEndWinUesSeed", scoreData));
                }
                GameEndWin(HeroId, scoreData);
            }
            else
            {
                C_PlayerData.Play.playSaveData.GameSumLose++;
                // A loss on MapId 2 or above sends a different UI key, and further down keeps more
                // save data, than a loss on maps 0 and 1.
                if (C_PlayerData.Maze.mazeMapData.MapId >= 2)
                {
                    C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GameEndLoseIntoArea", scoreData));
                }
                else
                {
                    C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("GameEndLose", scoreData));
                }

            }

            // The log and play record are written before any save data is deleted below.
            C_PlayerData.Logs.SaveLogsData(win, ReqExp, HeroLevel);//成功记录1个log
            C_PlayerData.Play.SavePlayData();//保存当前成绩



            if (win)
            {

                //为塔计算怪物等级方式
                C_PlayerData.City.mazeCityData.FinishCityIsLand(C_PlayerData.Maze.mazeMapData.MapId);

                // A win deletes only the maze save, while hero and city data are saved and kept.
                C_PlayerData.Maze.DeleteMazeData();
                C_PlayerData.Hero.SaveHeroSaveData();

                //更新一下城市数据就可以退出了
                C_PlayerData.City.SaveCityData();
            }
            else
            {
                if (C_PlayerData.Maze.mazeMapData.MapId >= 2)
                {
                    // Moves the city to area 4 and saves it. The maze save is deleted, while hero,
                    // city, deck and treasure data remain.
                    C_PlayerData.City.mazeCityData.InToCityIsLand(4);//回到巴士底广场
                    C_PlayerData.Maze.DeleteMazeData();
                    C_PlayerData.Hero.SaveHeroSaveData();
                    C_PlayerData.City.SaveCityData();//只保存巴士底广场的数据
                }
                else
                {
                    // A loss on maps below 2 deletes all five run saves.
                    C_PlayerData.City.DeleteCityData();
                    C_PlayerData.Maze.DeleteMazeData();
                    C_PlayerData.Hero.DeleteHeroData();
                    C_PlayerData.Desk.DeleteDeskData();
                    C_PlayerData.Trea.DeleteTreaData();

                }

            }

        }
        /// <summary>
        /// Ends an arena run. Win or lose, all five run saves are deleted at once, and the rank
        /// screen opens later from the coroutine.
        /// </summary>
        void ArenaEnd(bool win)
        {
            C_TempData.Battle.GameEnd = true;
            C_TempData.Battle.Pause = true;
            if (win)
            {
                // Only a win uploads rank data. The 3-second wait leaves time for the win effect
                // sent on the next line before the rank screen opens.
                AreaUpData();
                C_MsgEvent.SendMessage(Enum_EvenKey.BattleWin, new KeyValuesUpdate("WinShow", 0));
                StartCoroutine(ShowRank(3f));//先显示视觉效果
            }
            else
            {

                StartCoroutine(ShowRank(0.1f));
            }
            // These deletions run in the same call, before ShowRank's delay ends.
            C_PlayerData.City.DeleteCityData();
            C_PlayerData.Maze.DeleteMazeData();
            C_PlayerData.Hero.DeleteHeroData();
            C_PlayerData.Desk.DeleteDeskData();
            C_PlayerData.Trea.DeleteTreaData();
        }
        /// <summary>
        /// Waits, opens the rank form, then asks it to show the player's own entry.
        /// </summary>
        IEnumerator ShowRank(float time)
        {
            yield return new WaitForSeconds(time);
            C_UI.ShowUIForms("UIRank");
            C_MsgEvent.SendMessage(Enum_EvenKey.Rank, new KeyValuesUpdate("MyRankShow", 0));
            yield return null;
        }

        /// <summary>
        /// After the wait it resets NowIntoTeam to 0 and saves maze, hero and play data, then loads
        /// the maze map scene.
        /// </summary>
        IEnumerator BattleEndWin(float time)
        {
            yield return new WaitForSeconds(time);
            Debug.Log("BattleEndWin");
            C_PlayerData.Maze.mazeMapData.NowIntoTeam = 0;
            C_PlayerData.Maze.SaveMazeData();
            C_PlayerData.Hero.SaveHeroSaveData();
            C_PlayerData.Play.SavePlayData();
            C_Scene.LoadScene((int)Enum_SceneBuildIndex.MazeMap);
            yield return null;
        }
        /// <summary>
        /// The treasure round advances only when the seed was auto-set, the run's level equals the
        /// saved level, and that level is below 7. Finishing at a lower level does not raise it.
        /// </summary>
        void GameEndWin(int heroId, List<ScoreData> scoreData)
        {
            //用卡牌数量解锁掉悬溺的守护
            C_PlayerData.Play.TryAchieve(4, C_PlayerData.Desk.Dic_CardsDeskData.Count);
            C_PlayerData.Play.TryAchieve(5, C_PlayerData.Desk.Dic_CardsDeskData.Count);
            int SaveLevel = C_PlayerData.Play.playSaveData.HeroGameLevel[C_PlayerData.Hero.heroSaveData.m_HeroId];
            Debug.Log("Savelevel=" + SaveLevel + C_PlayerData.Hero.heroSaveData.m_AutoIniSeed.ToString() + "  " + C_PlayerData.Hero.heroSaveData.m_GameHeroLevel);
            //刷新宝物轮数 但是不能多次随机
            if (C_PlayerData.Hero.heroSaveData.m_AutoIniSeed && C_PlayerData.Hero.heroSaveData.m_GameHeroLevel == SaveLevel && C_PlayerData.Hero.heroSaveData.m_GameHeroLevel < 7)
            {
                C_PlayerData.Play.AddHeroGameLevel(C_PlayerData.Hero.heroSaveData.m_HeroId);
                // Setting 10100 + heroId holds one unlock per level. SaveLevel, read before the
                // increase, picks the entry, so level 2 reads index 2.
                int UnlockTreaId = C_CfgData.DataCfg_Setting[10100 + heroId].ValArray[SaveLevel];
                C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("TreaLockAward", UnlockTreaId));
            }
        }

        /// <summary>
        /// Events are grouped by _Type and the list is created on first use. Within a type, events
        /// keep the order in which they were added.
        /// </summary>
        void AddEven(EvenData evenData)
        {
            if (EvenTriggerData.Dic_EvenTrigger.ContainsKey(evenData._Type))
            {
                EvenTriggerData.Dic_EvenTrigger[evenData._Type].Add(evenData);
            }
            else
            {
                EvenTriggerData.Dic_EvenTrigger.Add(evenData._Type, new List<EvenData>());
                EvenTriggerData.Dic_EvenTrigger[evenData._Type].Add(evenData);
            }
        }
        //初始化宝物对应的实体
        void TreaEntityShow()
        {
            // Each owned treasure's non-zero Entity ids become side-1 units at the fixed treasure
            // spawn point (13, 0, 4.5).
            foreach (var item in C_PlayerData.Trea.Dic_TreasureDeskData)
            {
                foreach (var entity in C_CfgData.DataCfg_Treasure[item.Key].Entity)
                {
                    if (entity != 0)
                    {
                        UnitIniData unitData = new UnitIniData();
                        unitData.Carp = 1;
                        unitData.UnitId_Cfg = entity;
                        unitData.UnitBattle = Enum_UnitBattle.Attack;
                        unitData.UnitSpawnType = Enum_UnitSpawnType.Skill;
                        unitData.pos = new Vector3(13, 0f, 4.5f);
                        UnitSpawnData.List_UnitSpawn.Add(unitData);
                    }

                }
            }
        }
        //初始化宝物对应的实体
        void TreaLevelEntityShow()
        {
            // The game-level threshold depends on the area type: Boss needs 5, Elite 6 and Monster
            // 7, and other area types add nothing. Passing it spawns treasure 2001's non-zero
            // entities for side -1.
            if (C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaType == MazeAreaType.Boss)
            {
                if (C_PlayerData.Hero.heroSaveData.m_GameHeroLevel < 5)
                {
                    return;
                }
            }
            else if (C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaType == MazeAreaType.Elite)
            {
                if (C_PlayerData.Hero.heroSaveData.m_GameHeroLevel < 6)
                {
                    return;
                }
            }
            else if (C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaType == MazeAreaType.Monster)
            {
                if (C_PlayerData.Hero.heroSaveData.m_GameHeroLevel < 7)
                {
                    return;
                }
            }
            else return;
            for (int i = 0; i < C_CfgData.DataCfg_Treasure[2001].Entity.Length; i++)
            {
                if (C_CfgData.DataCfg_Treasure[2001].Entity[i] != 0)
                {
                    UnitIniData unitData = new UnitIniData();
                    unitData.Carp = -1;
                    unitData.UnitId_Cfg = C_CfgData.DataCfg_Treasure[2001].Entity[i];
                    unitData.UnitBattle = Enum_UnitBattle.Attack;
                    unitData.UnitSpawnType = Enum_UnitSpawnType.Skill;
                    unitData.pos = new Vector3(13, 0f, 4.5f);
                    UnitSpawnData.List_UnitSpawn.Add(unitData);
                }
            }

        }
        /// <summary>
        /// Arena treasure ids that are missing from DataCfg_Treasure are skipped instead of
        /// throwing. The found ones spawn their non-zero entities for side -1.
        /// </summary>
        void TreaArenaEntityShow()
        {
            if (C_PlayerData.Maze.mazeMapData.NowIntoTeam != 999) return;
            foreach (var item in C_PlayerData.Maze.mazeMapData.NowArenaData.treasure)
            {
                if (C_CfgData.DataCfg_Treasure.ContainsKey(item))
                {
                    for (int i = 0; i < C_CfgData.DataCfg_Treasure[item].Entity.Length; i++)
                    {
                        if (C_CfgData.DataCfg_Treasure[item].Entity[i] != 0)
                    {
                        UnitIniData unitData = new UnitIniData();
                        unitData.Carp = -1;
                        unitData.UnitId_Cfg = C_CfgData.DataCfg_Treasure[item].Entity[i];
                        unitData.UnitBattle = Enum_UnitBattle.Attack;
                        unitData.UnitSpawnType = Enum_UnitSpawnType.Skill;
                        unitData.pos = new Vector3(13, 0f, 4.5f);
                        UnitSpawnData.List_UnitSpawn.Add(unitData);
                    }
                    }
                }
            }
        }
        /// <summary>
        /// The team config lists unit ids directly: Treasure_1 spawns for side 1 and Treasure_0 for
        /// side -1. Each listed id is queued as given.
        /// </summary>
        void TreaTeamsEntityShow()
        {

            foreach (var item in C_CfgData.DataCfg_Teams[_InstanceBattle.BattleId].Treasure_1)
            {

                UnitIniData unitData = new UnitIniData();
                    unitData.Carp = 1;
                    unitData.UnitId_Cfg = item;
                    unitData.UnitBattle = Enum_UnitBattle.Attack;
                    unitData.UnitSpawnType = Enum_UnitSpawnType.Skill;
                    unitData.pos = new Vector3(13, 0f, 4.5f);
                    UnitSpawnData.List_UnitSpawn.Add(unitData);
            }
            foreach (var item in C_CfgData.DataCfg_Teams[_InstanceBattle.BattleId].Treasure_0)
            {

                UnitIniData unitData = new UnitIniData();
                    unitData.Carp = -1;
                    unitData.UnitId_Cfg = item;
                    unitData.UnitBattle = Enum_UnitBattle.Attack;
                    unitData.UnitSpawnType = Enum_UnitSpawnType.Skill;
                    unitData.pos = new Vector3(13, 0f, 4.5f);
                    UnitSpawnData.List_UnitSpawn.Add(unitData);
            }
        }
    }
}
