/*
 * Speech bubble showing the pet's emotion icon, driven by GameplayUIManager events. An emotion
 * change swaps the sprite to match the PetState and then plays the intro animation, and a hide
 * event plays the hide animation. Each missing reference is logged and that step is skipped. The
 * static instance finds a scene copy lazily.
 */
using UnityEngine;

public class UIEmotion : MonoBehaviour
{
    public bool debugMode;

    private const string INTRO_BUBBLE_ANIM = "IntroBubble";
    private const string HIDE_BUBBLE_ANIM = "HideBubble";

    public SpriteRenderer spriteEmoticon;
    public Sprite lonelySprite;
    public Sprite hungrySprite;
    public Sprite fullSprite;
    public Sprite dirtySprite;
    public Sprite tiredSprite;
    public Sprite sleepSprite;

    /// <summary>
    /// Taken from the same GameObject in Awake; PlayEmotion logs and returns when it is missing.
    /// </summary>
    private Animation _myAnim ;

    private static UIEmotion _instance;

    #region Mono
    void Awake()
    {
        _myAnim = GetComponent<Animation>();
    }

    void OnEnable()
    {
        GameplayUIManager.bubbleHidEvent += HideBubble;
        GameplayUIManager.emotionChangedEvent += PlayEmotion;
    }

    void OnDisable()
    {
        GameplayUIManager.bubbleHidEvent -= HideBubble;
        GameplayUIManager.emotionChangedEvent -= PlayEmotion;
    }
    #endregion

    void HideBubble()
    {
        _myAnim.Play(HIDE_BUBBLE_ANIM);
    }

    void PlayEmotion(PetState currentState)
    {
        if (_myAnim == null)
        {
            Debug.Log(name + " UIEmotion animaton component is missing!");
            return;
        }

        // A return inside ChangeEmotion exits only that method, so the intro still plays with the
        // previous sprite when the state has no case or its sprite is missing.
        ChangeEmotion(currentState);
        _myAnim.Play(INTRO_BUBBLE_ANIM);
    }

    void ChangeEmotion(PetState currentState)
    {
        if (spriteEmoticon == null)
        {
            Debug.Log(name + " UIEmotion spriteEmoticon was not referenced!");
            return;
        }

        if (debugMode) Debug.Log("UIEmotion :: ChangeEmotion() :: " + currentState);

        // Bored uses lonelySprite; any state not listed leaves the current sprite in place.
        switch (currentState)
        {
            case PetState.Hungry:
                if (hungrySprite == null)
                {
                    Debug.Log(name + " UIEmotion hungrySprite was not referenced!");
                    return;
                }
                spriteEmoticon.sprite = hungrySprite;
                break;
            case PetState.Bored:
                if (lonelySprite == null)
                {
                    Debug.Log(name + " UIEmotion lonelySprite was not referenced!");
                    return;
                }
                spriteEmoticon.sprite = lonelySprite;
                break;
            case PetState.Full:
                if (fullSprite == null)
                {
                    Debug.Log(name + " UIEmotion fullSprite was not referenced!");
                    return;
                }
                spriteEmoticon.sprite = fullSprite;
                break;

            case PetState.Dirty:
                if (dirtySprite == null)
                {
                    Debug.Log(name + " UIEmotion dirtySprite was not referenced!");
                    return;
                }
                spriteEmoticon.sprite = dirtySprite;
                break;
            case PetState.Tired:
                if (tiredSprite == null)
                {
                    Debug.Log(name + " UIEmotion tiredSprite was not referenced!");
                    return;
                }
                spriteEmoticon.sprite = tiredSprite;
                break;
            case PetState.Asleep:
                if (sleepSprite == null)
                {
                    Debug.Log(name + " UIEmotion sleepSprite was not referenced!");
                    return;
                }
                spriteEmoticon.sprite = sleepSprite;
                break;
        }
    }

    /// <summary>
    /// Gets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static UIEmotion instance
    {
        get
        {
            // Searches the scene on first use and caches the result; a destroyed cached object
            // compares equal to null under Unity's equality, so it is searched for again, and null
            // is returned when none exists.
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIEmotion>();
            }

            return _instance;
        }
    }
}
