/*
 * Reset calls Reset on four controller singletons in a fixed order.
 */
using UnityEngine;

public class MachineManager
{

    public static void Reset()
    {
        FoodTubeController.instance.Reset();
        ShowerController.instance.Reset();
        LightBulbController.instance.Reset();
        SyringeController.instance.Reset();
    }
}
