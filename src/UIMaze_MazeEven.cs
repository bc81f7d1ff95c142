/*
 * Shows one maze event dialog with up to four choices. A MazeEven "UpData" message gives a
 * dialogue id, and UpdataMazeEven loads its config and sets the art and text. For each choice slot
 * it draws one option from the slot's list with the seeded random, storing it in BtnN_evenSelet.
 * ShowEvenText labels each button with its cost and greys it out when ConEven finds the player
 * cannot meet the cost. Clicking a button shakes the UI camera, and PlayEven sends the option's
 * outcomes as MazeEvenCall messages.
 */
using UnityEngine;
using UnityEngine.UI;
using WELRINOR;

namespace WELRINOR
{
public class UIMaze_MazeEven : BaseUIForm
{
    public Image Bg;
    public Text MazeEvenName;
    public Text MazeEvenDes;
    public Button Btn_Selet_1;
    public Button Btn_Selet_2;
    public Button Btn_Selet_3;
    public Button Btn_Selet_4;
    /// <summary>
    /// Option ids picked for the four buttons by UpdataMazeEven; the click handlers and the gold
    /// refresh read them.
    /// </summary>
    public int Btn1_evenSelet;
    public int Btn2_evenSelet;
    public int Btn3_evenSelet;
    public int Btn4_evenSelet;

    public Transform PlaneBG;
    public Image HeroBg;

    void Start()
    {
        // The hero background is loaded from a Resources prefab named by the hero id and takes
        // that prefab's SpriteRenderer sprite.
        HeroBg.sprite = Resources.Load<GameObject>("IconSprite/HeroBG_" + Game.C_PlayerData.Hero.heroSaveData.m_HeroId).GetComponent<SpriteRenderer>().sprite;
    }

    void Awake()
    {
        CurrentUIType.UIForms_Type = UIFormType.Normal;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

        RigisterButtonObjectEvent("Bnt_1", (p) =>
        {
            Game.C_Audio.PlaySound("Btn_Click");
            // Every choice sends a camera shake with value 0.5 before its outcome is played.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
               PlayEven(Btn1_evenSelet);
        });
        RigisterButtonObjectEvent("Bnt_2", (p) =>
        {
            Game.C_Audio.PlaySound("Btn_Click");
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
            PlayEven(Btn2_evenSelet);
        });
        RigisterButtonObjectEvent("Bnt_3", (p) =>
        {
            Game.C_Audio.PlaySound("Btn_Click");
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
            PlayEven(Btn3_evenSelet);
        });
        RigisterButtonObjectEvent("Bnt_4", (p) =>
        {
            Game.C_Audio.PlaySound("Btn_Click");
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Camera, new KeyValuesUpdate("ShakeUICamera", 0.5f));
            PlayEven(Btn4_evenSelet);
        });

        Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.MazeEven, (p) =>
        {
            if (p.Key == "UpData")
            {
                // Values holds the dialogue id as a boxed int.
                UpdataMazeEven((int)p.Values);
            }
        });

        // Gold changes check the conditions of the shown choices again, keeping their picks.
        Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, (p) =>
        {
            if(p.Key == "GoldUpData")
            {
                Button[] btns = { Btn_Selet_1, Btn_Selet_2, Btn_Selet_3, Btn_Selet_4 };
                int[] selets = { Btn1_evenSelet, Btn2_evenSelet, Btn3_evenSelet, Btn4_evenSelet };
                for (int i = 0; i < btns.Length; i++)
                {
                    // Hidden buttons are unused slots and are skipped.
                    if (btns[i].gameObject.activeSelf)
                    {
                        Cfg_EvenSelet cfg_Selet = Game.C_CfgData.DataCfg_EvenSelet[selets[i]];
                        ShowEvenText(btns[i], cfg_Selet.Cont, cfg_Selet.SeletDes);
                    }
                }
            }
        });

    }

    public void AnimEnd()
    {
        PlaneBG.gameObject.SetActive(false);
    }

    private void UpdataMazeEven(int DialogueId)
    {
        Cfg_MazeEven cfg_MazeEven = Game.C_CfgData.DataCfg_MazeEven[DialogueId];
        // Negative icons name event art and positive ones card art: Icon -3 loads
        // IconSprite/MazeEven_3, and Icon 7 loads IconSprite/Card_7.
        if (cfg_MazeEven.Icon < 0)
        {
            Bg.sprite = Resources.Load<GameObject>("IconSprite/MazeEven_" + (-cfg_MazeEven.Icon)).GetComponent<SpriteRenderer>().sprite;
        }
        else
        {
            Bg.sprite = Resources.Load<GameObject>("IconSprite/Card_" + cfg_MazeEven.Icon).GetComponent<SpriteRenderer>().sprite;
        }


        Game.C_Localization.BulitText(MazeEvenName, cfg_MazeEven.Name);
        Game.C_Localization.BulitText(MazeEvenDes, cfg_MazeEven.Des);

        // A leading 0 marks an unused slot, whose button is hidden; otherwise one option id is
        // drawn from the list with the seeded random and shown. Slots 2 to 4 follow the same
        // pattern.
        if (cfg_MazeEven.EvenSelet_1[0] != 0)
        {
            Btn1_evenSelet = Game.C_RandSeed.RandUesSeedArray<int>(cfg_MazeEven.EvenSelet_1);
            Cfg_EvenSelet cfg_Selet = Game.C_CfgData.DataCfg_EvenSelet[Btn1_evenSelet];
            ShowEvenText(Btn_Selet_1, cfg_Selet.Cont, cfg_Selet.SeletDes);
        }
        else
        {
            Btn_Selet_1.gameObject.SetActive(false);
        }
        if (cfg_MazeEven.EvenSelet_2[0] != 0)
        {
            Btn2_evenSelet = Game.C_RandSeed.RandUesSeedArray<int>(cfg_MazeEven.EvenSelet_2);
            Cfg_EvenSelet cfg_Selet = Game.C_CfgData.DataCfg_EvenSelet[Btn2_evenSelet];
            ShowEvenText(Btn_Selet_2, cfg_Selet.Cont, cfg_Selet.SeletDes);
        }
        else
        {
            Btn_Selet_2.gameObject.SetActive(false);
        }
        if (cfg_MazeEven.EvenSelet_3[0] != 0)
        {
            Btn3_evenSelet = Game.C_RandSeed.RandUesSeedArray<int>(cfg_MazeEven.EvenSelet_3);
            Cfg_EvenSelet cfg_Selet = Game.C_CfgData.DataCfg_EvenSelet[Btn3_evenSelet];
            ShowEvenText(Btn_Selet_3, cfg_Selet.Cont, cfg_Selet.SeletDes);
        }
        else
        {
            Btn_Selet_3.gameObject.SetActive(false);
        }
        if (cfg_MazeEven.EvenSelet_4[0] != 0)
        {
            Btn4_evenSelet = Game.C_RandSeed.RandUesSeedArray<int>(cfg_MazeEven.EvenSelet_4);
            Cfg_EvenSelet cfg_Selet = Game.C_CfgData.DataCfg_EvenSelet[Btn4_evenSelet];
            ShowEvenText(Btn_Selet_4, cfg_Selet.Cont, cfg_Selet.SeletDes);
        }
        else
        {
            Btn_Selet_4.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Con holds (type, value) pairs. Types up to 4 need a deck card of that type whose value is 0
    /// or whose UpCard is 0, type 5 needs gold of at least the value, and type 6 needs HP above the
    /// value. For example, {5, 50, 6, 10} passes with 50 gold and 11 HP, but fails with 10 HP.
    /// </summary>
    private bool ConEven(int[] Con)
    {

        bool flag = true;
        // A leading 0 means the option has no conditions.
        if (Con[0] == 0)
        {
            return true;
        }
        for (int i = 0; i < Con.Length; i += 2)
        {
            // Every pair must be met: a card type with no matching deck card, like too little gold
            // or HP, returns false at once.
            if (Con[i] <= 4)
            {
                flag = false;
                foreach (var item in Game.C_PlayerData.Desk.Dic_CardsDeskData)
                {
                    if (Game.C_CfgData.DataCfg_Card[item.Value.CardCfgId].Type == Con[i])
                    {
                        if (Con[i + 1] == 0 || (Game.C_CfgData.DataCfg_Card[item.Value.CardCfgId].UpCard == 0))
                        {
                            flag = true;
                        }
                    }
                }
                if (!flag)
                {
                    return false;
                }
            }
            if (Con[i] == 5)
            {
                if (Game.C_PlayerData.Hero.heroSaveData.m_HeroGold < Con[i + 1])
                {
                    return false;
                }
            }
            if (Con[i] == 6)
            {
                if (Game.C_PlayerData.Hero.heroSaveData.m_HeroHp <= Con[i + 1])
                {
                    return false;
                }
            }
        }
        // Pairs of any other type set no condition, and a failed card check returns early, so flag
        // is true whenever the loop finishes.
        return flag;
    }

    /// <summary>
    /// Labels and enables one choice button. The cost pairs in _Cont choose the localization id and
    /// the value passed along with the description text _Textid, and then ConEven decides whether
    /// the button is live or grey.
    /// </summary>
    private void ShowEvenText(Button _Btn, int[] _Cont, int _Textid)
    {
        _Btn.gameObject.SetActive(true);
        Text text = _Btn.transform.Find("Text").GetComponent<Text>();
        int id = 0;
        string[] TextValue = new string[2];
        TextValue[0] = "#";
        // The last pair of a matching type wins: {5, 30} gives id 190000 with value 30, type 6
        // gives 190001, and a type of 120 gives 190120. With no costs, id stays 0 and the value
        // slot stays null.
        if (_Cont[0] != 0)
        {
            for (int i = 0; i < _Cont.Length; i += 2)
            {
                if (_Cont[i] == 5)
                {
                    id = 190000;
                    TextValue[1] = _Cont[i + 1].ToString();
                }
                if (_Cont[i] == 6)
                {
                    id = 190001;
                    TextValue[1] = _Cont[i + 1].ToString();
                }
                if (_Cont[i] >= 100)
                {
                    id = 190000 + _Cont[i];
                    TextValue[1] = _Cont[i + 1].ToString();
                }
            }
        }

        Game.C_Localization.BulitText(text, id, TextValue, "", _Textid);
        // Unmet conditions grey the text and stop both clicks and raycasts on the button.
        if (ConEven(_Cont))
        {
            _Btn.interactable = true;
            text.color = Color.white;
            _Btn.GetComponent<Image>().raycastTarget = true;
        }
        else
        {
            _Btn.interactable = false;
            text.color = Color.gray;
            _Btn.GetComponent<Image>().raycastTarget = false;
        }
    }


    private void PlayEven(int evenSeletId)
    {
        Cfg_EvenSelet cfg_EvenSelet = Game.C_CfgData.DataCfg_EvenSelet[evenSeletId];

        // A chance of 0 leaves Rand at 1 and skips the roll, so the plain outcomes always run.
        float Rand = 1;
        if(cfg_EvenSelet.Rand!=0)
        {
            Rand = Game.C_RandSeed.RandUesSeed();
        }
        // Otherwise the random outcomes run when the configured chance is at least the seeded
        // roll.
        if (cfg_EvenSelet.Rand >= Rand)
        {
            for (int i = 0; i < cfg_EvenSelet.SeletRandType.Length; i++)
            {
                // Each outcome is sent with its type number as the message key and the value at
                // the same index.
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate(cfg_EvenSelet.SeletRandType[i].ToString(), cfg_EvenSelet.SeletRandVal[i]));
            }
        }
        else
        {
            for (int i = 0; i < cfg_EvenSelet.SeletType.Length; i++)
            {
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate(cfg_EvenSelet.SeletType[i].ToString(), cfg_EvenSelet.SeletVal[i]));
            }
        }
    }


   
}
}
