/*
 * Popup whose OK button only closes it by popping the navigation stack.
 */
using UnityEngine;

public class TryLaterVideoPopup : BasePanel {

    void Start()
    {
    }

    public void OnOKButtonClicked()
    {
        GameNavigationController.Instance.PopMenu();
    }
}
