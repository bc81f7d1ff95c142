/*
 * Draws the maze map screen from the MazeMapData carried by each "MazeIni" UI message. The
 * listener first sets the scroll state from the current layer, and then CreateAllMazeArea rebuilds
 * the layer strips and one button per area through CreateMazeAreaItem. On layer 0 an intro plays,
 * with the bar animator and the background scroll running and the level name shown, and
 * OnTweenComplete hands control back to the ScrollRect six seconds later. On later layers the bar
 * jumps straight to the layer's position instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using WELRINOR;

namespace WELRINOR
{
public class UIMaze_Map : BaseUIForm
{
    [SerializeField]
    private Transform m_MazeAreaInstanceCanvas;

    [SerializeField]
    private Transform m_MazeBgCanvas;

    [SerializeField]
    private Transform m_MazeLayerCanvas;

    /// <summary>
    /// Background images tinted by map id in CreateAllMazeArea; index 0 is left out of the
    /// per-layer scroll in the MazeIni handler.
    /// </summary>
    [SerializeField]
    private Image[] m_Bg;

    [SerializeField]
    private Text m_MazeNane;

    [SerializeField]
    private Scrollbar m_MazeMapBar;


    [SerializeField]
    private Transform m_MazeArea;

    [SerializeField]
    private Transform m_MazeLayer;

   

    /// <summary>
    /// Background sprite per area type, indexed by the integer value of MazeAreaType; slot 0 also
    /// serves as the plain background for any non-boss area that is not active.
    /// </summary>
    [SerializeField]
    private Sprite[] m_MazeAreaImage;

    /// <summary>
    /// Item icon per area type for areas that are not active, indexed like m_MazeAreaImage.
    /// </summary>
    [SerializeField]
    private Sprite[] m_MazeAreaItem;

    /// <summary>
    /// Item icon per area type for active areas, indexed like m_MazeAreaImage.
    /// </summary>
    [SerializeField]
    private Sprite[] m_MazeAreaItemAt;


    void Start()
    {
        Game.C_Audio.PlayMazeMusic();
    }
    void Awake()
    {
       
        CurrentUIType.UIForms_Type = UIFormType.Normal;
        CurrentUIType.UIForms_ShowMode = UIFormShowMode.HideOther;
        CurrentUIType.UIForm_LucencyType = UIFormLucenyType.Lucecy;

        Game.C_Localization.AllBulitText(this.gameObject);


        // Leaving the map loads the city.
        RigisterButtonObjectEvent("btn_Enter", (p) =>
        {
            Game.C_Audio.PlaySound("Btn_Click");
            Game.C_Scene.LoadScene((int)Enum_SceneBuildIndex.City);
        });

        // The listener is added in Awake and removed when the form is destroyed (BaseUIForm); each
        // "MazeIni" replaces the layers and rooms of the one before.
        Game.C_MsgEvent.AddMsgListener(Enum_EvenKey.UI, (p) =>
        {

            if (p.Key == "MazeIni")
            {
                MazeMapData mazeMapData = (MazeMapData)p.Values;
                // Scroll target passed to each background layer; it stays 1 on layer 0.
                float moveValue = 1;

                // Layer 0 starts the intro: the bar animator and the background ScrollMove drive
                // the view while the ScrollRect is switched off, so manual scrolling does not
                // fight them.
                if (mazeMapData.NowLayer == 0)
                {
                    m_MazeMapBar.transform.GetComponent<Animator>().enabled = true;
                    m_MazeBgCanvas.transform.GetComponent<ScrollMove>().enabled = true;
                    this.GetComponent<ScrollRect>().enabled = false;
                    Game.C_Localization.BulitText(m_MazeNane, Game.C_CfgData.DataCfg_Level[mazeMapData.MapId].Name);
                    m_MazeNane.gameObject.SetActive(true);
                    // Six seconds of intro before OnTweenComplete restores manual scrolling.
                    StartCoroutine(OnTweenComplete(6));
                }
                else
                {
                    // Bar position grows by one twentieth per layer: NowLayer 5 gives 0.25,
                    // NowLayer 20 gives 1.
                    moveValue = mazeMapData.NowLayer / 20f;
                    m_MazeMapBar.transform.GetComponent<Animator>().enabled = false;
                    m_MazeBgCanvas.transform.GetComponent<ScrollMove>().enabled = false;
                    m_MazeMapBar.GetComponent<Scrollbar>().value = moveValue;
                }
                // Starts at 1, so m_Bg[0] keeps its position while the other backgrounds move to
                // moveValue.
                for (int i = 1; i < m_Bg.Length; i++)
                {
                  
                    m_Bg[i].GetComponent<ScrollMove>().enabled = true;
                    m_Bg[i].GetComponent<ScrollMove>().Move(moveValue);
                }
                CreateAllMazeArea(mazeMapData);
            }

        });
    }
    /// <summary>
    /// Ends the layer-0 intro after time seconds by reversing each switch made in the MazeIni
    /// handler and hiding the level name.
    /// </summary>
    IEnumerator OnTweenComplete(float time)
    {
        yield return new WaitForSeconds(time);
        m_MazeMapBar.transform.GetComponent<Animator>().enabled = false;
        m_MazeBgCanvas.transform.GetComponent<ScrollMove>().enabled = false;
        this.GetComponent<ScrollRect>().enabled = true;
        m_MazeNane.gameObject.SetActive(false);
        yield return null;
    }

    void CreateAllMazeArea(MazeMapData mazeMapData)
    {
        // Destroy is deferred to the end of the frame, so the child count and indices stay fixed
        // while this loop walks them.
        for (int i = 0; i < m_MazeLayerCanvas.childCount; i++)
        {
            Destroy(m_MazeLayerCanvas.GetChild(i).gameObject);
        }
        for (int i = 0; i < m_MazeAreaInstanceCanvas.childCount; i++)
        {
            Destroy(m_MazeAreaInstanceCanvas.GetChild(i).gameObject);
        }
        // Two more layer strips than MapMaxLayer: a MapMaxLayer of 10 yields 12.
        for (int i = 0; i < mazeMapData.MapMaxLayer+2; i++)
        {
            Transform tempMazeLayer = GameObject.Instantiate(m_MazeLayer);
            tempMazeLayer.SetParent(m_MazeLayerCanvas);
            tempMazeLayer.localScale = Vector3.one;
        }
        // Map ids 2, 3 and 4 tint every background; any other id leaves the tint the images
        // already have.
        switch (mazeMapData.MapId)
        {
            case 2:
                for (int i = 0; i < m_Bg.Length; i++)
                {
                    m_Bg[i].GetComponent<Image>().color = Color.green;
                    
                }
                break;
            case 3:
                for (int i = 0; i < m_Bg.Length; i++)
                {
                    m_Bg[i].GetComponent<Image>().color = Color.red;
                    
                }
                break;
            case 4:
                for (int i = 0; i < m_Bg.Length; i++)
                {
                    m_Bg[i].GetComponent<Image>().color = Color.yellow;
                    
                }
                break;
            default:

                break;
        }
        

        // Walks every slot of the jagged area array; null slots hold no area and get no button.
        for (int i = 0; i < mazeMapData.Array_MazeArea.Length; i++)
        {
            for (int j = 0; j < mazeMapData.Array_MazeArea[i].Length; j++)
            {
                if (mazeMapData.Array_MazeArea[i][j] != null)
                {
                    bool big = false;
                    // The wide flag looks only at index 1 of the outer array at the same j,
                    // whatever i is; when that slot is null the area is drawn with the 700 by 130
                    // background.
                    if (mazeMapData.Array_MazeArea[1][j] == null)
                    {
                        big = true;
                    }
                    CreateMazeAreaItem(mazeMapData.Array_MazeArea[i][j], big);
                }
            }
        }


    }
    /// <summary>
    /// Builds one area button: it places the button on the map grid, enables it by state, and sets
    /// the label, completion mark and sprites from the area's type and state.
    /// </summary>
    void CreateMazeAreaItem(MazeArea mazeArea,bool big)
    {
        Transform tempMazeArea = GameObject.Instantiate(m_MazeArea);
        tempMazeArea.SetParent(m_MazeAreaInstanceCanvas);
        RectTransform rect =tempMazeArea.GetComponent<RectTransform>();
        int posX;

        // Even X columns go right of 800 and odd ones left, 240 apart: X 0 is 800, X 2 is 1040, X
        // 1 is 560, X 3 is 320.
        if(mazeArea.Tile.X%2==0)
        {
            posX = 800+ mazeArea.Tile.X / 2 * 240;
        }
        else
        {
            posX = 800 - (mazeArea.Tile.X+1) / 2 * 240;
        }
        // Rows are 200 apart starting at 200: Y 3 gives 800, and a boss there sits one row higher
        // at 1000.
        int posY = mazeArea.Tile.Y * 200+200;

        if(mazeArea.AreaType==MazeAreaType.Boss)
        {
            posY += 200;
        }

        rect.localPosition = new Vector3(posX, posY, 0);
        rect.localScale = Vector3.one;

        Image bg = tempMazeArea.GetComponent<UIMazeAreaItem>().BG;
        Image item = tempMazeArea.GetComponent<UIMazeAreaItem>().Item;
        Text itemName = tempMazeArea.GetComponent<UIMazeAreaItem>().Name;
        tempMazeArea.GetComponent<UIMazeAreaItem>().areaItemMzaeTile = new MazeTile(mazeArea.Tile.X, mazeArea.Tile.Y);
        Button btn = tempMazeArea.GetComponent<Button>();
        // Areas with no state or already finished cannot be clicked; every other state can.
        if (mazeArea.AreaState == MazeAreaState.None || mazeArea.AreaState == MazeAreaState.Finish)
        {
            btn.interactable = false;
        }
        else
        {
            btn.interactable = true;
        }
        TweenScale ts = item.GetComponent<TweenScale>();
        // Active areas pulse through TweenScale, except the boss, and show a name label.
        if (mazeArea.AreaState == MazeAreaState.Activate)
        {
         

            if (mazeArea.AreaType != MazeAreaType.Boss)
            {
                ts.enabled = true;
            }
            itemName.gameObject.SetActive(true);
            // Fighting areas use localization ids 190, 191 or 196, filled with the team name;
            // other types use the name from the area config.
            if (mazeArea.AreaType == MazeAreaType.Monster)
            {
                Game.C_Localization.BulitTexts(itemName, 190, Game.C_CfgData.DataCfg_Teams[mazeArea.Team].Name);
            }
            else if (mazeArea.AreaType == MazeAreaType.Elite)
            {

                Game.C_Localization.BulitTexts(itemName, 191, Game.C_CfgData.DataCfg_Teams[mazeArea.Team].Name);

            }else if (mazeArea.AreaType == MazeAreaType.Boss)
            {

                Game.C_Localization.BulitTexts(itemName, 196, Game.C_CfgData.DataCfg_Teams[mazeArea.Team].Name);

            }
            else
            {
                Game.C_Localization.BulitText(itemName, Game.C_CfgData.DataCfg_MazeArea[mazeArea.AreaId].Name);
            }


            bg.raycastTarget = true;
        }
        else
        {
            // Among inactive areas only the boss shows its name; all inactive areas stop pulsing
            // and their background stops taking raycasts.
            if (mazeArea.AreaType == MazeAreaType.Boss)
            {
                itemName.gameObject.SetActive(true);
                Game.C_Localization.BulitTexts(itemName, 196, Game.C_CfgData.DataCfg_Teams[mazeArea.Team].Name);
            }
            ts.enabled = false;
            bg.raycastTarget = false;
        }
        GameObject finish = tempMazeArea.GetComponent<UIMazeAreaItem>().finish.gameObject;
        if (mazeArea.AreaState == MazeAreaState.Finish)
        {
           

            finish.gameObject.SetActive(true);
            // Each rebuild tilts the completion mark to a new random angle between 0 and 180
            // degrees.
            finish.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, Random.Range(0f, 180f));
        }
        else
        {
            finish.gameObject.SetActive(false);
        }

        // Active areas use the active item art. Inactive non-boss areas share background 0, while
        // the boss keeps its own background in every state.
        if (mazeArea.AreaState == MazeAreaState.Activate)
        {
           
            bg.sprite = m_MazeAreaImage[(int)mazeArea.AreaType];
            item.sprite = m_MazeAreaItemAt[(int)mazeArea.AreaType];
        }
        else
        {
            if(mazeArea.AreaType==MazeAreaType.Boss)
            {
                bg.sprite = m_MazeAreaImage[(int)mazeArea.AreaType];
            }
            else
            {
                bg.sprite = m_MazeAreaImage[0];
            }
            
            item.sprite = m_MazeAreaItem[(int)mazeArea.AreaType];
        }
        item.SetNativeSize();
        // Wide areas that are not bosses get a fixed 700 by 130 background; all others use the
        // sprite's own size.
        if (big&& mazeArea.AreaType != MazeAreaType.Boss)
        {
            bg.GetComponent<RectTransform>().sizeDelta = new Vector2(700,130);
        }
        else
        {
            bg.SetNativeSize();
        }
       
    }
    
}
}
