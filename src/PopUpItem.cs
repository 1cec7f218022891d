/*
 * Shows a popup that flies from a point on screen to the score or coin counter. Init must set the
 * spawn position before Start runs MoveCoroutine. That coroutine waits for the end of a frame,
 * places and reveals the popup, then tweens it to the counter while halving its scale. When the
 * move ends, the matching total is refreshed and the popup destroys itself.
 */
using UnityEngine;
using System.Collections;

public class PopUpItem : MonoBehaviour
{
    
    public GameObject	_popGO;
    public PopUpType	_popUpType = PopUpType.Point;
    private Vector2		_spawnPos = Vector2.zero;


    // =========================================
    // ============ Getters/Setters ============
    // =========================================

    public PopUpType popUpType { get { return _popUpType; } }


    /// <summary>
    /// Must be called before the coroutine reads _spawnPos after the first frame; otherwise the
    /// popup appears at Vector2.zero.
    /// </summary>
    public void Init(Vector2 spawnPos)
    {
        _spawnPos = spawnPos;
    }

	// =========================================
	// ============ Local functions ============
	// =========================================
    private void Start()
    {
        StartCoroutine(MoveCoroutine());
    }

    private IEnumerator MoveCoroutine()
    {
        yield return new WaitForEndOfFrame();
        NGUIMath.OverlayPosition(transform, _spawnPos, Camera.main);
        _popGO.SetActive(true);

        yield return new WaitForEndOfFrame();
        Vector2 endPos = Vector2.zero;
        // Poop popups head for the coin value; every other type goes to the score value.
        if (_popUpType == PopUpType.Poop)
            endPos = (Vector2)UIGameplay.coinValuePos;
        else
            endPos = (Vector2)UIGameplay.scoreValuePos;

        GameObject myGO = gameObject;
        LeanTween.move(myGO, endPos, 1f).setEase(LeanTweenType.easeInBack);
        LeanTween.scale(myGO, transform.localScale * 0.5f, 1f);
        // A delay of 1.01 s lets the 1 s move and scale tweens finish before the total refreshes
        // and the object is destroyed.
        LeanTween.delayedCall(1.01f, EndOfMoveTween);
    }

    private void EndOfMoveTween()
    {
        if (_popUpType == PopUpType.Poop)
            MoneyManager.OnMoneyUpdated();
        else
            ScoreManager.OnScoreUpdated();

        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

}
