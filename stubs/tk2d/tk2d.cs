// Stand-in for 2D Toolkit (tk2d): sprites, text meshes, sprite animators and buttons, written from
// what the scripts call. The art is a blank placeholder: a collection holds sprite names only.
using System.Linq;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSpriteCollectionData
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    public int GetSpriteIdByName(string name)
    {
        for (int i = 0; i < spriteDefinitions.Length; i++)
            if (spriteDefinitions[i].name == name) return i;
        return -1;
    }
}

public class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection;
    public Color color = Color.white;
    public bool FlipX;
    public string spriteName = string.Empty;

    /// <summary>A name the collection lacks is refused with an error, as tk2d does.</summary>
    public void SetSprite(string name)
    {
        if (Collection != null && Collection.GetSpriteIdByName(name) < 0)
        {
            Debug.LogError("SetSprite - Sprite not found in collection: " + name);
            return;
        }
        spriteName = name;
    }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;

    /// <summary>
    /// Empty in this stub, unlike tk2d, where Commit rebuilds the text mesh from text and color.
    /// </summary>
    public void Commit() { }
}

public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }

    public string name;
    public int frames = 1;
    public float fps = 30f;
    public WrapMode wrapMode = WrapMode.Loop;

    public float Duration { get { return frames / fps; } }
}

public class tk2dSpriteAnimation
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    public tk2dSpriteAnimationClip GetClipByName(string name) { return clips.FirstOrDefault(c => c.name == name); }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    tk2dSpriteAnimationClip currentClip;
    float clipTime;
    bool playing;

    public tk2dSpriteAnimationClip CurrentClip { get { return currentClip; } }
    public bool Playing { get { return playing; } }
    public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

    /// <summary>Playing the clip that already plays goes on with it.</summary>
    public void Play(string name)
    {
        if (!TryPlay(name)) Debug.LogWarning("Unable to find clip named '" + name + "' in library");
    }

    public bool TryPlay(string name)
    {
        var clip = Library != null ? Library.GetClipByName(name) : null;
        if (clip == null) return false;
        if (clip != currentClip || !playing) clipTime = 0;
        currentClip = clip;
        playing = true;
        return true;
    }

    public void Stop() { playing = false; }

    /// <summary>
    /// Only advances clipTime and ends Once clips; it never changes the sprite's frame, unlike
    /// tk2d's animator, which sets the sprite for each frame.
    /// </summary>
    void Update()
    {
        if (!playing) return;
        clipTime += Time.deltaTime;
        if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && clipTime >= currentClip.Duration) playing = false;
    }
}

/// <summary>Button 0 released over its collider sends messageName to targetObject.</summary>
public class tk2dButton : MonoBehaviour
{
    public Camera viewCamera;
    public GameObject targetObject;
    public string messageName = string.Empty;

    void Update()
    {
        Camera cam = viewCamera ? viewCamera : Camera.main;
        RaycastHit hit;
        if (Input.GetMouseButtonUp(0) && targetObject && cam && GetComponent<Collider>().Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
            targetObject.SendMessage(messageName);
    }
}
