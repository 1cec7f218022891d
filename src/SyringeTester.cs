/*
 * Checks the prize distribution of SkinnerManager. On enable it generates 2000 prizes, counts each
 * by its ToString name and logs one "name : count" line per distinct prize.
 */
using System.Collections.Generic;
using UnityEngine;

public class SyringeTester : MonoBehaviour
{
    void OnEnable()
    {
        TestSkinnerBox();
    }

    private void TestSkinnerBox()
    {
        Dictionary<string, int> skinnerDict = new Dictionary<string, int>();

        for(int i = 0; i < 2000; i++)
        {
            SkinnerManager.GenerateSkinnerPrize();

            string skinnerName = SkinnerManager.skinnerPrize.ToString();

            if(skinnerDict.ContainsKey(skinnerName))
            {
                skinnerDict[skinnerName] += 1;
            }
            else
            {
                skinnerDict[skinnerName] = 1;
            }
        }

        foreach(string key in skinnerDict.Keys)
        {
            Debug.Log(key + " : " + skinnerDict[key]);
        }
    }

    private void TestSyringeMutation()
    {
    }

    private void TestInitRandomSyringe()
    {
    }

    private void ValidSyringeData(Syringe tmp)
    {
    }
}
