/*
 * A fixed, semi-transparent record window with three tabs that share one scrolling list: play
 * logs, achievements and monster teams. Each tab method empties LogsPanel and sets ScrollPanel's
 * bottom offset from its row count. It then instantiates one prefab per entry and hands the entry
 * to that prefab's item component. Start fills the logs tab first, the tab buttons rebuild the
 * list on demand, and Btn_Ok closes the form by name.
 */
using WELRINOR;
using UnityEngine;
using UnityEngine.UI;


namespace WELRINOR
{
//牌桌记录
    public class UIRecordDesk : BaseUIForm
    {
        public Transform AchievePrefab;
        public Transform LogsPrefab;
        public Transform MonsterPrefab;
        /// <summary>
        /// Holds the rows of whichever tab is showing; every Show method destroys its children
        /// before adding new ones, so rows from different tabs never mix.
        /// </summary>
        public Transform LogsPanel;
        public Transform ScrollPanel;
        /// <summary>
        /// Placeholder text that only the logs tab turns on, when there are no log records; the
        /// other tabs always hide it.
        /// </summary>
        public Transform LogText;

        /// <summary>
        /// Wires the four buttons once per instance; each tab button plays the same sound and then
        /// rebuilds the whole list.
        /// </summary>
        private void Awake()
        {
            CurrentUIType.UIForms_Type = UIFormType.Fixed; //UI窗体的类型
            CurrentUIType.UIForms_ShowMode = UIFormShowMode.Normal; //UI窗体的显示类型
            CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy; //半透明

            Game.C_Localization.AllBulitText(gameObject, null);
            RigisterButtonObjectEvent("Btn_Ok", p =>
            {
                Game.C_Audio.PlaySound("Btn_Back");
                Game.C_UI.CloseUIForms("UIRecordDesk");
            });
            RigisterButtonObjectEvent("Btn_Logs", p =>
            {
                Game.C_Audio.PlaySound("Btn_Tile");
                ShowLogsData();
            });
            RigisterButtonObjectEvent("Btn_Achieve", p =>
            {
                Game.C_Audio.PlaySound("Btn_Tile");
                ShowAchieveData();
            });
            RigisterButtonObjectEvent("Btn_Monster", p =>
            {
                Game.C_Audio.PlaySound("Btn_Tile");
                ShowMonsterData();
            });
        }

        private void Start()
        {
            ShowLogsData();
        }

        private void ShowLogsData()
        {
            for (var i = 0; i < LogsPanel.transform.childCount; i++)
            {
                // Unity's Destroy takes effect after the current frame, so childCount stays fixed
                // during this loop and indexing by i reaches every old row.
                Destroy(LogsPanel.transform.GetChild(i).gameObject);
            }

            // Five rows fit without scrolling, and each row beyond that pushes the bottom edge
            // down 130 units: 8 logs give max(3, 0) * -130 = -390, while 5 or fewer give 0.
            var h = Mathf.Max(Game.C_PlayerData.Logs.List_LogRecordData.Count - 5, 0) * -130;
            // Only the y of offsetMin is replaced; x is read back so the horizontal anchoring
            // stays as it was.
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(
                ScrollPanel.GetComponent<RectTransform>().offsetMin.x, h);

            if (Game.C_PlayerData.Logs.List_LogRecordData.Count == 0)
            {
                LogText.gameObject.SetActive(true);
                Game.C_Localization.BulitText(LogText.GetComponent<Text>(), 147);
            }
            else
            {
                LogText.gameObject.SetActive(false);
            }

            // Walks the list from its last entry to its first, so the entry at the highest index
            // becomes the top row.
            for (var i = Game.C_PlayerData.Logs.List_LogRecordData.Count - 1; i >= 0; i--)
            {
                var lt = Instantiate(LogsPrefab);
                lt.SetParent(LogsPanel);
                lt.transform.localScale = Vector3.one;
                var data = Game.C_PlayerData.Logs.List_LogRecordData[i];
                // Stores the entry's list index in idTemp before the row shows it, giving the row
                // item its position in List_LogRecordData.
                data.idTemp = i;
                lt.GetComponent<LogsRecordItem>().C_ShowLogsItem(data, true);
            }
        }

        private void ShowAchieveData()
        {
            for (var i = 0; i < LogsPanel.transform.childCount; i++)
            {
                Destroy(LogsPanel.transform.GetChild(i).gameObject);
            }

            // The height counts every configured achievement, locked or not, because each one gets
            // a row.
            var h = Mathf.Max(Game.C_CfgData.DataCfg_Achieve.Count - 5, 0) * -130;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(
                ScrollPanel.GetComponent<RectTransform>().offsetMin.x, h);

            LogText.gameObject.SetActive(false);
            foreach (var p in Game.C_CfgData.DataCfg_Achieve)
            {
                var lt = Instantiate(AchievePrefab);
                lt.SetParent(LogsPanel);
                lt.transform.localScale = Vector3.one;
                bool isShow = false;
                if (Game.C_PlayerData.Play.playSaveData.UnLockAchieve.Contains(p.Key))
                {
                    isShow = true;
                    // Each unlocked row is moved to the front as it is met, so unlocked rows sit
                    // above all locked ones, in reverse of their config order.
                    lt.SetAsFirstSibling();
                }

                lt.GetComponent<AchieveRecordItem>().C_ShowAchieveItem(p.Key, isShow);
            }
        }


        private void ShowMonsterData()
        {
            for (var i = 0; i < LogsPanel.transform.childCount; i++)
            {
                Destroy(LogsPanel.transform.GetChild(i).gameObject);
            }

            // The height counts every entry in DataCfg_Teams.
            var h = Mathf.Max(Game.C_CfgData.DataCfg_Teams.Count - 5, 0) * -130;
            ScrollPanel.GetComponent<RectTransform>().offsetMin = new Vector2(
                ScrollPanel.GetComponent<RectTransform>().offsetMin.x, h);

            LogText.gameObject.SetActive(false);
            foreach (var p in Game.C_CfgData.DataCfg_Teams)
            {
                // The team with key 999 never gets a row.
                if(p.Key==999)continue;
                var lt = Instantiate(MonsterPrefab);
                lt.SetParent(LogsPanel);
                lt.transform.localScale = Vector3.one;
                bool isShow = false;
                if (Game.C_PlayerData.Play.playSaveData.UnLockTeam.Contains(p.Key))
                {
                    isShow = true;
                    lt.SetAsFirstSibling();
                }

                lt.GetComponent<MonsterRecordItem>().C_ShowMonsterItem(p.Key, isShow);
            }
        }
    } //lei_end
}
