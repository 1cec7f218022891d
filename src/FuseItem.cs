/*
 * Base item that grows by absorbing others. Fuse adds each accepted sacrifice's exp to this item,
 * and ExpUp levels it up once exp exceeds the threshold, which then rises by 10.
 */
using UnityEngine;

public class FuseItem
{
    public string name;
    public int lv;
    public int id = -1;

    public int exp = 1;
    int nextLvExp = 10;

    public virtual void Sacrificed()
    {
        Debug.Log("Item " + name + " is now destroyed");
    }

    protected virtual void LevelUp()
    {
        lv++;
        UpdateNextLvExp();

        Debug.Log("Item " + name + " is now at lv: " + lv);
    }

    protected virtual void UpdateNextLvExp()
    {
        nextLvExp += 10;
    }
    protected virtual void ExpUp(int val)
    {
        exp += val;
        // Gains at most one level per call, and exp is not reset. From exp 1, a 10-exp sacrifice
        // gives 11, which is above 10, so lv goes up and the threshold becomes 20.
        if (exp > nextLvExp)
        {
            LevelUp();
        }
    }
    public virtual FuseItem Fuse(FuseItem[] sacrifices)
    {
        foreach (var sacrifice in sacrifices)
        {
            if (CheckFuseble(sacrifice))
            {
                ExpUp(sacrifice.exp);
                sacrifice.Sacrificed();
            }
        }

        return this;
    }

    protected virtual bool CheckFuseble(FuseItem item)
    {
        Debug.Log("item " + item.name + " can be fuse with " + name);
        return true;
    }
}
