/*
 * A deck picker that lists one hero's starting decks as toggles in a single ToggleGroup. It builds
 * nothing by itself: a "SetDeck" message on the UI channel supplies the hero id, and ShowDeck
 * rebuilds DeckPanel and reports the first deck on the HeroStart channel. The buttons send
 * "ShowDeck" or "StartGame" on HeroStart with value 0. A "SetDeckTextShow" message pops up a text
 * that removes itself after two seconds.
 */
using WELRINOR;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    public class UISeletDeck : BaseUIForm
    {
        public Transform DeckPrefab;
        public Transform DeckPanel;
        public Transform TextPrefab;

        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Fixed; //UI窗体的类型
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal; //UI窗体的显示类型
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy; //半透明

            Game.C_Localization.AllBulitText(gameObject, null);
            RigisterButtonObjectEvent("Btn_Rerturn", p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UISeletDeck");
            });
            RigisterButtonObjectEvent("Btn_ShowDeck", p =>
            {
                Game.C_Audio.PlaySound("Btn_Click");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("ShowDeck", 0));
            });
            RigisterButtonObjectEvent("Btn_Start", p =>
            {
                Game.C_Audio.PlaySound("Btn_Start");
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("StartGame", 0));
            });
            // One listener per form instance hears every UI message and reacts only to the two
            // keys below; other keys are ignored.
            Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, p =>
            {
                if (p.Key == "SetDeck")
                {
                    ShowDeck((int) p.Values);
                }

                if (p.Key == "SetDeckTextShow")
                {
                    ShowText(1112);
                }
            });
        }

        private void ShowText(int id)
        {
            // Each call adds a separate text under this form, so calls within two seconds of each
            // other show several texts at once.
            var tr = Instantiate(TextPrefab);
            tr.SetParent(transform);
            tr.transform.localScale = Vector3.one;
            Game.C_Localization.BulitText(tr.GetComponent<Text>(), id);
            Destroy(tr.gameObject, 2f);
        }

        /// <summary>
        /// The hero id indexes DataCfg_Hero, and IniCard gives that hero's deck ids in display
        /// order.
        /// </summary>
        private void ShowDeck(int HeroId)
        {
            for (var i = 0; i < DeckPanel.transform.childCount; i++)
            {
                Destroy(DeckPanel.transform.GetChild(i).gameObject);
            }

            var dIds = Game.C_CfgData.DataCfg_Hero[HeroId].IniCard;
            // Sends the first deck id as the default choice before any row exists; an empty
            // IniCard throws here, before any row is built.
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("SeletDeck", dIds[0]));
            for (var i = 0; i < dIds.Length; i++)
            {
                var lt = Instantiate(DeckPrefab);
                lt.SetParent(DeckPanel);
                lt.transform.localScale = Vector3.one;
                bool isLock = true;
                // A deck is playable if the save lists it in UnLockDeck or its config IniLock is
                // 0; any other IniLock without a save entry stays locked.
                if (Game.C_PlayerData.Play.playSaveData.UnLockDeck.Contains(dIds[i]) ||
                    Game.C_CfgData.DataCfg_Decks[dIds[i]].IniLock == 0)
                {
                    isLock = false;
                }

                lt.GetComponent<TouchDeckSelet>().ShowDeck(dIds[i], isLock);
                // Only the first toggle starts on, matching the deck id already sent above, so the
                // visible choice and the reported choice agree.
                if (i == 0)
                {
                    lt.GetComponent<Toggle>().isOn = true;
                }
                else
                {
                    lt.GetComponent<Toggle>().isOn = false;
                }

                // Putting every row in DeckPanel's ToggleGroup makes turning one deck on turn the
                // others off.
                lt.GetComponent<Toggle>().group = DeckPanel.GetComponent<ToggleGroup>();
            }
        }
    } //lei_end
}
