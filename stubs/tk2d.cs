// Stand-in for 2D Toolkit (tk2d): sprites, text meshes, sprite animators and buttons keep what the
// game sets on them; nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public int SortingOrder;
    public int spriteId;
    public void SetSprite(int newSpriteId) => spriteId = newSpriteId;
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    /// <summary>The clip playing, null when stopped.</summary>
    public string CurrentClip { get; private set; }
    public void Play(string name) => CurrentClip = name;
    public void Stop() => CurrentClip = null;
}

public class tk2dButton : MonoBehaviour
{
    public delegate void ButtonHandlerDelegate(tk2dButton source);
    public event ButtonHandlerDelegate ButtonPressedEvent;

    /// <summary>The stand-in's own: a tap on the button.</summary>
    public void Press() => ButtonPressedEvent?.Invoke(this);
}
