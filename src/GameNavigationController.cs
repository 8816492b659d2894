using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the screens. panels holds one prefab a GameState, in the enum's order. Each visit is a
/// fresh instance, so a screen's Start runs on every visit.
/// </summary>
public class GameNavigationController : MonoBehaviour {

    public enum GameState
    {
        MainMenu,
        PrivacyPolicy,
        RateUsPopUp,
        SelectionScene,
        SpaScene,
        MakeOver,
        WatchVideoPopUp,
        TryLaterVideoPopUp,
        FinalScene
    }

    public static GameNavigationController Instance;

    public BasePanel[] panels;

    /// <summary>
    /// Every screen visited, the top last. A screen left for a non-popup is destroyed, and its
    /// destroyed entry still tells the state to re-create when it is popped back to.
    /// </summary>
    List<BasePanel> shown = new List<BasePanel>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        PushPanel(GameState.MainMenu);
    }

    public BasePanel CurrentPanel
    {
        get { return shown[shown.Count - 1]; }
    }

    public void PushPanel(GameState state)
    {
        if (shown.Count > 0 && !panels[(int)state].isPopup)
        {
            Destroy(CurrentPanel.gameObject);
        }
        shown.Add(Create(state));
    }

    public void PopMenu()
    {
        Pop();
        Show();
    }

    public void PopMenuToState(GameState state)
    {
        while (CurrentPanel.state != state)
        {
            Pop();
        }
        Show();
    }

    void Pop()
    {
        if (CurrentPanel != null)
        {
            Destroy(CurrentPanel.gameObject);
        }
        shown.RemoveAt(shown.Count - 1);
    }

    void Show()
    {
        if (CurrentPanel == null)
        {
            shown[shown.Count - 1] = Create(CurrentPanel.state);
        }
    }

    BasePanel Create(GameState state)
    {
        BasePanel panel = Instantiate(panels[(int)state]);
        panel.state = state;
        panel.transform.parent = transform;
        panel.gameObject.SetActive(true);
        return panel;
    }
}
