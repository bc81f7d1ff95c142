/*
 * Drives the fixed maze HUD, which shows the hero's gold, health, four battle attributes, name,
 * nation icon and the pet and maze-skill cooldown bars, all read from hero save data and config
 * tables. Awake wires the buttons and subscribes to the Achieve and UI message channels. A UI
 * message either redraws one readout at once or adds a Showdata entry to showQueue. Update drains
 * that queue one entry per 0.3 seconds, spawning short-lived card, text or treasure popups that
 * destroy themselves. The maze-skill button checks selection state, cooldown and scene, opens the
 * form for the equipped skill, then resets the cooldown and redraws its bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI; //在3.5版本以上 引用UGUI 的命名空间 版本过低 修改为using UnityEngine.UI;
using DG.Tweening;

namespace WELRINOR //命名空间类似于java的文件夹系统，可以供类文件引用。
{
    /// <summary>
    /// Pairs a card with the popup kind Update plays for it: 1 CardAwardShow, 2 CardRemoveShow, 3
    /// CardFristShow, 4 CardChangeShow, 5 TextShow, 6 TreaShow, 7 PetUpShow. For kinds 5 and 6 only
    /// CardCfgId is filled, and it carries a text id or a treasure config id rather than a card id.
    /// </summary>
    struct Showdata
    {
        public CardData data;
        public int type;
    }
    /// <summary>
    /// UI界面脚本    UIMaze_UI 名继承： BaseUIForms
    /// </summary>
    public class UIMaze_UI : BaseUIForm
    {
        public Text GoldVal;
        public Text HPVal;
        public Text HeroName;
        public Image Nation;

        public Text PetReady;
        public Slider PetCoolDown;

        public Transform MzSkReady;
        public Slider MzSkCoolDown;

        public Sprite[] MzSk;
        public Text MzSkName;
        public Transform Btn_MzSk;

        /// <summary>
        /// True between the SeletCards and SeletCardsEnd UI messages; while it is set, the
        /// maze-skill button does nothing.
        /// </summary>
        bool seletCard = false;

        /// <summary>
        /// 攻防捷魔
        /// </summary>
        public Text Att_1_Val, Att_2_Val, Att_3_Val, Att_4_Val;
        public Transform Card;
        public Transform CardAward;
        public Transform TreaAward;
        public Transform CardRemove;
        public Transform AchievePrefab;

        /// <summary>
        /// Countdown in seconds until the next queued popup may play; Update resets it to 0.3 after
        /// each one.
        /// </summary>
        float showtime=0.3f;
        /// <summary>
        /// Filled by UI messages and drained from its end, so entries added in a burst play newest
        /// first.
        /// </summary>
        List<Showdata> showQueue = new List<Showdata>();
        public Transform TextPrefab;

        private void Awake()
        {
            this.CurrentUIType.UIForms_Type = UIFormType.Fixed;
            this.CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            this.CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

            //界面多语言分配
            Game.C_Localization.AllBulitText(this.gameObject);


            // Returning leaves the maze straight for the city scene.
            RigisterButtonObjectEvent("btn_Return",p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_Scene.LoadScene((int)Enum_SceneBuildIndex.City);
            });
            RigisterButtonObjectEvent("btn_Name", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_UI.ShowUIForms("UISetName");
            });
            RigisterButtonObjectEvent("btn_Desk", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_UI.ShowUIForms("UICardDesk");
            });

            RigisterButtonObjectEvent("MazeSkShow", p =>
            {
                // An open card selection blocks the skill.
                if (seletCard)
                {
                    return;
                }
                // The skill is ready once the saved counter reaches the hero's configured
                // MzSkillCoolDown; below that the press is ignored.
                if(Game.C_PlayerData.Hero.heroSaveData.m_MzSkill_CoolDown <
                    Game.C_CfgData.DataCfg_Hero[Game.C_PlayerData.Hero.heroSaveData.m_HeroId].MzSkillCoolDown)
                {
                    return;
                }

                // Only usable in the maze; the cooldown is left untouched when this returns.
                if (Game.C_Scene.SceneId != (int)Enum_SceneBuildIndex.MazeMap)//不是在冒险界面就不用显示
                {
                    return;
                }
            
                Game.C_Audio.PlaySound("Btn_Click");

                // The equipped skill id picks the form to open and the message sent to it. An id
                // outside 1 to 4 opens nothing but still reaches the cooldown reset below.
                switch (Game.C_PlayerData.Hero.heroSaveData.m_MzSkill_Id)
                {
                    case 1:
                        Game.C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("0", 0));
                        break;
                    case 2:
                        Game.C_UI.ShowUIForms("UISeletCards");
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("97", 4));
                        break;
                    case 3:
                        Game.C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("3", 0));
                        break;
                    case 4:
                        Game.C_UI.ShowUIForms("UIMaze_CardUpDesk");
                        Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("1", 0));
                        break;
                }

                // Using the skill restarts the counter at zero, and MzSkUPData redraws the bar and
                // ready marker at once rather than waiting for a message.
                Game.C_PlayerData.Hero.heroSaveData.m_MzSkill_CoolDown = 0;
                MzSkUPData();
            });

            // Achieve messages carry an achievement id in p.Values; each one spawns its own popup
            // under this form.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.Achieve, p =>
            {
                int achieveId = (int)p.Values;

                Transform achieve = Instantiate(AchievePrefab);
                achieve.SetParent(transform);
                achieve.localScale = Vector3.one;

                achieve.GetComponent<AchieveShowItem>().C_ShowAchieveItem(achieveId);
            });

            // Keys are tested one after another. The *UpData keys redraw a readout at once, the
            // show keys queue a popup for Update, and CardBlessShow plays immediately without the
            // queue.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, p =>
            {
                if (p.Key == "GoldUpData")
                {
                    Game.C_Audio.PlaySound("Even_Gold");
                    GoldUpData();
                }
                if (p.Key == "NameUpData")
                {
                    HeroNameUpData();
                }
                if (p.Key == "HpUpData")
                {
                    Game.C_Audio.PlaySound("Even_Hp");
                    HpUpData();
                }
                if (p.Key == "AttUpData")
                {
                    Game.C_Audio.PlaySound("Even_AttUp");
                    AttUpData();
                }
                if (p.Key == "PetUpData")
                {
                    PetUpData();
                }
                if (p.Key == "MzSkUpData")
                {
                    MzSkUPData();
                }
                
                if (p.Key == "PetUpShow")
                {
                    Showdata data = new Showdata();
                    data.data = (CardData)p.Values;
                    data.type = 7;
                    showQueue.Add(data);
                }
                if (p.Key == "CardAward")
                {
                    Showdata data = new Showdata();
                    data.data = (CardData)p.Values;
                    data.type =1;
                    showQueue.Add(data);
                }
                if (p.Key == "SeletCards")
                {
                    seletCard = true;
                }
                if (p.Key == "SeletCardsEnd")
                {
                    seletCard = false;
                }
                if (p.Key == "CardBlessShow")
                {
                    CardBlessShow((CardData)p.Values);
                }
                if(p.Key == "CardRemove")
                {
                    Showdata data = new Showdata();
                    data.data = (CardData)p.Values;
                    data.type = 2;
                    showQueue.Add(data);
                }
                if (p.Key == "CardFrist")
                {
                    Showdata data = new Showdata();
                    data.data = (CardData)p.Values;
                    data.type = 3;
                    showQueue.Add(data);
                }
                if (p.Key == "CardChange")
                {
                    Showdata data = new Showdata();
                    data.data = (CardData)p.Values;
                    data.type = 4;
                    showQueue.Add(data);
                }
                // ShowText and TreaAward carry a bare int id, so a fresh CardData is made only to
                // hold it in CardCfgId.
                if (p.Key == "ShowText")
                {
                    Showdata data = new Showdata();
                    data.data = new CardData();
                    data.data.CardCfgId = (int)p.Values;
                    data.type = 5;
                    showQueue.Add(data);
                }
                if (p.Key == "TreaAward")
                {
                    Showdata data = new Showdata();
                    data.data = new CardData();
                    data.data.CardCfgId = (int)p.Values;
                    data.type = 6;
                    showQueue.Add(data);
                }
            });
        }
        /// <summary>
        /// Redraws every readout from save data each time the form becomes active, because the
        /// listeners only redraw when a message names a readout.
        /// </summary>
        private void OnEnable()
        {
            AttUpData();
            GoldUpData();
            HpUpData();
            HeroNameUpData();
            PetUpData();
            MzSkUPData();
        }

        private void Update()
        {
            // Nothing counts down while the queue is empty, so the first entry of a new burst
            // waits a full 0.3 s. For example, three entries added in one frame play at about 0.3,
            // 0.6 and 0.9 s.
            if (showQueue.Count == 0)
                return;
            showtime -= Time.deltaTime;
            if (showtime>0)
                return;
            showtime = 0.3f;
            // The last entry is taken, so the queue behaves as a stack.
            Showdata cdata= showQueue[showQueue.Count-1];
            switch (cdata.type)
            {
                case 1:
                    Game.C_Audio.PlaySound("Even_Cardget");
                    CardAwardShow(cdata.data);
                    break;
                case 2:
                    CardRemoveShow(cdata.data);
                    break;
                case 3:
                    CardFristShow(cdata.data);
                    break;
                case 4:
                    CardChangeShow(cdata.data);
                    break;
                case 5:
                    TextShow(cdata.data);
                    break;
                case 6:
                    Game.C_Audio.PlaySound("Even_Cardget");
                    TreaShow(cdata.data);
                    break;
                case 7:
                    PetUpShow();
                    break;
            }
            // The entry is removed only after its popup is spawned; an unknown type code is
            // discarded with no popup.
            showQueue.RemoveAt(showQueue.Count - 1);
        }

        void GoldUpData()
        {
            GoldVal.text = "" + Game.C_PlayerData.Hero.heroSaveData.m_HeroGold;
        }

        void AttUpData()
        {
            Att_1_Val.text = "" + Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[Enum_HeroBattleAtt.Attack];
            Att_2_Val.text = "" + Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[Enum_HeroBattleAtt.Defend];
            Att_3_Val.text = "" + Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[Enum_HeroBattleAtt.Power];
            Att_4_Val.text = "" + Game.C_PlayerData.Hero.heroSaveData.m_HeroBatleAtt[Enum_HeroBattleAtt.Defence_Magic];
        }
        void HpUpData()
        {
            // Shown as current/max, e.g. 35/50.
            HPVal.text = ""+ Game.C_PlayerData.Hero.heroSaveData.m_HeroHp + "/" + Game.C_PlayerData.Hero.heroSaveData.m_HeroHpMax;
        }
        void PetUpData()
        {
            int petId = Game.C_PlayerData.Hero.heroSaveData.m_PetId;
            // The pet's full cooldown is its config CoolDown plus the hero's PetCoolDown maze
            // attribute.
            int max = Game.C_CfgData.DataCfg_Pets[petId].CoolDown+ Game.C_PlayerData.Hero.heroSaveData.m_HeroMazeAtt[Enum_HeroMazeAtt.PetCoolDown];
            int now = Game.C_PlayerData.Hero.heroSaveData.m_PetCoolDown;

            if (now>=max)
            {
                PetReady.gameObject.SetActive(true);
            }
            else
            {
                PetReady.gameObject.SetActive(false);
            }

            // Fill is the remaining share of the cooldown, clamped at 0. With max 5 and now 2 it
            // is 3/5 = 0.6; once now reaches max it is 0.
            PetCoolDown.value =Mathf.Max(max-now,0)/ (max*1.0f);
        }
        void MzSkUPData()
        {
            int MzSkId = Game.C_PlayerData.Hero.heroSaveData.m_MzSkill_Id;
            // Unlike the pet, the skill cooldown comes straight from the hero config with no
            // attribute bonus.
            int max = Game.C_CfgData.DataCfg_Hero[Game.C_PlayerData.Hero.heroSaveData.m_HeroId].MzSkillCoolDown;
            int now = Game.C_PlayerData.Hero.heroSaveData.m_MzSkill_CoolDown;

            if (now >= max)
            {
                MzSkReady.gameObject.SetActive(true);
                // TouchShowItem is enabled only while the skill is still cooling down.
                Btn_MzSk.GetComponent<TouchShowItem>().enabled = false;
            }
            else
            {
                MzSkReady.gameObject.SetActive(false);
                Btn_MzSk.GetComponent<TouchShowItem>().enabled = true;
            }

            // The skill id indexes both the MzSk sprite array and a localization id offset from
            // 280; for example, skill 2 uses text 282.
            Btn_MzSk.GetComponent<Image>().sprite = MzSk[MzSkId];
            Game.C_Localization.BulitText(MzSkName, 280+ MzSkId);

            MzSkCoolDown.value =Mathf.Max( max -now,0)/ (max * 1.0f);
        }
        void HeroNameUpData()
        {
            string playerName = Game.C_SetData.PLayerName;
            // An empty saved name falls back to localized text 430; otherwise the name itself is
            // passed to the localizer.
            if (playerName=="")
            {
                Game.C_Localization.BulitText(HeroName, 430);
            }
            else
            {
                Game.C_Localization.BulitText(HeroName, 0, null, playerName);
            }

            // The nation icon is a Resources prefab whose SpriteRenderer supplies the sprite; when
            // none is found, the current sprite is kept.
            GameObject icon = Resources.Load<GameObject>("IconSprite/Nation_"+ Game.C_SetData.Nation);
            if (icon != null)
            {
                Nation.sprite = icon.GetComponent<SpriteRenderer>().sprite;
            }
        }
        //卡牌获得展示OK
        void CardAwardShow(CardData cardData)
        {
            // The CardAward container holds one card instance, and destroying the container after
            // 1 s removes both.
            Transform tf = Instantiate(CardAward);
            tf.SetParent(transform);


            Transform cd = Instantiate(Card);
            cd.SetParent(tf);
            // Scale is reset after parenting because SetParent keeps the world scale by default.
            cd.transform.localScale = Vector3.one;

            cd.GetComponent<CardItem>().C_ShowCardItem(cardData);

            Destroy(tf.gameObject, 1);
        }
        /// <summary>
        /// Ignores the queued CardData and reads the pet id and hero level from save data at the
        /// moment it plays.
        /// </summary>
        void PetUpShow()
        {
            Transform tf = Instantiate(CardAward);
            tf.SetParent(transform);


            Transform cd = Instantiate(Card);
            cd.SetParent(tf);
            cd.transform.localScale = Vector3.one;

            int petId = Game.C_PlayerData.Hero.heroSaveData.m_PetId;
            int petLvl = Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel;
            cd.GetComponent<CardItem>().C_ShowPetItem(petId, petLvl);

            Destroy(tf.gameObject, 1);
        }
        /// <summary>
        /// Shows the blessing card (config id from cardData.Bless) and the card itself sliding
        /// together from opposite sides, then the award popup for cardData.
        /// </summary>
        void CardBlessShow(CardData cardData)
        {
            CardData cardChang;
            CardData cardAdd;

            cardChang = new CardData();
            cardAdd = new CardData();

            cardChang.CardCfgId = cardData.CardCfgId;
            cardAdd.CardCfgId = cardData.Bless;

            //主人牌出现动画
            Transform ctf = Instantiate(Card);
            ctf.SetParent(transform);
            // Both cards start at 1.5x. The Bless card starts 300 left of centre and the card 300
            // right, and DOTween moves both to centre over 2 s.
            ctf.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            ctf.GetComponent<CardItem>().C_ShowCardItem(cardAdd);

            Transform ctf1 = Instantiate(Card);
            ctf1.SetParent(transform);
            ctf1.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            ctf1.GetComponent<CardItem>().C_ShowCardItem(cardChang);

            ctf.GetComponent<RectTransform>().anchoredPosition = new Vector3(-300, 0, 0);
            ctf.GetComponent<RectTransform>().DOAnchorPos(Vector3.zero, 2f);

            ctf1.GetComponent<RectTransform>().anchoredPosition = new Vector3(300,0,0);
            ctf1.GetComponent<RectTransform>().DOAnchorPos(Vector3.zero, 2f);
            // The coroutine waits the same 2 s as the tweens before showing the award. The two
            // cards are destroyed at 2.1 s, just after they meet.
            StartCoroutine(
                 OnTweenComplete(cardData)
                );

            Destroy(ctf.gameObject, 2.1f);
            Destroy(ctf1.gameObject, 2.1f);
        }
        IEnumerator OnTweenComplete(CardData cardData)
        {
               yield return new WaitForSeconds(2f);
                // Plays once the slide has had time to finish, then reuses CardAwardShow for the
                // card that was passed in.
                Game.C_Audio.PlaySound("Even_Rest");
                CardAwardShow(cardData);
                yield return null;
        }

        //卡牌移除展示OK
        void CardRemoveShow(CardData cardData)
        {
            // Same layout and lifetime as CardAwardShow, but inside the CardRemove container.
            Transform tf = Instantiate(CardRemove);
            tf.SetParent(transform);


            Transform cd = Instantiate(Card);
            cd.SetParent(tf);
            cd.transform.localScale = Vector3.one;

            cd.GetComponent<CardItem>().C_ShowCardItem(cardData);

            Destroy(tf.gameObject, 1);
        }
        //起始牌OK
        void CardFristShow(CardData cardData)
        {
            // Identical to CardAwardShow, except that Update plays no sound for this kind.
            Transform tf = Instantiate(CardAward);
            tf.SetParent(transform);


            Transform cd = Instantiate(Card);
            cd.SetParent(tf);
            cd.transform.localScale = Vector3.one;

            cd.GetComponent<CardItem>().C_ShowCardItem(cardData);

            Destroy(tf.gameObject, 1);
        }

        //转换牌OK
        void CardChangeShow(CardData cardData)
        {
            Transform tf = Instantiate(CardAward);
            tf.SetParent(transform);


            Transform cd = Instantiate(Card);
            cd.SetParent(tf);
            cd.transform.localScale = Vector3.one;

            cd.GetComponent<CardItem>().C_ShowCardItem(cardData);

            Destroy(tf.gameObject, 1);

        }

        //文本出现效果OK
        void TextShow(CardData cardData)
        {
            // CardCfgId here holds a localization id; the text popup lives 2 s, twice as long as
            // the card popups.
            Transform tf = Instantiate(TextPrefab);
            tf.SetParent(transform);
            tf.transform.localScale = Vector3.one;

            Game.C_Localization.BulitText(tf.GetComponent<Text>(), cardData.CardCfgId);

            Destroy(tf.gameObject, 2);
        }

        void TreaShow(CardData cardData)
        {
            Transform tf = Instantiate(TreaAward);
            tf.SetParent(transform);
            tf.transform.localScale = Vector3.one;

            var item = tf.GetComponent<CardItem>();

            // CardCfgId here is a treasure config id; its Name and Icon fill the CardItem on the
            // TreaAward prefab.
            Cfg_Treasure t = Game.C_CfgData.DataCfg_Treasure[cardData.CardCfgId];
            Game.C_Localization.BulitText(item.Name, t.Name);
            // The icon comes from the SpriteRenderer of the Resources prefab IconSprite/Treasure_
            // followed by the config Icon.
            item.CardImgae.sprite = Resources.Load<GameObject>("IconSprite/Treasure_" + t.Icon).GetComponent<SpriteRenderer>().sprite;
            Destroy(tf.gameObject, 1);
        }
    }
}
