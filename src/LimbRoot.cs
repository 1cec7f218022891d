/*
 * Exposes the pet's limb root transform statically once Awake has run, and resolves child paths
 * under it, returning the root itself when a path is not found. It also shows the mutation
 * particle object for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LimbRoot : MonoBehaviour
{
    private static LimbRoot _instance;

    private static Transform _myTF;

    public GameObject mutationParticleGO;

    void Awake()
    {
        LimbRoot._instance = this;
        LimbRoot._myTF = this.transform;
    }

    public static Transform GetTransform()
    {
        return LimbRoot._myTF;
    }

    public static Transform GetTransform(string path)
    {
        Transform t = LimbRoot._myTF.Find(path);

        if (t == null)
            return LimbRoot._myTF;

        return t;
    }

    public static void PlayMutationParticle()
    {
        if (_instance == null)
            return;

        if (_instance.mutationParticleGO != null)
        {
            _instance.mutationParticleGO.SetActive(true);
            // Each call starts its own one-second timer, so with overlapping calls the particle
            // turns off one second after the earliest of them.
            _instance.StartCoroutine(_instance.DisableMutationParticleCoroutine());
        }
    }

    private IEnumerator DisableMutationParticleCoroutine()
    {
        yield return new WaitForSeconds(1);
        if (this.mutationParticleGO != null)
        {
            this.mutationParticleGO.SetActive(false);
        }
    }

}
