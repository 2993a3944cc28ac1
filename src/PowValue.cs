/*
 * Memoizes integer powers of float and BigFloat bases in one lazily created instance. Each base
 * has a list whose first entry is the CET value for NCE.float1 and whose second entry is the base
 * itself. getPowValue extends the list by multiplying the last entry by the base until the
 * requested exponent exists, then returns that entry. The float NCE.float10 base and six BigFloat
 * bases have lists seeded in getInstance, and any other base gets a dictionary list on first use.
 * Lists only grow, so each power is computed once and reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowValue
{
    /// <summary>
    /// Fallback tables for bases without their own list, keyed by the exact base value.
    /// </summary>
    Dictionary<float, List<float>> _powValues = new Dictionary<float, List<float>>();
    Dictionary<BigFloat, List<BigFloat>> _powValuesBig = new Dictionary<BigFloat, List<BigFloat>>();

    List<float> _powValues10 = new List<float>();

    List<BigFloat> _powValuesBig1_1 = new List<BigFloat>();
    List<BigFloat> _powValuesBig1_15 = new List<BigFloat>();
    List<BigFloat> _powValuesBig1_2 = new List<BigFloat>();

    List<BigFloat> _powValuesBig3 = new List<BigFloat>();
    List<BigFloat> _powValuesBig3_5 = new List<BigFloat>();

    List<BigFloat> _powValuesBig5 = new List<BigFloat>();

    public PowValue()
    {
    }

    static PowValue _instance = null;
    /// <summary>
    /// Every dedicated list is seeded with two entries, so the branches that read index 1 of
    /// _powValuesBig3_5 and _powValuesBig5 always find a value.
    /// </summary>
    public static PowValue getInstance()
    {
        if (_instance == null)
        {
            _instance = new PowValue();

            _instance._powValues10.Add(CET.getFloat(NCE.float1));
            _instance._powValues10.Add(CET.getFloat(NCE.float10));

            _instance._powValuesBig1_1.Add(CET.getFloatBig(NCE.float1));
            _instance._powValuesBig1_1.Add(CET.getFloatBig(NCE.float1_1));

            _instance._powValuesBig1_15.Add(CET.getFloatBig(NCE.float1));
            _instance._powValuesBig1_15.Add(CET.getFloatBig(NCE.float1_15));

            _instance._powValuesBig1_2.Add(CET.getFloatBig(NCE.float1));
            _instance._powValuesBig1_2.Add(CET.getFloatBig(NCE.float1_2));

            _instance._powValuesBig3.Add(CET.getFloatBig(NCE.float1));
            _instance._powValuesBig3.Add(CET.getFloatBig(NCE.float3));

            _instance._powValuesBig3_5.Add(CET.getFloatBig(NCE.float1));
            _instance._powValuesBig3_5.Add(new BigFloat(CET.getFloat(NCE.float3) + CET.getFloat(NCE.float0_5)));

            _instance._powValuesBig5.Add(CET.getFloatBig(NCE.float1));
            _instance._powValuesBig5.Add(CET.getFloatBig(NCE.float5));
        }

        return _instance;
    }

    public static float getPowValue(float tBase, int tExt)
    {
        // A negative exponent returns 0.0f, not a reciprocal.
        if (tExt < 0)
        {
            return 0.0f;
        }

        PowValue uPowValue = getInstance();

        if (tBase == CET.getFloat(NCE.float10))
        {
            // The loop starts at the current count and appends until index tExt exists. For
            // example, a list with Count 2 asked for tExt 4 appends entries 2, 3 and 4, each the
            // previous entry times the base, then returns entry 4. If tExt is already in range,
            // nothing is appended.
            for (int i = uPowValue._powValues10.Count; tExt >= i; i++)
            {
                uPowValue._powValues10.Add(uPowValue._powValues10[i - 1] * tBase);
            }

            return uPowValue._powValues10[tExt];
        }
        else
        {
            // Float bases are matched by exact equality, so values that differ only in the last
            // bit get separate tables.
            if (uPowValue._powValues.ContainsKey(tBase) == false)
            {
                List<float> uList = new List<float>();
                uList.Add(CET.getFloat(NCE.float1));
                uList.Add(tBase);

                uPowValue._powValues.Add(tBase, uList);
            }

            for (int i = uPowValue._powValues[tBase].Count; tExt >= i; i++)
            {
                uPowValue._powValues[tBase].Add(uPowValue._powValues[tBase][i - 1] * tBase);
            }

            return uPowValue._powValues[tBase][tExt];
        }
    }

    public static BigFloat getPowValue(BigFloat tBase, int tExt)
    {
        if (tExt < 0)
        {
            // A negative exponent returns a default-constructed BigFloat.
            return new BigFloat();
        }

        PowValue uPowValue = getInstance();

        // The branches are tried in order against the seeded bases, and matching depends on
        // BigFloat's == operator.
        if (tBase == CET.getFloatBig(NCE.float1_1))
        {
            for (int i = uPowValue._powValuesBig1_1.Count; tExt >= i; i++)
            {
                uPowValue._powValuesBig1_1.Add(uPowValue._powValuesBig1_1[i - 1] * tBase);
            }

            return uPowValue._powValuesBig1_1[tExt];
        }
        else if (tBase == CET.getFloatBig(NCE.float1_15))
        {
            for (int i = uPowValue._powValuesBig1_15.Count; tExt >= i; i++)
            {
                uPowValue._powValuesBig1_15.Add(uPowValue._powValuesBig1_15[i - 1] * tBase);
            }

            return uPowValue._powValuesBig1_15[tExt];
        }

        else if (tBase == CET.getFloatBig(NCE.float1_2))
        {
            for (int i = uPowValue._powValuesBig1_2.Count; tExt >= i; i++)
            {
                uPowValue._powValuesBig1_2.Add(uPowValue._powValuesBig1_2[i - 1] * tBase);
            }

            return uPowValue._powValuesBig1_2[tExt];
        }

        else if (tBase == CET.getFloatBig(NCE.float3))
        {
            for (int i = uPowValue._powValuesBig3.Count; tExt >= i; i++)
            {
                uPowValue._powValuesBig3.Add(uPowValue._powValuesBig3[i - 1] * tBase);
            }

            return uPowValue._powValuesBig3[tExt];
        }
        else if (tBase == uPowValue._powValuesBig3_5[1])
        {
            for (int i = uPowValue._powValuesBig3_5.Count; tExt >= i; i++)
            {
                uPowValue._powValuesBig3_5.Add(uPowValue._powValuesBig3_5[i - 1] * tBase);
            }

            return uPowValue._powValuesBig3_5[tExt];
        }

        else if (tBase == uPowValue._powValuesBig5[1])
        {
            for (int i = uPowValue._powValuesBig5.Count; tExt >= i; i++)
            {
                uPowValue._powValuesBig5.Add(uPowValue._powValuesBig5[i - 1] * tBase);
            }

            return uPowValue._powValuesBig5[tExt];
        }

        else
        {
            if (uPowValue._powValuesBig.ContainsKey(tBase) == false)
            {
                List<BigFloat> uList = new List<BigFloat>();
                uList.Add(new BigFloat(CET.getFloat(NCE.float1)));
                uList.Add(new BigFloat(tBase));

                // The key and the second entry are built with new BigFloat(tBase) instead of
                // storing the caller's object, and lookups depend on BigFloat's equality and hash
                // code.
                uPowValue._powValuesBig.Add(new BigFloat(tBase), uList);
            }

            for (int i = uPowValue._powValuesBig[tBase].Count; tExt >= i; i++)
            {
                uPowValue._powValuesBig[tBase].Add(uPowValue._powValuesBig[tBase][i - 1] * tBase);
            }

            return uPowValue._powValuesBig[tBase][tExt];
        }
    }
}
