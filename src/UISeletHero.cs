/*
 * A hero picker that tracks three values: the chosen hero id, a difficulty level and an optional
 * seed. Start opens or locks the four hero icons from Game.GameMod, then shows the default hero.
 * Picking an open hero calls ShowHeroDes, which plays the hero's audio, clears the seed and
 * rebuilds the hero model. It also loads the saved difficulty level and refreshes the stars,
 * reward preview, stats, starting treasure and experience bar. The normal and up buttons switch
 * the level between 0 and the saved value. "SetSeed" and "ClearSeed" UI messages update the seed.
 * Btn_Start sends all three values on the HeroStart channel and opens the pets form for the same
 * hero.
 */
using System.Collections.Generic;
using WELRINOR;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UISeletHero : BaseUIForm
    {
        /// <summary>
        /// Icon slots 0 to 3 stand for hero ids 1 to 4; Start marks the slot at SeletHeroId - 1 as
        /// on.
        /// </summary>
        public Transform[] HeroIcon;
        public Transform HeroBG;
        /// <summary>
        /// Indexed directly by hero id rather than id - 1, so slot 0 is unused here and ids up to 4
        /// need at least five entries.
        /// </summary>
        public Transform[] HeroPrefab;
        public Sprite StarBg;
        public Sprite StarGold;
        /// <summary>
        /// Star images; ShowStar turns the first GameHeroLevel of them gold.
        /// </summary>
        public Transform[] StarTra;
        public Transform StarPanle;
        public Transform UpLevel;
        public Text UpLevelText;
        public Transform TreaShowPrefab;
        public Transform PassAward;
        public Transform PassName;
        public Transform HeroPanle;
        public Transform HeroDesPanle;
        public Transform StartBtn;
        public Text Name;
        public Text HpVal;
        public Text GoldVal;
        public Text TreName;
        public Text Tredes;
        public Image TreIcon;
        public Transform ExpPlane;
        public Text Level;
        public Text Exp;
        public Slider ExpSlider;

        public Transform TextPrefab;
        public Text seedShowText;
        public Transform SeedBtn;
        /// <summary>
        /// Hero 2 is the default; Start shows it first, and it is open in both game modes.
        /// </summary>
        private int SeletHeroId = 2;
        /// <summary>
        /// 0 means normal play; otherwise it holds the hero's saved level from HeroGameLevel. It is
        /// sent when the game starts, indexes the reward list in ShowLevelTrea and offsets the star
        /// text id.
        /// </summary>
        private int GameHeroLevel = 0;
        /// <summary>
        /// 0 means no seed is set. ShowHeroDes resets it on every hero change, and ShowLevelTrea
        /// hides the reward preview whenever it is nonzero.
        /// </summary>
        private ulong seedShow = 0;
        /// <summary>
        /// The four open flags are false until Start sets them, so hero buttons pressed before
        /// Start runs are treated as locked.
        /// </summary>
        private bool Hero_1_Open;
        private bool Hero_2_Open;
        private bool Hero_3_Open;
        private bool Hero_4_Open;

        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Normal; //UI窗体的类型
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther; //UI窗体的显示类型
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy; //半透明

            Game.C_Localization.AllBulitText(gameObject, null);
            RigisterButtonObjectEvent("Btn_Rerturn", p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UISeletHero");
            });
            RigisterButtonObjectEvent("Btn_Start", p =>
            {
                Game.C_Audio.PlaySound("Btn_Start");
                Game.C_Audio.PlayMusic("Bgm_Main_1");
                // The order hero id, seed, level is the layout the HeroStart receiver gets under
                // "SeletHero"; every value is widened to ulong to fit one list.
                var startData = new List<ulong>();
                startData.Add((ulong) SeletHeroId);
                startData.Add(seedShow);
                startData.Add((ulong) GameHeroLevel);
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("SeletHero", startData));

                // The pets form is shown before SetPets is sent, so the hero id goes out after
                // that form is open.
                Game.C_UI.ShowUIForms("UISeletPets");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("SetPets", SeletHeroId));
            });
            RigisterButtonObjectEvent("Btn_SetSeed", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_UI.ShowUIForms("UIInputPop");
            });

            RigisterButtonObjectEvent("Btn_NormalType", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                // Normal mode hides the star panel and level text and drops the level to 0, then
                // refreshes the reward preview for level 0.
                StarPanle.gameObject.SetActive(false);
                UpLevelText.gameObject.SetActive(false);
                GameHeroLevel = 0;
                ShowLevelTrea();
            });
            RigisterButtonObjectEvent("Btn_UpType", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                // Up mode restores the saved level for the current hero, where HeroGameLevel is
                // indexed by hero id, and redraws the stars and the reward preview.
                GameHeroLevel = Game.C_PlayerData.Play.playSaveData.HeroGameLevel[SeletHeroId];
                ShowStar();
                ShowLevelTrea();
            });
            RigisterButtonObjectEvent("Btn_Hero1", p =>
            {
                // A locked hero only plays a click and shows text 1003; the selection and the
                // displayed hero stay unchanged.
                if (Hero_1_Open == false)
                {
                    ShowText(1003);
                    Game.C_Audio.PlaySound("Btn_Click");
                    return;
                }

                SeletHeroId = 1;
                ShowHeroDes();
            });
            RigisterButtonObjectEvent("Btn_Hero2", p =>
            {
                if (Hero_2_Open == false)
                {
                    Game.C_Audio.PlaySound("Btn_Click");
                    ShowText(1003);
                    return;
                }

                SeletHeroId = 2;
                ShowHeroDes();
            });
            RigisterButtonObjectEvent("Btn_Hero3", p =>
            {
                if (Hero_3_Open == false)
                {
                    Game.C_Audio.PlaySound("Btn_Click");
                    ShowText(1003);
                    return;
                }

                SeletHeroId = 3;
                ShowHeroDes();
            });
            RigisterButtonObjectEvent("Btn_Hero4", p =>
            {
                if (Hero_4_Open == false)
                {
                    Game.C_Audio.PlaySound("Btn_Click");
                    ShowText(1003);
                    return;
                }

                SeletHeroId = 4;
                ShowHeroDes();
            });

            // Setting or clearing the seed refreshes the reward preview, which ShowLevelTrea hides
            // whenever a seed is set.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, p =>
            {
                if (p.Key == "SetSeed")
                {
                    seedShow = (ulong) p.Values;
                    seedShowText.text = seedShow.ToString();
                    ShowLevelTrea();
                }

                if (p.Key == "ClearSeed")
                {
                    seedShow = 0;
                    seedShowText.text = "";
                    ShowLevelTrea();
                }
            });
        }

        private void Start()
        {
            // ShowHeroDes runs before the open flags are set, which works because it never reads
            // them.
            ShowHeroDes();
            for (var i = 0; i < HeroIcon.Length; i++)
            {
                // Every slot gets the same handling except the mode check: with GameMod 1, heroes
                // 1 and 4 are locked, their toggles disabled and their images hidden. In every
                // other mode all four heroes are open, and heroes 2 and 3 are open in both cases.
                switch (i)
                {
                    case 0:
                        if (i == SeletHeroId - 1)
                        {
                            HeroIcon[i].GetComponent<Toggle>().isOn = true;
                        }

                        if (Game.GameMod == 1)
                        {
                            Hero_1_Open = false;
                            HeroIcon[i].GetComponent<Toggle>().enabled = false;
                            UnityHelps.FindTheChild(HeroIcon[i].gameObject, "Image_1").gameObject.SetActive(false);
                        }
                        else
                        {
                            Hero_1_Open = true;
                            HeroIcon[i].GetComponent<Toggle>().enabled = true;
                            UnityHelps.FindTheChild(HeroIcon[i].gameObject, "Image_1").gameObject.SetActive(true);
                        }

                        break;
                    case 1:
                        if (i == SeletHeroId - 1)
                        {
                            HeroIcon[i].GetComponent<Toggle>().isOn = true;
                        }

                        if (Game.GameMod == 1)
                        {
                            Hero_2_Open = true;
                            HeroIcon[i].GetComponent<Toggle>().enabled = true;
                            UnityHelps.FindTheChild(HeroIcon[i].gameObject, "Image_2").gameObject.SetActive(true);
                        }
                        else
                        {
                            Hero_2_Open = true;
                            HeroIcon[i].GetComponent<Toggle>().enabled = true;
                            UnityHelps.FindTheChild(HeroIcon[i].gameObject, "Image_2").gameObject.SetActive(true);
                        }

                        break;
                    case 2:
                        if (i == SeletHeroId - 1)
                        {
                            HeroIcon[i].GetComponent<Toggle>().isOn = true;
                        }

                        if (Game.GameMod == 1)
                        {
                            Hero_3_Open = true;
                            HeroIcon[i].GetComponent<Toggle>().enabled = true;
                            UnityHelps.FindTheChild(HeroIcon[i].gameObject, "Image_3").gameObject.SetActive(true);
                        }
                        else
                        {
                            Hero_3_Open = true;
                            HeroIcon[i].GetComponent<Toggle>().enabled = true;
                            UnityHelps.FindTheChild(HeroIcon[i].gameObject, "Image_3").gameObject.SetActive(true);
                        }

                        break;
                    case 3:
                        if (i == SeletHeroId - 1)
                        {
                            HeroIcon[i].GetComponent<Toggle>().isOn = true;
                        }

                        if (Game.GameMod == 1)
                        {
                            Hero_4_Open = false;
                            HeroIcon[i].GetComponent<Toggle>().enabled = false;
                            UnityHelps.FindTheChild(HeroIcon[i].gameObject, "Image_4").gameObject.SetActive(false);
                        }
                        else
                        {
                            Hero_4_Open = true;
                            HeroIcon[i].GetComponent<Toggle>().enabled = true;
                            UnityHelps.FindTheChild(HeroIcon[i].gameObject, "Image_4").gameObject.SetActive(true);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Same pop-up as the deck picker: a new localized text under this form, destroyed after
        /// two seconds.
        /// </summary>
        private void ShowText(int id)
        {
            var tr = Instantiate(TextPrefab);
            tr.SetParent(transform);
            tr.transform.localScale = Vector3.one;
            Game.C_Localization.BulitText(tr.GetComponent<Text>(), id);
            Destroy(tr.gameObject, 2f);
        }

        private void ShowHeroDes()
        {
            // Every Chinese-language setting (zh or tw) gets the hero's voice line, and every
            // language gets the hero's music; an id outside 1 to 4 plays nothing.
            switch (SeletHeroId)
            {
                case 1:
                    if (Game.C_SetData.Language == Enum_Language.zh || Game.C_SetData.Language == Enum_Language.tw)
                    {
                        Game.C_Audio.PlaySound("Hero_1_Show_Cn");
                    }

                    Game.C_Audio.PlayMusic("Hero_1");
                    break;
                case 2:
                    if (Game.C_SetData.Language == Enum_Language.zh || Game.C_SetData.Language == Enum_Language.tw)
                    {
                        Game.C_Audio.PlaySound("Hero_2_Show_Cn");
                    }

                    Game.C_Audio.PlayMusic("Hero_2");
                    break;
                case 3:
                    if (Game.C_SetData.Language == Enum_Language.zh || Game.C_SetData.Language == Enum_Language.tw)
                    {
                        Game.C_Audio.PlaySound("Hero_3_Show_Cn");
                    }

                    Game.C_Audio.PlayMusic("Hero_3");
                    break;
                case 4:
                    if (Game.C_SetData.Language == Enum_Language.zh || Game.C_SetData.Language == Enum_Language.tw)
                    {
                        Game.C_Audio.PlaySound("Hero_4_Show_Cn");
                    }

                    Game.C_Audio.PlayMusic("Hero_4");
                    break;
            }

            // Clearing the seed on each hero change keeps a seed chosen for one hero from carrying
            // over to the next.
            seedShow = 0;
            seedShowText.text = "";
            for (var i = 0; i < HeroBG.transform.childCount; i++)
            {
                Destroy(HeroBG.transform.GetChild(i).gameObject);
            }

            // The previous model is only marked for destruction, so for one frame the old and new
            // models are both children of HeroBG.
            var lt = Instantiate(HeroPrefab[SeletHeroId]);
            lt.SetParent(HeroBG);
            lt.transform.localPosition = Vector3.zero;
            // eulerAngles sets the world rotation, turning the model 180 degrees about Y whatever
            // HeroBG's own rotation is.
            lt.transform.eulerAngles = new Vector3(0, 180, 0);
            lt.transform.localScale = Vector3.one;

            // A saved level of 1 or more reveals the up-level toggle and the seed button and
            // redraws the stars. At level 0 both are hidden, so only heroes with a saved level can
            // take a seed here.
            GameHeroLevel = Game.C_PlayerData.Play.playSaveData.HeroGameLevel[SeletHeroId];
            if (Game.C_PlayerData.Play.playSaveData.HeroGameLevel[SeletHeroId] >=
                1)
            {
                UpLevel.gameObject.SetActive(true);
                SeedBtn.gameObject.SetActive(true);
                UpLevel.GetComponent<Toggle>().isOn = true;
                ShowStar();
            }
            else
            {
                UpLevel.gameObject.SetActive(false);
                SeedBtn.gameObject.SetActive(false);
            }


            // Runs after GameHeroLevel is loaded above, so the preview matches the hero's saved
            // level.
            ShowLevelTrea();
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.1f));
            var heroData = Game.C_CfgData.DataCfg_Hero[SeletHeroId];
            Game.C_Localization.BulitText(Name, heroData.Des);
            // HP is shown as full, configured WallHp over itself.
            HpVal.text = heroData.WallHp + "/" + heroData.WallHp;
            GoldVal.text = heroData.IniGold.ToString();
            // Only the hero's first starting treasure is shown; an empty IniTreasure throws here.
            var treData = Game.C_CfgData.DataCfg_Treasure[heroData.IniTreasure[0]];
            Game.C_Localization.BulitText(TreName, treData.Name);
            Game.C_Localization.BulitText(Tredes, treData.Des);
            // The icon is stored as a prefab under Resources, and its SpriteRenderer's sprite is
            // copied into the UI Image. If no prefab exists at that path, Load returns null and
            // GetComponent throws.
            TreIcon.sprite = Resources.Load<GameObject>("IconSprite/Treasure_" + treData.Icon).GetComponent<
                SpriteRenderer>().sprite;
            // With no experience at all the panel stays hidden and the level text is not updated.
            var exp = Game.C_PlayerData.Play.playSaveData.HeroExp[SeletHeroId];
            if (exp > 0)
            {
                ExpPlane.gameObject.SetActive(true);
                // Setting 10000 holds the experience thresholds. The loop keeps the last index
                // whose threshold the experience reaches, which with ascending thresholds is the
                // highest level passed. With thresholds {100, 300, 600}: experience 350 gives
                // level 1 and the text shows 2, while 50 gives -1 and shows 1.
                var levelExp = Game.C_CfgData.DataCfg_Setting[10000].ValArray;
                var level = -1;
                for (var i = 0; i < levelExp.Length; i++)
                {
                    if (exp >= levelExp[i])
                    {
                        level = i;
                    }
                }

                Level.text = (level + 1).ToString();
                // Reaching the last threshold hides the bar. With {100, 300, 600} and experience
                // 700, level is 2 = Length - 1, and the text shows 3 with no bar.
                if (level >= levelExp.Length - 1) //满级了
                {
                    ExpPlane.gameObject.SetActive(false);
                }
                else
                {
                    ExpPlane.gameObject.SetActive(true);
                    int expNeed = 0;
                    int expNow = 0;
                    // Below the first threshold, progress is measured from 0 toward levelExp[0].
                    if (level == -1)
                    {
                        expNeed = levelExp[level + 1];
                        expNow = exp;
                    }
                    else
                    {
                        // With {100, 300, 600} and experience 350, need is 600 - 300 = 300 and now
                        // is 350 - 300 = 50, so the text reads 50/300.
                        expNeed = levelExp[level + 1] - levelExp[level];
                        expNow = exp - levelExp[level];
                    }

                    Exp.text = expNow + "/" + expNeed;
                    // The float cast keeps 50/300 at about 0.167 instead of integer 0. Equal
                    // consecutive thresholds make expNeed 0, so the division yields infinity or
                    // NaN rather than throwing.
                    ExpSlider.value = (float) expNow / expNeed;
                }
            }
            else
            {
                ExpPlane.gameObject.SetActive(false);
            }
        }

        private void ShowLevelTrea()
        {
            // Only levels 0 to 6 have a reward lookup; at 7 or above the preview keeps whatever it
            // showed before.
            if (GameHeroLevel < 7)
            {
                // Each hero's reward list sits under setting 10100 plus its id (hero 3 reads
                // 10103), and the current level picks one treasure id from it.
                var id = Game.C_CfgData.DataCfg_Setting[10100 + SeletHeroId].ValArray[GameHeroLevel];
                // The preview appears only while that treasure is still locked in the save and no
                // seed is set; otherwise the heading is hidden and the old preview row is not
                // removed.
                if (Game.C_PlayerData.Play.playSaveData.UnLockTrea.Contains(id) == false && seedShow == 0)
                {
                    PassName.gameObject.SetActive(true);
                    for (var i = 0; i < PassAward.transform.childCount; i++)
                    {
                        Destroy(PassAward.transform.GetChild(i).gameObject);
                    }

                    var tr = Instantiate(TreaShowPrefab);
                    tr.SetParent(PassAward);
                    tr.transform.localPosition = Vector3.zero;
                    tr.transform.localScale = Vector3.one;
                    // The added TouchShowItem gets the treasure's name and description text ids,
                    // and the row then draws the treasure with both extra arguments at 0.
                    tr.gameObject.AddComponent<TouchShowItem>().IdText = new[]
                        {Game.C_CfgData.DataCfg_Treasure[id].Name, Game.C_CfgData.DataCfg_Treasure[id].Des};
                    tr.GetComponent<TreaShowItem>().C_ShowTreaItem(id, 0, 0);
                }
                else
                {
                    PassName.gameObject.SetActive(false);
                }
            }
        }

        private void ShowStar()
        {
            StarPanle.gameObject.SetActive(true);
            UpLevelText.gameObject.SetActive(true);
            // The text id is 220 plus the level, so level 3 shows text 223.
            Game.C_Localization.BulitText(UpLevelText, 220 + GameHeroLevel);
            // With GameHeroLevel 2 and five stars, indices 0 and 1 turn gold and 2 to 4 show the
            // background; a level above the star count makes every star gold.
            for (var i = 0; i < StarTra.Length; i++)
            {
                // The first GameHeroLevel stars are gold and the rest show the empty background.
                if (i < GameHeroLevel)
                {
                    StarTra[i].GetComponent<Image>().sprite = StarGold;
                }
                else
                {
                    StarTra[i].GetComponent<Image>().sprite = StarBg;
                }
            }
        }
    } //lei_end
}
