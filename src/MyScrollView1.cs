using UnityEngine;

/// <summary>
/// On each makeover grid. NextPage moves the grid on by one page.
/// </summary>
public class MyScrollView1 : MonoBehaviour {

    public float pageWidth = 400;

    void NextPage()
    {
        Vector3 position = transform.localPosition;
        transform.localPosition = new Vector3(position.x - pageWidth, position.y, position.z);
    }
}
