using UnityEngine;

/// <summary>
/// Base of every screen. GameNavigationController sets state when it shows the panel. isPopup is
/// set on the prefab: a popup is shown over the screen under it, which stays alive.
/// </summary>
public class BasePanel : MonoBehaviour {

    public GameNavigationController.GameState state;
    public bool isPopup;
}
