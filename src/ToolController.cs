using UnityEngine;

/// <summary>
/// On each spa tool, which is named by its step. Off until SpaPanelScript.ActiveToolController
/// turns it on; while on, dragging the tool plays its sound, and letting it go finishes the step:
/// the tool is turned off and the panel is told the next step.
/// </summary>
public class ToolController : MonoBehaviour {

    void OnDragStart()
    {
        if (!enabled) return;

        if (name == "Shower" || name == "Shower1")
        {
            Singleton<SoundManager>.Instance.PlayShowerSound();
        }
        else if (name == "EyeRoller")
        {
            Singleton<SoundManager>.Instance.PlayCreamApplySound();
        }
        else if (name == "Plucker")
        {
            Singleton<SoundManager>.Instance.PlayTweazerSound();
        }
        else if (name == "PimplePopper")
        {
            Singleton<SoundManager>.Instance.PlayPopperSound();
        }
        else if (name == "Mask")
        {
            Singleton<SoundManager>.Instance.PlayMaskSound();
        }
    }

    void OnDragEnd()
    {
        if (!enabled) return;

        Singleton<SoundManager>.Instance.StopInGameLoop();
        enabled = false;

        if (name == "Shower")
        {
            SendMessageUpwards("EnableNextItem", "EyeRoller");
        }
        else if (name == "EyeRoller")
        {
            SendMessageUpwards("EnableMainTableItems", "PluckerAndPimplePopper");
            SendMessageUpwards("EnableNextItem", "Plucker");
        }
        else if (name == "Plucker")
        {
            SendMessageUpwards("EnableNextItem", "PimplePopper");
        }
        else if (name == "PimplePopper")
        {
            SendMessageUpwards("EnableMainTableItems", "MaskAndShower1");
            SendMessageUpwards("EnableNextItem", "Mask");
        }
        else if (name == "Mask")
        {
            SendMessageUpwards("EnableNextItem", "Shower1");
        }
        else if (name == "Shower1")
        {
            SendMessageUpwards("EnableMainTableItems", "Next");
        }
    }
}
