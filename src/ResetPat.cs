/*
 * Records this object's local position in Start and restores it when PatReset is called; instance
 * points at the last ResetPat to run Awake.
 */
using UnityEngine;
public class ResetPat : MonoBehaviour
{
    public static ResetPat instance;
    private float x;
    private float y;
    private float z;


    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        x = this.transform.localPosition.x;
        y = this.transform.localPosition.y;
        z = this.transform.localPosition.z;

    }
    /// <summary>
    /// If Start hasn't run yet, x, y and z are still 0, so this moves the object to the local
    /// origin.
    /// </summary>
    public void PatReset()
    {
        Vector3 tempVec = new Vector3();
        tempVec.x = x;
        tempVec.y = y;
        tempVec.z = z;
        transform.localPosition = tempVec;
    }
}
