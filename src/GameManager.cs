using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's choices and the makeup items. Each category holds items "1" to "12" in order; the
/// first four are free and the rest locked until a rewarded video unlocks the category.
/// </summary>
public class GameManager : Singleton<GameManager> {

    public int selectedCharacterIndex;

    public string lipstickName;
    public string EyeShadeName;
    public string blushOnName;
    public string lensesName;
    public string hairName;

    public Dictionary<string, BaseItem> lipStickDictionary = Items("Lips");
    public Dictionary<string, BaseItem> eyeShadesDictionary = Items("EyeShadows");
    public Dictionary<string, BaseItem> blushOnDictionary = Items("BlushOns");
    public Dictionary<string, BaseItem> lensesDictionary = Items("Lens");
    public Dictionary<string, BaseItem> hairsDictionary = Items("Hairs");

    static Dictionary<string, BaseItem> Items(string category)
    {
        Dictionary<string, BaseItem> items = new Dictionary<string, BaseItem>();
        for (int i = 1; i <= 12; i++)
        {
            items.Add(i.ToString(), new BaseItem(category + "_" + i, i > 4));
        }
        return items;
    }

    public void ShowMoreApps()
    {
        Application.OpenURL("market://search?q=pub:ExampleStudio");
    }
}
