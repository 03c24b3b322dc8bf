/*
 * Tower entry screen where the player picks a floor, a difficulty and a weapon before spending
 * tickets. On first setup it builds the floor buttons, sets spine depths and hooks up the
 * difficulty cells; each time it is shown it preselects the floor from the equipped weapon's
 * TowerID, plus one when isNext, along with the equipped weapon, and may run the auto-button
 * tutorial. Choosing a floor with selectTower resolves its TowerData, restores the difficulty
 * saved for it, fills the labels and weapon list and moves the markers. Start checks the weapon,
 * spends tickets, plays the ticket animation and a transition, then starts at once or, on a
 * floor's first entry, shows a boss caption before _startTower equips the weapon, passes the
 * difficulty to StartCallback and closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Spine;

public class TowerEnterPopupData : PopupData
{
    /// <summary>
    /// Receives the chosen stage level when the tower starts.
    /// </summary>
    public System.Action<StageLevel> StartCallback;
    /// <summary>
    /// When true, the preselected floor is one above the equipped weapon's TowerID.
    /// </summary>
    public bool isNext;

    public TowerEnterPopupData(System.Action<StageLevel> startCallback, bool isNext)
    {
        StartCallback = startCallback;
        this.isNext = isNext;
    }
}

public class TowerEnterPopup : PopupUI
{
    [Header("Button")]
    public ScrollViewGrid m_scrollViewGrid;
    public Transform[] m_towerPositions;
    public Transform m_towerPositionSpineTrans;
    public Transform m_towerArrowSpineTrans;
    public Spine.Unity.SkeletonAnimation[] m_effectSpines;
    public dhUIButton m_startButtonUI;

    [Header("Level Info")]
    public UILabel m_floorLabel;
    public UILabel m_clearLabel;
    public UILabel m_monsterLabel;
    public UILabel m_bossLabel;
    public SimpleWeaponCell[] m_validWeaponCells;
    public SimpleMaterialCell[] m_gainMaterialCells;
    public Transform m_validWeaponCellTrans;

    [Header("Select Weapon")]
    public SimpleWeaponCell m_selectWeaponCell;
    [Header("Ticket")]
    public UILabel m_ticketLabel;
    public Spine.Unity.SkeletonAnimation m_ticketSpine;
    [Header("Stage Level")]
    public UILabel m_thumbnailLabel;
    public ChoiceStageLevelCell[] m_stageLevelCells;
    public TweenPosition m_stageLevelTP;

    /// <summary>
    /// Set by casting a stage-level cell index; it stays None until selectStageLevel runs.
    /// </summary>
    StageLevel m_stageLevel = StageLevel.None;
    /// <summary>
    /// Tracks whether the level-choice tween was last played forward, so the next click plays it
    /// the other way.
    /// </summary>
    bool isOpenChoiceLevel = false;

    [Header("Tutorial")]
    public Transform m_autoButtonTrans;
    [Header("AutoBattle")]
    public dhUIButton m_autoBattleButton;

    /// <summary>
    /// Maps floor number to its button; used to line the arrow up with the selected floor.
    /// </summary>
    Dictionary<int, dhUIButton> m_towerLevelButtons = new Dictionary<int, dhUIButton>();

    /// <summary>
    /// Makes the buttons, spine depths and cell callbacks set up once per instance, since
    /// SetPopupInfo can run again and Dictionary.Add would throw on the repeated floor keys.
    /// </summary>
    bool init = false;
    Weapon m_selectWeapon = null;
    TowerData m_selectTowerData = null;
    TowerEnterPopupData m_popupData = null;

    /// <summary>
    /// Number of floor buttons created, labelled from 10F at the top down to 1F.
    /// </summary>
    const int DEFAULT_TOWER_LEVEL = 10;

    /// <summary>
    /// Best candidate found by the last auto pick; reset at the start of each pick.
    /// </summary>
    Weapon m_autoSelectWeapon = null;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, Action okAction = null, Action cancelAction = null, object param = null)
    {
        if (!init)
        {
            init = true;
            createTowerLevelButtons();

            for (int i = 0; i < m_effectSpines.Length; i++)
            {
                Util.SetSpineDepth(m_effectSpines[i], LowDepth + 1);
            }

            for (int i = 0; i < m_stageLevelCells.Length; i++)
            {
                // Each cell reports its own index; passing save as true stores the choice for the
                // current floor.
                m_stageLevelCells[i].OnClick = delegate (int index)
                {
                    Debug.Log(index);
                    selectStageLevel(index, true);
                };
            }
            Util.SetSpineDepth(m_ticketSpine, LowDepth + 1);
        }

        TowerEnterPopupData data = popupData as TowerEnterPopupData;
        m_popupData = data;

        // For example, an equipped weapon with TowerID 3 and isNext true selects floor 4; the
        // floor is chosen before the weapon.
        if (SMUser.Instance.EquipCharacter && SMUser.Instance.EquipCharacter.equipWeapon && data)
        {
            selectTower(SMUser.Instance.EquipCharacter.equipWeapon.WeaponData.TowerID + (data.isNext ? 1 : 0));
            selectWeapon(SMUser.Instance.EquipCharacter.equipWeapon);
        }

        // Runs only when the tutorial is flagged and not yet complete; it is marked complete at
        // once, and the extra callback clears itself before auto-selecting, so it fires only once.
        if (DH_Singleton<TutorialManager>.Instance.isShowTowerMoveTutorialPopup && !DH_Singleton<TutorialManager>.Instance.TutorialTowerMoveComplete && m_autoButtonTrans)
        {
            DH_Singleton<TutorialManager>.Instance.CompleteTowerMoveTutorial();
            TutorialManager.ExtraTransform = m_autoButtonTrans;
            TutorialManager.ExtraCallback = delegate 
            {
                TutorialManager.ExtraCallback = null;
                autoSelectWeapon();
                DH_Singleton<TutorialManager>.Instance.HidePopup();
            };
            DH_Singleton<TutorialManager>.Instance.ShowTowerMoveAutoTutorialPopup();
        }

        updateTowerAutoButton();
        Refresh();
        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    /// <summary>
    /// Updates the ticket count and the monster and boss names for the current floor and stage
    /// level; m_selectTowerData must already be set when the monster or boss label exists.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        if (m_ticketLabel)
        {
            m_ticketLabel.text = string.Format("{0}", Wealth.Instance.TowerTicket);
        }
        if (m_monsterLabel)
        {
            UnitData data = m_selectTowerData.GetMonster(m_stageLevel);
            m_monsterLabel.text = data.name;
        }
        if (m_bossLabel)
        {
            UnitData data = m_selectTowerData.GetBoss(m_stageLevel);
            m_bossLabel.text = data.name;
        }
    }

    void updateTowerAutoButton()
    {
        if (m_autoBattleButton)
        {
            m_autoBattleButton.Enabled = SMUser.Instance.TowerAutoBattle;
        }
    }

    /// <summary>
    /// Fills the floor, clear-count and start-button widgets and the list of weapons allowed on
    /// this floor; a null towerData changes only the stored selection.
    /// </summary>
    void selectTowerLevel(TowerData towerData)
    {
        m_selectTowerData = towerData;
        if (towerData)
        {
            if (m_floorLabel)
            {
                m_floorLabel.text = string.Format(LangPack.Get("Floor"), towerData.id);
            }
            if (m_clearLabel)
            {
                m_clearLabel.text = string.Format("{0}", SMUser.Instance.GetTowerClear(towerData.id));
            }
            if (m_startButtonUI)
            {
                // Start is enabled on floor 1, or when the floor below has been cleared at least
                // once; floor 4 needs GetTowerClear(3) above 0.
                m_startButtonUI.Enabled = towerData.id == 1 || 0 < SMUser.Instance.GetTowerClear(towerData.id - 1);
                // Shows the ticket cost as a negative amount, such as "-2" for a cost of 2.
                m_startButtonUI.SetValue(string.Format("-{0}", towerData.Ticket));
            }
            

            Refresh();

            // Cells past the end of the valid list are hidden; valid weapons beyond the number of
            // cells are not shown.
            List<WeaponData> validList = WeaponTable.GetValidTower(towerData.id);
            for (int i = 0; i < m_validWeaponCells.Length; i++)
            {
                if (i < validList.Count)
                {
                    m_validWeaponCells[i].Show(validList[i]);
                }
                else
                {
                    m_validWeaponCells[i].Hide();
                }
            }

            if (m_validWeaponCellTrans)
            {
                // More than three valid weapons shrink the row to 0.8 scale so the cells fit.
                m_validWeaponCellTrans.localScale = validList.Count > 3 ? new Vector3(0.8f, 0.8f, 1f) : Vector3.one;
            }
        }
    }

    void createTowerLevelButtons()
    {
        if (m_scrollViewGrid)
        {
            // The grid's objects come back top first, so i of 0 becomes floor 10 and i of 9
            // becomes floor 1.
            List<GameObject> list = m_scrollViewGrid.Create(DEFAULT_TOWER_LEVEL);
            for (int i = 0; i < list.Count; i++)
            {
                dhUIButton button = list[i].GetComponent<dhUIButton>();
                if (button)
                {
                    button.Index = DEFAULT_TOWER_LEVEL - i;
                    button.SetValue(string.Format("{0}F", DEFAULT_TOWER_LEVEL - i));
                    button.OnClick = delegate (dhUIButton b)
                    {
                        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

                        Debug.Log(string.Format("{0}", b.Index));
                        selectTower(b.Index);
                    };
                    // Enabled only while the floor's clear count is zero or less.
                    button.Enabled = 0 >= SMUser.Instance.GetTowerClear(DEFAULT_TOWER_LEVEL - i);
                    m_towerLevelButtons.Add(button.Index, button);
                }
            }
        }
    }

    /// <summary>
    /// Falls back to Config.MAX_TOWER_LEVEL_ID when the floor has no table data, and reassigns
    /// level so the lookups below use that floor.
    /// </summary>
    void selectTower(int level)
    {
        TowerData towerData = TowerTable.GetData(level);
        if(towerData == null)
        {
            towerData = TowerTable.GetData(Config.MAX_TOWER_LEVEL_ID);
            level = Config.MAX_TOWER_LEVEL_ID;
        }
        // Stored before selectStageLevel, which reads the tower data to save the choice and list
        // the drops.
        m_selectTowerData = towerData;
        selectStageLevel(DH_Singleton<RecordManager>.Instance.GetTowerStageLevel(level));
        selectTowerLevel(towerData);

        // Only the arrow's y changes, to match the button of the selected floor.
        if (m_towerLevelButtons.ContainsKey(level) && m_towerArrowSpineTrans)
        {
            Vector3 temp = m_towerArrowSpineTrans.position;
            temp.y = m_towerLevelButtons[level].cacheTransform.position.y;
            m_towerArrowSpineTrans.position = temp;
        }
        // Positions are indexed from zero, so floor 3 uses m_towerPositions[2]; the move is
        // skipped when the array is too short.
        if (m_towerPositionSpineTrans && m_towerPositions.Length > level - 1)
        {
            m_towerPositionSpineTrans.localPosition = m_towerPositions[level - 1].localPosition;
        }
        Refresh();
    }

    /// <summary>
    /// A null weapon is still stored as the selection, but the weapon cell is left as it was.
    /// </summary>
    void selectWeapon(Weapon weapon)
    {
        m_selectWeapon = weapon;
        if (m_selectWeaponCell && weapon)
        {
            m_selectWeaponCell.Show(weapon.WeaponData);
        }
    }

    /// <summary>
    /// Among the owned weapons whose data id appears in this floor's valid list, picks the one with
    /// the highest Attack; the inner break stops after the first match for each weapon, and the
    /// strict comparison keeps the earlier weapon on a tie. With no match, a warning popup is shown
    /// instead; with no floor selected, nothing happens.
    /// </summary>
    void autoSelectWeapon()
    {
        m_autoSelectWeapon = null;
        if (m_selectTowerData)
        {
            List<WeaponData> validList = WeaponTable.GetValidTower(m_selectTowerData.id);
            List<Weapon> weaponList = DH_Singleton<InventoryManager>.Instance.Weapons;

            for (int i = 0; i < weaponList.Count; i++)
            {
                for (int j = 0; j < validList.Count; j++)
                {
                    if (weaponList[i].WeaponData.id == validList[j].id)
                    {
                        if (m_autoSelectWeapon)
                        {
                            if (m_autoSelectWeapon.Attack < weaponList[i].Attack)
                            {
                                m_autoSelectWeapon = weaponList[i];
                            }
                        }
                        else
                        {
                            m_autoSelectWeapon = weaponList[i];
                        }
                        break;
                    }
                }
            }
            if (m_autoSelectWeapon)
            {
                selectWeapon(m_autoSelectWeapon);
            }
            else
            {
                CommonMessagePopupData popupData = new CommonMessagePopupData("WARNING", LangPack.Get("NoswordAvailable"), UIWidget.Pivot.Center);
                PopupUI.ShowPopup(PopupType.CommonMessagePopup, popupData);
            }
        }
    }
    

    /// <summary>
    /// The index must fall inside m_stageLevelCells, because the cell is indexed before it is
    /// checked; the stage-level choice is saved only when save is true.
    /// </summary>
    void selectStageLevel(int index, bool save = false)
    {
        m_stageLevel = (StageLevel)index;

        clearStageLevelCells();
        if (m_stageLevelCells[index])
        {
            m_stageLevelCells[index].Select();
        }

        if (m_thumbnailLabel)
        {
            // Shows the enum name in upper case.
            m_thumbnailLabel.text = m_stageLevel.ToString().ToUpper();
        }

        if (save)
        {
            DH_Singleton<RecordManager>.Instance.SelectTowerLevel(m_selectTowerData.id, index);
        }

        if (m_selectTowerData != null)
        {
            // Drop cells past the end of the material list are hidden.
            List<int> materialList = m_selectTowerData.GetDropMaterialList(m_stageLevel);
            for (int i = 0; i < m_gainMaterialCells.Length; i++)
            {
                if (i < materialList.Count)
                {
                    m_gainMaterialCells[i].Show(MaterialTable.GetData(materialList[i]), Vector3.one);
                }
                else
                {
                    m_gainMaterialCells[i].Hide();
                }
            }
        }

        Refresh();
    }

    void clearStageLevelCells()
    {
        for (int i = 0; i < m_stageLevelCells.Length; i++)
        {
            m_stageLevelCells[i].UnSelect();
        }
    }

    /// <summary>
    /// Opens or closes the level choice panel by playing its tween forward or in reverse.
    /// </summary>
    public void onClickStageLevelThumbnail()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

        Debug.Log("onClickStageLevelThumbnail");
        if (m_stageLevelTP)
        {
            if (isOpenChoiceLevel)
            {
                isOpenChoiceLevel = false;
                m_stageLevelTP.PlayReverse();
            }
            else
            {
                isOpenChoiceLevel = true;
                m_stageLevelTP.PlayForward();
            }
        }
    }

    public void onClickBack()
    {
        Debug.Log("onClickBack");
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

        SceneTransitionManager.Instance.Show(SceneTransitionManager.Scene.Lobby, null, null, false);
    }

    public void onClickFloorInfo()
    {
        Debug.Log("onClickFloorInfo");
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

        CommonMessagePopupData popupData = new CommonMessagePopupData(string.Empty, LangPack.Get("TowerInfo1"), UIWidget.Pivot.Left);
        PopupUI.ShowPopup(PopupType.CommonMessagePopup, popupData);
    }

    public void onClickTicketInfo()
    {
        Debug.Log("onClickTicketInfo");
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
    }

    public void onClickAuto()
    {
        Debug.Log("onClickAuto");
        autoSelectWeapon();
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "shop_result", false);
    }

    public void onClickSelectWeapon()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);
        
        if (m_selectTowerData)
        {
            SelectWeaponPopupData data = new SelectWeaponPopupData(m_selectTowerData, delegate (Weapon weapon)
            {
                Debug.Log("Select Weapon");
                selectWeapon(weapon);
            });
            PopupUI.ShowPopup(PopupType.SelectWeaponPopup, data);
        }
    }

    /// <summary>
    /// Needs popup data, a weapon and a floor. The weapon is checked before tickets are spent, so
    /// an invalid weapon costs nothing; the ticket animation and transition run only when the
    /// ticket spine exists.
    /// </summary>
    public void onClickStart()
    {
        Debug.Log("onClickStart");
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

        if (m_popupData && m_selectWeapon && m_selectTowerData)
        {
            if (WeaponTable.isEnterTower(m_selectWeapon.WeaponData.id, m_selectTowerData.id))
            {
                if (Wealth.Instance.UseTowerTicket(m_selectTowerData.Ticket))
                {
                    // The auto-button step points into this popup, so an untapped one closes as
                    // the run starts.
                    if (TutorialManager.ExtraCallback != null)
                    {
                        TutorialManager.ExtraCallback = null;
                        DH_Singleton<TutorialManager>.Instance.HidePopup();
                    }
                    SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "effect_jing", false);
                    if (m_ticketSpine)
                    {
                        m_ticketSpine.gameObject.SetActive(true);
                        m_ticketSpine.Initialize(true);
                        m_ticketSpine.state.SetAnimation(0, "animation", false);

                        SceneTransitionManager.Instance.Show(delegate ()
                        {
                            SceneTransitionManager.Instance.Hide(null);

                            // A floor entered before starts at once; on the first entry a boss
                            // caption is shown, and its finish calls EnterTower with 1 before
                            // starting.
                            if(0 < SMUser.Instance.GetTowerEnter(m_selectTowerData.id))
                            {
                                _startTower();
                            }
                            else
                            {
                                // Declared before the callback and assigned by ShowPopup below, so
                                // the later transition can hide the caption.
                                PopupUI bossCaptionPopup = null;
                                BossCaptionPopupData popupData = new BossCaptionPopupData(m_selectTowerData, delegate
                                {
                                    SMUser.Instance.EnterTower(m_selectTowerData.id, 1);
                                    _startTower();

                                    SceneTransitionManager.Instance.Show(delegate ()
                                    {
                                        if (null != bossCaptionPopup)
                                        {
                                            bossCaptionPopup.HideUI();
                                        }
                                        SceneTransitionManager.Instance.Hide(delegate ()
                                        {
                                        });
                                    }, false);

                                    Debug.Log("BossImageFinished");
                                });
                                bossCaptionPopup = PopupUI.ShowPopup(PopupType.BossCaptionPopup, popupData);
                            }
                        }, false);

                        m_ticketSpine.state.Complete += delegate (TrackEntry trackEntry)
                        {

                        };
                    }
                }
                else
                {
                    SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_fail", false);
                    ShopInducePopupData shopInducePopupData = new ShopInducePopupData("WARNING", LangPack.Get("LackTicket"));
                    // On OK the shop opens; when it is destroyed, the ticket label is refreshed
                    // and SMUser drops its shop reference.
                    PopupUI.ShowPopup(PopupType.ShopInducePopup, shopInducePopupData, delegate ()
                    {
                        PopupUI newPopup = SMUser.Instance.ShowShopPopup(null);
                        newPopup.onDestoryCallback = delegate ()
                        {
                            Refresh();
                            SMUser.Instance.DestoryShopPopup();
                        };
                    }, null);
                }
            }
            else
            {
                CommonMessagePopupData messageData = new CommonMessagePopupData("WARNING", LangPack.Get("ConfirmTowerWeapon"), UIWidget.Pivot.Center);
                PopupUI.ShowPopup(PopupType.CommonMessagePopup, messageData);
            }
        }
    }

    /// <summary>
    /// Relies on onClickStart having checked m_popupData and m_selectWeapon; the weapon is equipped
    /// before StartCallback receives the stage level.
    /// </summary>
    void _startTower()
    {
        SMUser.Instance.EquipCharacter.EquipWeapon(m_selectWeapon, true);
        if (m_popupData.StartCallback != null)
        {
            m_popupData.StartCallback(m_stageLevel);
        }
        HideUI();
    }

    public void onClickHelp()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString(), false);

        HelpPopupData popupData = new HelpPopupData(LangPack.Get("Help_3"));
        PopupUI.ShowPopup(PopupType.HelpPopup, popupData);
    }

    /// <summary>
    /// Flips the stored auto-battle setting and updates the button to match.
    /// </summary>
    public void onClickAutoBattle()
    {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "in_item", false);

        SMUser.Instance.TowerAutoBattle = !SMUser.Instance.TowerAutoBattle;

        updateTowerAutoButton();
    }
}
