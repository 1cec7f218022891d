/*
 * On each enable, asks PropGenerator to unlock the next prop and places it under
 * backgroundHolderTF at unit scale and zero position. Its sprite is drawn in the "UITop" sorting
 * layer at order 200, and the label reads "<prop name> Unlocked". The prop is kept in go and
 * destroyed on disable.
 */
using UnityEngine;

public class UIBackgroundLoader : MonoBehaviour
{
    public Transform backgroundHolderTF;
    public UILabel itemNameLabel;

    /// <summary>
    /// The prop shown since the last OnEnable; OnDisable destroys it.
    /// </summary>
    private GameObject go;

    void OnEnable ()
    {
        // Load a random one
        Transform newProp = PropGenerator.UnlockNextProp();
        // When nothing is unlocked, the holder and the label are left untouched.
        if (newProp != null)
        {
            newProp.parent = backgroundHolderTF;
            newProp.localScale = Vector3.one;
            newProp.localPosition = Vector3.zero;

            SpriteRenderer sr = newProp.GetComponentInChildren<SpriteRenderer>();
            sr.sortingLayerName = "UITop";
            sr.sortingOrder = 200;

            itemNameLabel.text = newProp.name + " Unlocked";

            go = newProp.gameObject;
            go.SetActive(true);
            go.layer = 5;
        }
    }

    void OnDisable ()
    {
        // Delete
        if (go != null)
        {
            Destroy(go);
        }
    }
}
