/*
 * Profile screen for the player name and a skin made of head, body and rocket parts. Showing it
 * fills the name field, takes a working skin from the skin manager and selects the head category;
 * the arrow buttons cycle the chosen part and redraw the preview through the settings state.
 * Saving stores the working skin's IDs as default and sets the name; Back redraws the saved skin
 * instead.
 */
using System;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UiPanel_Settings : MView<UiPanelType>
{
    public InputField input;
    public GameState_Settings stateSettings;

    public override UiPanelType Type
    {
        get { return UiPanelType.Settings; }
    }

    public override void Show()
    {
        base.Show();

        Refresh();

        // Navigation edits _tmpSkin; only OnButtonSaveAndBack passes its IDs to
        // SetSkinConfigAsDefault.
        _tmpSkin = Fasade.Instance.skinManager.GetCurrentSkinClone();
        SelectCategory(0);
    }

    public override void OnHided()
    {
        base.OnHided();
    }

    public void Refresh()
    {
        // An unset or empty Photon name leaves the field blank.
        if (string.IsNullOrEmpty(PhotonNetwork.playerName))
        {
            input.text = string.Empty;
        }
        else
        {
            input.text = PhotonNetwork.playerName;
        }
    }

    public void OnButtonBackToMenu()
    {
        stateSettings.BackToMenu();

        // Redraws the preview from currentSkin, dropping the unsaved parts being previewed.
        stateSettings.CreateSkinPreview(Fasade.Instance.skinManager.currentSkin);
    }

    public void OnButtonSaveAndBack()
    {
        Fasade.Instance.skinManager.SetSkinConfigAsDefault(_tmpSkin.headID, _tmpSkin.bodyID, _tmpSkin.rocketID);

        stateSettings.SetPlayerName(input.text);

        stateSettings.BackToMenu();
        PopupManager.Instance.CreateTooltipPopup("Profile updated...");
    }

    private Skin _tmpSkin;

    public Image[] categoryImages;
    public Sprite selected;
    public Sprite unselected;
    
    /// <summary>
    /// categoryID indexes categoryImages and picks the part the arrows cycle: 0 head, 1 body, 2
    /// rocket; every image is reset first so only the chosen one shows the selected sprite.
    /// </summary>
    public void SelectCategory(int categoryID)
    {
        _currentCategory = categoryID;

        foreach(var c in categoryImages)
        {
            c.sprite = unselected;
        }

        categoryImages[categoryID].sprite = selected;
    }
    
    public void OnButtonNextItem()
    {
        // Any other value, including the initial -1 before Show, does nothing.
        switch(_currentCategory)
        {
            case 0:
                SetNextHead();
                break;
            case 1:
                SetNextBody();
                break;
            case 2:
                SetNextRocket();
                break;
        }
    }

    /// <summary>
    /// Stays -1 until Show selects category 0.
    /// </summary>
    private int _currentCategory = -1;

    public void OnButtonPreviousItem()
    {
        switch (_currentCategory)
        {
            case 0:
                SetPreviousHead();
                break;
            case 1:
                SetPreviousBody();
                break;
            case 2:
                SetPreviousRocket();
                break;
        }
    }

    #region Navigating

    private void SetNextHead()
    {
        // Wraps forward: with 5 heads, ID 4 + 1 = 5 exceeds Count - 1 = 4, so it becomes 0.
        int id = _tmpSkin.headID + 1;
        if (id > Fasade.Instance.skinManager.headData.Count - 1)
        {
            id = 0;
        }

        _tmpSkin.headID = id;

        // Each change redraws the preview from the working skin.
        stateSettings.CreateSkinPreview(_tmpSkin);
    }

    private void SetPreviousHead()
    {
        // Wraps backward: ID 0 - 1 = -1 becomes Count - 1, e.g. 4 with 5 heads.
        int id = _tmpSkin.headID - 1;
        if (id < 0)
        {
            id = Fasade.Instance.skinManager.headData.Count - 1;
        }

        _tmpSkin.headID = id;

        stateSettings.CreateSkinPreview(_tmpSkin);
    }

    private void SetNextBody()
    {
        // Same wrap-around as the head methods, against bodyData.
        int id = _tmpSkin.bodyID + 1;
        if (id > Fasade.Instance.skinManager.bodyData.Count - 1)
        {
            id = 0;
        }

        _tmpSkin.bodyID = id;

        stateSettings.CreateSkinPreview(_tmpSkin);
    }

    private void SetPreviousBody()
    {
        int id = _tmpSkin.bodyID - 1;
        if (id < 0)
        {
            id = Fasade.Instance.skinManager.bodyData.Count - 1;
        }

        _tmpSkin.bodyID = id;

        stateSettings.CreateSkinPreview(_tmpSkin);
    }

    private void SetNextRocket()
    {
        // Same wrap-around as the head methods, against rocketData.
        int id = _tmpSkin.rocketID + 1;
        if (id > Fasade.Instance.skinManager.rocketData.Count - 1)
        {
            id = 0;
        }

        _tmpSkin.rocketID = id;

        stateSettings.CreateSkinPreview(_tmpSkin);
    }

    private void SetPreviousRocket()
    {
        int id = _tmpSkin.rocketID - 1;
        if (id < 0)
        {
            id = Fasade.Instance.skinManager.rocketData.Count - 1;
        }

        _tmpSkin.rocketID = id;

        stateSettings.CreateSkinPreview(_tmpSkin);
    }

    #endregion
}
