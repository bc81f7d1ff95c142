/*
 * Shows an NPC stop in the maze whose mod selects between two kinds: mod 0 opens the maze shop,
 * and any other mod opens the work form. The "NpcMod" UI message sets mod and the matching
 * background. Btn_Into opens the form and sends the matching MazeEvenCall, Btn_GoOn sends key "0",
 * and "ShopExit" hides the Into control.
 */
using UnityEngine;
using UnityEngine.UI;
using WELRINOR;

namespace WELRINOR
{
public class UIMaze_NPC : BaseUIForm
{
    public Transform Into;
    public Image HeroBG;
    public Image BG;
    public Sprite[] BGImage;


    /// <summary>
    /// This is set by the "NpcMod" message, which also sets the background; Start sets it for a mod
    /// that arrived before it.
    /// </summary>
    private int mod;

    void Start()
    {
        // The hero background comes from a Resources prefab named by the hero id.
        HeroBG.sprite = Resources.Load<GameObject>("IconSprite/HeroBG_" + Game.C_PlayerData.Hero.heroSaveData.m_HeroId).GetComponent<SpriteRenderer>().sprite;

        if (mod == 0)
        {
        
            BG.sprite = BGImage[0];
        }
        else
        {
            BG.sprite = BGImage[1];
        }


    }

    void Awake()
    {
       
        CurrentUIType.UIForms_Type = UIFormType.Normal;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

        Game.C_Localization.AllBulitText(this.gameObject);

        RigisterButtonObjectEvent("Btn_Into", (p) =>
        {
            Game.C_Audio.PlaySound("Btn_Click");
            if (mod== 0)
            {

                Game.C_UI.ShowUIForms("UIMaze_Shop");
                // Key 98 carries the id of the area currently entered; the work branch sends key
                // 96 with 0.
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("98", Game.C_PlayerData.Maze.mazeMapData.NowIntoArea.AreaId));
            }
            else
            {


                Game.C_UI.ShowUIForms("UIMaze_Work");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("96", 0));

            }
        });

        RigisterButtonObjectEvent("Btn_GoOn", (p) =>
        {
            Game.C_Audio.PlaySound("Btn_Click");
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEvenCall, new KeyValuesUpdate("0", 0));

        });

        Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, (p) =>
        {
            if (p.Key == "ShopExit")
            {
                Into.gameObject.SetActive(false);
            }
            if(p.Key=="NpcMod")
            {
                this.mod = (int)p.Values;
                // Mod 0 takes the first background, and any other value takes the second.
                BG.sprite = BGImage[mod == 0 ? 0 : 1];
            }

        });




    }

  
}
}
