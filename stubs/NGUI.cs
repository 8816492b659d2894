// Stand-in for NGUI: the four widgets the game's scripts use. Nothing is drawn; the example prints
// each active UITexture with its texture.
using UnityEngine;

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
    public Color color = Color.white;
    public int width, height;

    /// <summary>Sizes the widget to its texture.</summary>
    public void MakePixelPerfect()
    {
        if (mainTexture)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }
}

public class UICenterOnChild : MonoBehaviour
{
}

public class UIDragObject : MonoBehaviour
{
}

/// <summary>Moves localPosition from `from` to `to` over duration seconds once played forward.</summary>
public class TweenPosition : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float duration = 1;
    float factor;
    bool playing;

    public void ResetToBeginning()
    {
        factor = 0;
        transform.localPosition = from;
    }

    public void PlayForward()
    {
        playing = true;
    }

    void Update()
    {
        if (!playing) return;
        factor = Mathf.Min(1, factor + Time.deltaTime / duration);
        transform.localPosition = Vector3.Lerp(from, to, factor);
        playing = factor < 1;
    }
}
