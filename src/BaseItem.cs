using UnityEngine;

/// <summary>
/// One makeup item. ValidateItem is true while the item is locked; SaveData unlocks it for good,
/// under a PlayerPrefs key of its own.
/// </summary>
public class BaseItem {

    string key;
    bool locked;

    public BaseItem(string key, bool locked)
    {
        this.key = key;
        this.locked = locked;
    }

    public bool ValidateItem()
    {
        return locked && PlayerPrefs.GetInt(key) == 0;
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.Save();
    }
}
