/*
 * Drives the awakening screen for the equipped character. Start builds one step cell per
 * AwakenTable entry and calls Refresh. Refresh marks the current and next steps and selects the
 * next one. That selection goes through SetSelectAwaken, which sets the preview character, the
 * button state and, via ShowMaterials, the stored recipe. onClickAwaken spends that recipe with
 * UpgradeAwaken. On success a ready effect plays; when it finishes, the screen refreshes and a
 * result effect plays, and only the end of the result effect accepts another tap. On failure a
 * popup offers the shop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AwakeningUI : MonoBehaviour {
    public ScrollViewGrid m_stepGrid;

    public SimpleCharacterUI m_currentSimpleCharacterUI;
    public SimpleCharacterUI m_selectSimpleCharacterUI;
    public StatusUI m_statusUI;

    public UILabel m_buttonLabel;
    public dhUIButton m_buttonUI;

    [Header("Effect")]
    public Spine.Unity.SkeletonAnimation m_readyEffectSpine;
    public Spine.Unity.SkeletonAnimation m_resultEffectSpine;
    public GameObject m_materialsObject;
    public GameObject m_maxObject;

    private AwakenStepCell m_selectCell;
    /// <summary>
    /// Recipe of the selected step, used by onClickAwaken; it is null when no further step exists.
    /// </summary>
    private RecipeData m_selectRecipeData;

    [Header("Material")]
    public List<MaterialCell> m_materials = new List<MaterialCell>();

    /// <summary>
    /// Cell i stands for AwakenTable.Datas[i], and SelectAwakenStep looks a cell up as id Index +
    /// 1, so table ids are expected to run 1, 2, 3 in list order.
    /// </summary>
    private List<AwakenStepCell> m_stepCells = new List<AwakenStepCell>();

    /// <summary>
    /// Cleared when an awaken attempt starts and set again on failure or when the result effect
    /// ends, so taps during the effects do nothing.
    /// </summary>
    private bool validAwaken = true;

    // Use this for initialization
    void Start() {
        UI_Singleton<FactoryUI>.Instance.SetTouchEnabled(true);
        UI_Singleton<FactoryUI>.Instance.SetTitle(LangPack.Get("AwakenTitle"));

        //스텝 셀을 만든다.
        for (int i = 0; i < AwakenTable.Datas.Count; i++) {
            AwakenStepCell cell = createAwakenStepCell();
            if (cell) {
                cell.SetStatus(AwakenStepCell.Status.None);
            }
        }

        Refresh();
    }

    public void OnChangeLang() {
        UI_Singleton<FactoryUI>.Instance.SetTitle(LangPack.Get("AwakenTitle"));

        Refresh();
    }

    public void Refresh() {
        if (m_currentSimpleCharacterUI) {
            m_currentSimpleCharacterUI.Show(SMUser.Instance.EquipCharacter);

            // 무기 표현
            if (null != SMUser.Instance.EquipCharacter.equipWeapon)
            {
                m_currentSimpleCharacterUI.SetWeapon(SMUser.Instance.EquipCharacter.equipWeapon.Data.id);
            }
        }

        //각성 상태에 따라서 갱신시킨다.
        if (SMUser.Instance.EquipCharacter.AwakenData) {
            for (int i = 0; i < m_stepCells.Count; i++) {
                // Every cell is unselected first so that only the step chosen below stays
                // highlighted.
                m_stepCells[i].Unselect();
            }


            for (int i = 0; i < m_stepCells.Count; i++) {
                AwakenStepCell cell = m_stepCells[i];
                if (cell) {
                    AwakenStepCell.Status status = AwakenStepCell.Status.None;
                    if (AwakenTable.Datas[i].id == SMUser.Instance.EquipCharacter.AwakenData.id) {
                        status = AwakenStepCell.Status.Current;
                    }
                    else if (AwakenTable.Datas[i].id == SMUser.Instance.EquipCharacter.AwakenData.Next) {
                        status = AwakenStepCell.Status.Next;
                    }
                    // The second argument flags the last step in the table.
                    cell.Show(i, i == (AwakenTable.Datas.Count - 1), this);
                    cell.SetStatus(status);
                }
            }

            if (m_stepGrid) {
                m_stepGrid.reposition();
            }


            // For example, Next = 3 selects m_stepCells[2]. A Next of 0 or beyond the cell count
            // goes straight to SetSelectAwaken, which shows the MAX state when the lookup gives
            // null.
            if (0 < SMUser.Instance.EquipCharacter.AwakenData.Next && m_stepCells.Count > SMUser.Instance.EquipCharacter.AwakenData.Next - 1) {
                SelectAwakenStep(m_stepCells[SMUser.Instance.EquipCharacter.AwakenData.Next - 1]);
            }
            else {
                SetSelectAwaken(AwakenTable.GetData(SMUser.Instance.EquipCharacter.AwakenData.Next));
            }

            if (m_statusUI) {
                m_statusUI.Show(SMUser.Instance.EquipCharacter);
                m_statusUI.SelectAwaken(AwakenTable.GetData(SMUser.Instance.EquipCharacter.AwakenData.Next));
            }
        }
    }

    //셀을 하나만듬.
    private AwakenStepCell createAwakenStepCell() {
        if (m_stepGrid && m_stepGrid.scrollViewItem) {
            GameObject instance = Instantiate(m_stepGrid.scrollViewItem) as GameObject;

            AwakenStepCell cell = instance.GetComponent<AwakenStepCell>();
            if (cell) {
                cell.cacheTransform.parent = m_stepGrid.cacheTransform;
                cell.cacheTransform.localScale = Vector3.one;

                m_stepCells.Add(cell);

                return cell;
            }
        }

        return null;
    }

    /// <summary>
    /// Only steps above the current level react. Later steps can be previewed, but the button is
    /// enabled only for the immediate next one.
    /// </summary>
    public void SelectAwakenStep(AwakenStepCell cell) {
        if (cell) {
            AwakenData awakenData = AwakenTable.GetData(cell.Index + 1);
            if (awakenData && awakenData.id > SMUser.Instance.EquipCharacter.AwakenData.id) {
                if (m_selectCell) {
                    m_selectCell.Unselect();
                }
                m_selectCell = cell;

                SetSelectAwaken(awakenData);
                cell.Select();
            }
        }
    }

    public void SetSelectAwaken(AwakenData data) {
        if (SMUser.Instance.EquipCharacter == null)
            return;

        // No step left: materials are hidden, the top-level data is previewed with "?" as name and
        // description, and the button reads MAX and is disabled.
        if (data == null)
        {
            ShowMaterials(null);

            AwakenTable.GetHighData();
            if (m_selectSimpleCharacterUI) {
                m_selectSimpleCharacterUI.Show(AwakenTable.GetHighData(), true);
                // 무기 표현
                if (null != SMUser.Instance.EquipCharacter.equipWeapon)
                {
                    m_selectSimpleCharacterUI.SetWeapon(SMUser.Instance.EquipCharacter.equipWeapon.Data.id);
                }

                m_selectSimpleCharacterUI.SetName("?");
                m_selectSimpleCharacterUI.SetDesc("?");
            }

            if (m_buttonLabel) {
                m_buttonLabel.text = "MAX";
            }

            if (m_buttonUI) {
                m_buttonUI.Enabled = false;
            }

            if (m_statusUI) {
                m_statusUI.SelectAwaken(data);
            }
        }
        else if (data.id > SMUser.Instance.EquipCharacter.AwakenData.id)
        {
            if (m_buttonUI) {
                // For example, at current id 2, selecting id 3 enables the button, while id 4 only
                // previews.
                m_buttonUI.Enabled = data.id == (SMUser.Instance.EquipCharacter.AwakenData.id + 1);
            }

            RecipeData recipe = RecipeTable.GetData(data.RecipeID);
            ShowMaterials(recipe);

            if (m_selectSimpleCharacterUI) {
                m_selectSimpleCharacterUI.Show(data, true);
                // 무기 표현
                if (null != SMUser.Instance.EquipCharacter.equipWeapon)
                {
                    m_selectSimpleCharacterUI.SetWeapon(SMUser.Instance.EquipCharacter.equipWeapon.Data.id);
                }
            }
            if (m_statusUI) {
                m_statusUI.SelectAwaken(data);
            }
        }
    }

    public void ShowMaterials(RecipeData data) {
        m_selectRecipeData = data;

        if (m_materialsObject) {
            m_materialsObject.SetActive(data);//Nullable 타입이라 암시적 bool 변환
        }
        if (m_maxObject) {
            m_maxObject.SetActive(null == data);//Nullable 타입이라, null과 비교
        }

        // Items fill the material slots first, then materials, skipping ids whose lookup fails;
        // count is always the next free slot, so m_materials needs at least as many slots as
        // resolved entries.
        if (data) {//Nullable 타입이라 암시적 bool 변환
            int count = 0;
            if (data.ItemIDs != null) {
                for (int i = 0; i < data.ItemIDs.Length; i++) {
                    ItemData item = ItemTable.GetData(data.ItemIDs[i]);
                    if (item) {
                        // ItemValues[i] pairs with ItemIDs[i], so both arrays must be the same
                        // length (MaterialValues likewise below).
                        m_materials[count].Show(item, data.ItemValues[i]);
                        count++;
                    }
                }
            }

            if (data.MaterialIDs != null) {
                for (int i = 0; i < data.MaterialIDs.Length; i++) {
                    MaterialData material = MaterialTable.GetData(data.MaterialIDs[i]);
                    if (material) {
                        m_materials[count].Show(material, data.MaterialValues[i]);
                        count++;
                    }
                }
            }

            // For example, two items and one material fill slots 0 to 2, and every later slot is
            // hidden.
            for (int i = count; i < m_materials.Count; i++) {
                if (m_materials[i]) {
                    m_materials[i].Hide();
                }
            }
        }
    }

    private void showReadyEffect() {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "making_ready");

        if (m_readyEffectSpine) {
            m_readyEffectSpine.gameObject.SetActive(true);
            m_readyEffectSpine.Initialize(true);
            m_readyEffectSpine.state.SetAnimation(0, "animation", false);
            // When the ready animation ends, the screen refreshes to the new level, the character
            // attacks with a voice line, and the result effect follows.
            m_readyEffectSpine.state.Complete += delegate (Spine.TrackEntry trackEntry) {
                Refresh();

                if (m_currentSimpleCharacterUI)
                {
                    m_currentSimpleCharacterUI.AttackAnimation();
                }

                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "kazuya_voice_1");

                showResultEffect();
            };
        }
    }

    private void showResultEffect() {
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "making_result");

        if (m_resultEffectSpine) {
            m_resultEffectSpine.gameObject.SetActive(true);
            m_resultEffectSpine.Initialize(true);
            m_resultEffectSpine.state.SetAnimation(0, "animation", false);
            m_resultEffectSpine.state.Complete += delegate (Spine.TrackEntry trackEntry) {
                // Only the end of the result effect allows the next awaken tap.
                validAwaken = true;
            };
        }
    }

    public void onClickAwaken() {
        Debug.Log("onClickAwaken");
        if (validAwaken) {
            validAwaken = false;
            if (m_selectRecipeData && SMUser.Instance.EquipCharacter) {
                // A false result is reported as lacking materials.
                if (SMUser.Instance.EquipCharacter.UpgradeAwaken(m_selectRecipeData)) {
                    showReadyEffect();
                }
                else {
                    validAwaken = true;

                    SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "btn_fail");

                    ShopInducePopupData popupData = new ShopInducePopupData("WARNING", LangPack.Get("LackMaterial"));
                    PopupUI.ShowPopup(PopupType.ShopInducePopup, popupData, () => {
                        ShopPopupData data = new ShopPopupData(ShopPopup.ShopTabMenu.Dia);
                        PopupUI popup = SMUser.Instance.ShowShopPopup( data );
                        // After the shop closes, the screen refreshes so purchases are reflected
                        // in the material counts.
                        popup.onDestoryCallback = () => {
                            Refresh();
                            SMUser.Instance.DestoryShopPopup();
                        };
                    }, null);
                }
            }
            else {
                // Nothing is selected (max level) or no character is equipped, so the guard is
                // released at once.
                validAwaken = true;
            }
        }
    }
}
