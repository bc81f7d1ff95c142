/*
 * Shows a maze work event as up to six choice buttons and plays the chosen one. An IniWork message
 * on the MazeEven channel hands over the list of choice ids. UpdataMazeEven looks each id up in
 * DataCfg_EvenSelet, labels and colours its button, and greys it out when ConEven finds its
 * conditions unmet. Pressing a choice shakes the UI camera, PlayEven sends the choice's outcomes
 * as MazeEvenCall messages, and the form closes with a ShopExit UI message, as Btn_Ok does without
 * any outcome.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI; //在3.5版本以上 引用UGUI 的命名空间 版本过低 修改为using UnityEngine.UI;
using DG.Tweening;


namespace WELRINOR //命名空间类似于java的文件夹系统，可以供类文件引用。
{
    /// <summary>
    /// UI界面脚本    UIMaze_Work 名继承： BaseUIForms
    /// </summary>
    public class UIMaze_Work : BaseUIForm
    {

        /// <summary>
        /// Button backgrounds, indexed by a choice's Color config value.
        /// </summary>
        public Sprite[] cardBg;
        public Button[] Btn_WorkCard;
        /// <summary>
        /// Choice ids from the last IniWork message, assigned only there. Btn_1 plays entry 0,
        /// Btn_2 entry 1 and so on, so the handlers read this list.
        /// </summary>
        List<int> WorkEvenId;
        private void Awake()
        {
            this.CurrentUIType.UIForms_Type = UIFormType.Normal;
            this.CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
            this.CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

            //界面多语言分配
            Game.C_Localization.AllBulitText(this.gameObject);


            RigisterButtonObjectEvent("Btn_Ok", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_UI.CloseUIForms("UIMaze_Work");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShopExit", 0));
            });

            RigisterButtonObjectEvent("Btn_1", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                // Every choice button runs the same order: click sound, camera shake of 0.5,
                // outcome, close, then ShopExit.
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
                PlayEven(WorkEvenId[0]);
                Game.C_UI.CloseUIForms("UIMaze_Work");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShopExit", 0));
            });
            RigisterButtonObjectEvent("Btn_2", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
                PlayEven(WorkEvenId[1]);
                Game.C_UI.CloseUIForms("UIMaze_Work");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShopExit", 0));
            });
            RigisterButtonObjectEvent("Btn_3", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
                PlayEven(WorkEvenId[2]);
                Game.C_UI.CloseUIForms("UIMaze_Work");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShopExit", 0));
            });

            RigisterButtonObjectEvent("Btn_4", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
                PlayEven(WorkEvenId[3]);
                Game.C_UI.CloseUIForms("UIMaze_Work");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShopExit", 0));
            });

            RigisterButtonObjectEvent("Btn_5", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
                PlayEven(WorkEvenId[4]);
                Game.C_UI.CloseUIForms("UIMaze_Work");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShopExit", 0));
            });
            RigisterButtonObjectEvent("Btn_6", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
                PlayEven(WorkEvenId[5]);
                Game.C_UI.CloseUIForms("UIMaze_Work");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("ShopExit", 0));
            });

            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.MazeEven, p =>
            {
                if (p.Key == "IniWork")
                {
                    WorkEvenId = (List<int>)p.Values;
                    UpdataMazeEven();
                }
            });
        }
        void UpdataMazeEven()
        {

            // Buttons beyond the number of events are hidden.
            for (int i=0;i < WorkEvenId.Count;i++)
            {
                // Button i shows choice i, so the list must not be longer than Btn_WorkCard.
                Cfg_EvenSelet cfg = Game.C_CfgData.DataCfg_EvenSelet[WorkEvenId[i]];

                ShowEvenText(Btn_WorkCard[i], cfg.Cont, cfg.SeletDes,cfg.Color);
            }
            for (int i = WorkEvenId.Count; i < Btn_WorkCard.Length; i++)
            {
                Btn_WorkCard[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reads Con as (type, value) pairs. Types 1 to 4 need a matching desk card, 5 needs at
        /// least value gold, and 6 needs health strictly above value; a leading 0 means no
        /// condition at all.
        /// </summary>
        bool ConEven(int[] Con)
        {
            bool f = true;

            if (Con[0] ==0)
            {
                return true;
            }
            for (int i=0; i < Con.Length; i += 2)
            {
                if (Con[i] <= 4)
                {
                    // Every card-type pair must be met; an unmet one returns false at once, as gold and
                    // health do.
                    f = false;
                    // f turns true if any desk card has the wanted type and either the pair's
                    // value is 0 or that card's UpCard is 0.
                    foreach (var cardData in Game.C_PlayerData.Desk.Dic_CardsDeskData)
                    {
                        var card = Game.C_CfgData.DataCfg_Card[cardData.Value.CardCfgId];

                        if (card.Type == Con[i])
                        {
                            if (Con[i+1] == 0 || card.UpCard == 0)
                                f = true;
                        }
                    }
                    if (!f)
                    {
                        return false;
                    }
                }
                if (Con[i] == 5)
                {
                    // For example, pair (5, 30) fails with 20 gold and passes with 30.
                    if (Game.C_PlayerData.Hero.heroSaveData.m_HeroGold<Con[i +1])
                    {
                        return false;
                    }
                }
                if (Con[i] == 6)
                {
                    // Health equal to the value already fails; pair (6, 10) needs at least 11 HP.
                    if (Game.C_PlayerData.Hero.heroSaveData.m_HeroHp <= Con[i + 1])
                    {
                        return false;
                    }
                }
            }

            // f is always true here, since a card-type check that leaves it false has already
            // returned.
            return f;
        }
        /// <summary>
        /// Activates and skins the button, fills its label from a condition text plus the choice
        /// text _Textid, and enables the button only when ConEven passes.
        /// </summary>
        void ShowEvenText(Button _Btn,int[] _Cont,int _Textid,int color)
        {
            _Btn.gameObject.SetActive(true);
            _Btn.GetComponent<Image>().sprite = cardBg[color];
            Text tex = _Btn.transform.Find("Text").GetComponent<Text>();

            // id stays 0 when there is no condition. Otherwise the last pair of type 5, 6 or 100
            // and up picks it: (5, 30) gives 190000 with value "30", and (120, 3) gives 190120.
            // Pairs of type 1 to 4 set no id.
            int id = 0;
            string[] TextValue = new string[2];
            TextValue[0] = "#";

            //0=没限制 1武勇2智谋3防御4捷巧5金币6体力',
            if (_Cont[0] != 0)
            {
                for(int i=0; i < _Cont.Length; i += 2)
                {
                    if (_Cont[i] == 5)
                    {
                        id = 190000;
                        TextValue[1] = "" + _Cont[i + 1];
                    }
                    if (_Cont[i] == 6)
                    {
                        id = 190001;
                        TextValue[1] = "" + _Cont[i + 1];
                    }
                    if (_Cont[i]>=100)
                    {
                        id = 190000 + _Cont[i];
                        TextValue[1] = "" + _Cont[i + 1];
                    }
                }
            }
            Game.C_Localization.BulitText(tex, id, TextValue, "", _Textid);

            // A failing choice is disabled and greyed, and its Image also stops taking raycasts.
            if (ConEven(_Cont))
            {
                _Btn.interactable = true;
                tex.color = Color.white;
                _Btn.GetComponent<Image>().raycastTarget = true;
            }
            else
            {
                _Btn.interactable = false;
                tex.color = Color.gray;
                _Btn.GetComponent<Image>().raycastTarget = false;
            }
        }


        /// <summary>
        /// ran starts at 1, so a choice with Rand 0 always takes the fixed outcomes (0 &gt;= 1 is
        /// false). Otherwise a seeded roll at or below Rand picks the random set.
        /// </summary>
        void PlayEven(int evenSeletId)
        {
            Cfg_EvenSelet cfg = Game.C_CfgData.DataCfg_EvenSelet[evenSeletId];

            float ran = 1f;

            if (cfg.Rand != 0)
            {
                ran = Game.C_RandSeed.RandUesSeed();
            }

            if (cfg.Rand >=ran)
            {
                for (int i = 0; i < cfg.SeletRandType.Length; i++)
                {
                    // SeletRandType and SeletRandVal are parallel arrays; each type goes out as
                    // the message key string, with its value.
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("" + cfg.SeletRandType[i], cfg.SeletRandVal[i]));
                }
            }
            else
            {
                // The fixed outcomes use the parallel SeletType and SeletVal arrays in the same
                // way.
                for (int i = 0; i < cfg.SeletType.Length; i++)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("" + cfg.SeletType[i], cfg.SeletVal[i]));
                }
            }
        }
    }
}
