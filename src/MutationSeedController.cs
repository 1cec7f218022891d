/*
 * Stores the MutationSeed passed to Init for other code to read; only this class can set it.
 */
using UnityEngine;


public class MutationSeedController : MonoBehaviour 
{
    public MutationSeed mutationSeed
    {
        get;
        private set;
    }

    public void Init(MutationSeed mutationSeed)
    {
        this.mutationSeed = mutationSeed;
    }
}
