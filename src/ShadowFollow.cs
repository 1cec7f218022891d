/*
 * Keeps a shadow on the ground under targetTF every frame. It casts a ray from one unit above the
 * target straight down for 300 units, skipping the Pet and Limb layers, and places the shadow
 * highOffset above the hit point. With no hit it parks the shadow at (0, -200, 0).
 */
using UnityEngine;

public class ShadowFollow : MonoBehaviour
{
    public Transform targetTF;

    private Transform _myTF;

    private int _petLayersMask;
    public float highOffset = 0.5f;

    void Awake()
    {
        _myTF = transform;
    }

    void Start()
    {
        // Built in Start, before the first Update. The ~ in the raycast inverts the mask, so the
        // ray hits every layer except these two.
        _petLayersMask = 1 << LayerMask.NameToLayer("Pet") | 1 << LayerMask.NameToLayer("Limb");
    }

    void Update()
    {
        RaycastHit hit = new RaycastHit();

        if(Physics.Raycast(targetTF.position + Vector3.up, Vector3.down, out hit, 300f, ~_petLayersMask))
        {
            _myTF.position = hit.point + Vector3.up * highOffset;
        }
        else
        {
            _myTF.position = Vector3.down * 200f;
        }
    }
}
