/*
 * Static wrappers around UnityEngine.Random.Range that return floats between bounds built from CET
 * values, used as random multipliers and percentages.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomValue
{
    public RandomValue()
    {
    }

    public static List<float> randomCoss = new List<float>();
    public static List<float> randomSins = new List<float>();
    public static int randomAngleCount = 0;

    public static float getRandom0To1()
    {
        return Random.Range(CET.getFloat(NCE.float0), CET.getFloat(NCE.float1));
    }

    /// <summary>
    /// The float overload of Random.Range includes both bounds; LevelToValue multiplies monster HP,
    /// attack and candy by this value.
    /// </summary>
    public static float getRandom0_7To1_3()
    {
        return Random.Range(CET.getFloat(NCE.float7) * CET.getFloat(NCE.float0_1), CET.getFloat(NCE.float1) + CET.getFloat(NCE.float3) * CET.getFloat(NCE.float0_1));
    }

    public static float getRandom0_95To1_05()
    {
        return Random.Range((CET.getFloat(NCE.float9) + CET.getFloat(NCE.float0_5)) * CET.getFloat(NCE.float0_1), (CET.getFloat(NCE.float10) + CET.getFloat(NCE.float0_5)) * CET.getFloat(NCE.float0_1));
    }

    public static float getRandom0To100()
    {
        return Random.Range(CET.getFloat(NCE.float0), CET.getFloat(NCE.float100));
    }
}
